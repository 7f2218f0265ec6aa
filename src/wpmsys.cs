using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace welvevik
{
    public class WaitCursor : IDisposable
    {
        private Cursor _previousCursor;

        public WaitCursor()
        {
            _previousCursor = Mouse.OverrideCursor;

            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = _previousCursor;
        }

    }




    public class utils
    {

        public static bool IsAdministrator()
        {
            var identity   =    System.Security.Principal.WindowsIdentity.GetCurrent();
                var principal  =    new System.Security.Principal.WindowsPrincipal(identity);
            return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }

        public class TreeNode
        {   //class, not struct
            public DirectoryInfo                    Tag;
            public string                           Name;
            public List<TreeNode>                   Nodes;
            public string                           Path;
            public TreeNode()
            {
                Nodes = new List<TreeNode>();
            }
        }

        /// <summary>
        /// recursively retrieve a list of all the files in the dirs
        /// </summary>
        public static string[] GetFilesRecursively(string path, string RegExInclude =null)
        {
            Regex regex = null;
            if (RegExInclude != null) regex=new Regex(RegExInclude, RegexOptions.Compiled);

            var ReturnAllFiles = new List<string>();
            var toExplore = new Stack<TreeNode>();

            var mainDirectory = new DirectoryInfo(path);
            var mainNode =  new TreeNode() { Name = mainDirectory.Name, Tag = mainDirectory, Path = path };
            toExplore.Push(mainNode);

            while (toExplore.Count > 0)
            {
                var node = toExplore.Pop();
                var dir = node.Tag;
                DirectoryInfo[] dirs=null;
                try
                {
                     dirs = dir.GetDirectories();
                }
                    catch
                {
                    dirs = null;
                };

                if (dirs!=null)
                {
                    foreach (var directory in dirs)
                    {
                        path = node.Path + @"\" + directory.Name;
                        TreeNode childNode = new TreeNode() { Name = directory.Name, Tag = directory, Path = path };
                        node.Nodes.Add(childNode);
                        toExplore.Push(childNode);
                    }
                }
                FileInfo[] fis = null;
                try
                {
                     fis = dir.GetFiles();
                }
                catch
                {
                    fis = null;
                };
                if (fis != null)
                {
                    foreach (var file in fis)
                    {
                        path = node.Path + @"\" + file.Name;
                        if (regex!=null)
                        if (!regex.IsMatch(file.Name)) continue;

                        ReturnAllFiles.Add(path);

                        TreeNode childNode = new TreeNode() { Name = file.Name, Tag = null, Path = path };
                        node.Nodes.Add(childNode);
                    }
                }
            }
            return ReturnAllFiles.ToArray();
        }

        /// <summary>
        /// Use wscript to convert from:
        ///    .lnk to exe
        /// </summary>
        public static string LnkToFile(string fileLink)
        {
            string[] ss = {
                @"set WshShell = WScript.CreateObject(""WScript.Shell"")" + "\n",
                @"set Lnk = WshShell.CreateShortcut(WScript.Arguments.Unnamed(0))" + "\n",
                @"wscript.Echo Lnk.TargetPath" + "\n"
            };
            string temppath = System.IO.Path.GetTempPath();
            string filename = Path.Combine(temppath, "pathenator.vbs");
            File.WriteAllLines(filename, ss);

            var p = new System.Diagnostics.Process();
            p.StartInfo.FileName = @"cscript";
            p.StartInfo.Arguments = @" //nologo """ + filename + @""" """ + fileLink + @"""";
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.Start();
            p.WaitForExit();
            var line = p.StandardOutput.ReadToEnd().Trim( '\r', '\n', ' ', '\t');
            p.Close();

            return line;

        }

        /// <summary>
        /// Read our app's registry
        /// App Registry
        /// </summary>
        public string AppRegistryRead(string keyName)
        {
            var AppName = Assembly.GetEntryAssembly().GetName().Name.ToUpper();
            var mykey = "SOFTWARE\\" + AppName;
            var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(mykey);
            if (key == null) return null;
            var value = key.GetValue(keyName.ToUpper());
            if (value == null) return null;
            return value.ToString();
        }

        /// <summary>
        /// Write our app's registry
        /// App Registry
        /// </summary>
        public void AppRegistryWrite(string keyName, string value)
        {
            var AppName = Assembly.GetEntryAssembly().GetName().Name.ToUpper();
            var mykey = "SOFTWARE\\" + AppName;
            var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(mykey);
            key.SetValue(keyName.ToUpper(), value);
        }


        public static void PathUsrAppend(string path, int verbose=1)
        {
            var oldpath = PathUsrGet();
            var paths = oldpath.Split(';').ToList();
            paths.Add(path);
            var newpath = String.Join(";", paths.ToArray());
            newpath = newpath.TrimStart(';');
            PathUsrSet(newpath);
            if (verbose != 0) MessageBox.Show(
                @"
PATH APPEND:

" + path + @"


NEW USER PATH:

" + newpath + @"

OLD USER PATH:

" + oldpath + @"

");
        }

        public static void PathUsrPrepend(string path, int verbose = 1)
        {
            var oldpath = PathUsrGet();
            var paths = oldpath.Split(';').ToList();
            paths.Insert(0, path);
            var newpath = String.Join(";", paths.ToArray());
            newpath = newpath.TrimStart( ';');
            PathUsrSet(newpath);
            if (verbose != 0) MessageBox.Show(
                @"
PATH PREPEND:

" + path + @"


NEW USER PATH:

" + newpath + @"

OLD USER PATH:

" + oldpath + @"

");
        }

        public static void PathSysAppend(string path, int verbose = 1)
        {
            var oldpath = PathSysGet();
            var paths = oldpath.Split(';').ToList();
            paths.Add(path);
            var newpath = String.Join(";", paths.ToArray());
            newpath = newpath.Trim(';');
            PathSysSet(newpath);
            if (verbose != 0) MessageBox.Show(
                @"
PATH APPEND:

" + path + @"


NEW SYSTEM PATH:

" + newpath + @"

OLD SYSTEM PATH:

" + oldpath + @"

");
        }

        public static void PathSysPrepend(string path, int verbose = 1)
        {
            var oldpath = PathSysGet();
            var paths = oldpath.Split(';').ToList();
            paths.Insert(0, path);
            var newpath = String.Join(";", paths.ToArray());
            newpath = newpath.TrimStart(';');
            PathSysSet(newpath);
            if (verbose != 0) MessageBox.Show(
                @"
PATH PREPEND:

" + path + @"


NEW SYSTEM PATH:

" + newpath + @"

OLD SYSTEM PATH:

" + oldpath + @"

");
        }

        public static string PathUsrGet()
        {
            var mykey = "Environment";
            var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(mykey);
            if (key == null) return null;
            var value = key.GetValue("Path", "", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
            var res = value.ToString();
            res = res.TrimStart(';');
            return res;
        }

        public static string PathSysGet()
        {
            var mykey = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";
            var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(mykey);
            if (key == null) return null;
            var value = key.GetValue("Path", "", Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
            var res = value.ToString();
            res = res.Trim(';');
            return res;
        }

        public static void PathUsrSet(string newpath)
        {
            var mykey = "Environment";
            newpath = newpath.Trim(';');
            var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(mykey);
            key.SetValue("Path", newpath, Microsoft.Win32.RegistryValueKind.ExpandString);
            UpdateEnvPath();
        }

        public static void PathSysSet(string newpath)
        {
            var mykey = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";
            newpath = newpath.Trim(';');
            var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(mykey);
            key.SetValue("Path", newpath, Microsoft.Win32.RegistryValueKind.ExpandString);
            UpdateEnvPath();
        }

        private static void UpdateEnvPath()
        {
            const string enVar = "Environment";
            const int HWND_BROADCAST = 0xffff; //ffff
            const uint WM_SETTINGCHANGE = 26;// 1a
            const uint timeout = 1000 * 5;//miliseconds
            UIntPtr result;
            IntPtr HWND_BROADCAST2 = new IntPtr(HWND_BROADCAST);
            SendMessageTimeout(HWND_BROADCAST2, WM_SETTINGCHANGE,   // from  http://stackoverflow.com/questions/190015/
                UIntPtr.Zero, enVar, SendMessageTimeoutFlags.SMTO_ABORTIFHUNG, timeout, out result);
        }

        [DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessageTimeout(
            IntPtr hWnd,
            uint Msg,
            UIntPtr wParam,
            string lParam,
            SendMessageTimeoutFlags fuFlags,
            uint uTimeout,
            out UIntPtr lpdwResult);

        private enum SendMessageTimeoutFlags : uint
        {
            SMTO_NORMAL = 0x0,
            SMTO_BLOCK = 0x1,
            SMTO_ABORTIFHUNG = 0x2,
            SMTO_NOTIMEOUTIFNOTHUNG = 0x8
        }


    }

}
