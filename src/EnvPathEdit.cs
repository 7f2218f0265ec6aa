/*
 * Edits the system and user Path variables as one list whose entries carry a "sys: " or "usr: "
 * prefix, with system entries first and user entries after. Refresh loads both values through
 * utils into the list box. The insert, delete and move handlers change that collection in place
 * and then call OCSetPath, which strips the prefixes and writes the process, system and user paths
 * back. GetOcIndex finds the bounds of the two blocks so edits stay inside the right one, and
 * ValidateAdmin gates system changes on HaveAdmin.
 */
#pragma warning disable 1591


namespace pathenator {

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Text.RegularExpressions;
    using System.IO;
    using Microsoft.Win32;
    using System.Security.Principal;
    using welvevik;

    public partial class EnvPathEdit : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        /// <summary>
        /// Set once in the constructor; it decides whether system entries may be edited and whether
        /// OCSetPath writes the system path.
        /// </summary>
        public bool HaveAdmin = false;

        /// <summary>
        /// Holds the prefixed entries shown in A1ListBoxPath; Refresh replaces it with a new
        /// collection each time it runs.
        /// </summary>
        public ObservableCollection<string> envlist;

        public EnvPathEdit() {
            InitializeComponent();
            HaveAdmin = utils.IsAdministrator();
            
            // Refresh needs HaveAdmin to be set first only indirectly, but it must run after
            // InitializeComponent so that A1ListBoxPath exists.
            Refresh();
        }

        private void Refresh() {

            string sysp = utils.PathSysGet();
            string usrp = utils.PathUsrGet();
            // Splitting on ';' yields empty strings for doubled or trailing separators, so blank
            // parts are skipped below. For example, "C:\a;;C:\b;" gives two entries.
            string[] sysarr = sysp.Split(';');
            string[] usrarr = usrp.Split(';');
            envlist = new ObservableCollection<string>();
            foreach (string s in sysarr) {
                if (!String.IsNullOrWhiteSpace(s)) {
                    // All system entries are added before any user entry, and GetOcIndex relies on
                    // this two-block order.
                    envlist.Add("sys: " + s);
                }
            }
            foreach (string s in usrarr) {
                if (!String.IsNullOrWhiteSpace(s)) {
                    envlist.Add("usr: " + s);
                }
            }

            // The handlers read the collection back from ItemsSource rather than from envlist, so
            // edits affect exactly what is displayed.
            A1ListBoxPath.ItemsSource = envlist;
        }


        void A1ButtonClear_Click(object sender, System.Windows.RoutedEventArgs e) {
            A1TextBoxDir.Text = "";
        }

        void A1ButtonBrowse_Click(object sender, System.Windows.RoutedEventArgs e) {
            using (System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog()) {
                System.Windows.Forms.DialogResult result = fbd.ShowDialog();

                if (result == System.Windows.Forms.DialogResult.OK) {
                    A1TextBoxDir.Text = fbd.SelectedPath;
                }
            }

        }

        void A1ButtonInsertAfter_Click(object sender, System.Windows.RoutedEventArgs e) {
            
            ObservableCollection<string> patharray = (ObservableCollection<string>)A1ListBoxPath.ItemsSource;
            
            // OCI holds {sys first, sys last, usr first, usr last}, and -1 marks a missing block.
            int[] OCI = GetOcIndex();
            int eindx; 
            if (A1ComboBoxPriv.SelectedIndex == 0) {
                // In user mode (combo index 0), the new entry is appended, which puts it after the
                // last user entry.
                patharray.Add("usr: " + A1TextBoxDir.Text);
            }
            else  {
                // In system mode, the entry goes right after the last system entry. With [sys a,
                // sys b, usr c], OCI[1] is 1, so it lands at index 2, ahead of the user block.
                // With no system entries, OCI[1] is -1 and it goes to index 0.
                eindx = OCI[1];
                patharray.Insert(eindx + 1, "sys: " + A1TextBoxDir.Text);
            }

            OCSetPath();

        }

        void A1ButtonInsertBefore_Click(object sender, System.Windows.RoutedEventArgs e) {
             ObservableCollection<string> patharray = (ObservableCollection<string>)A1ListBoxPath.ItemsSource;
            int[] OCI = GetOcIndex();
            int bindx;
            if (A1ComboBoxPriv.SelectedIndex == 0) {
                // In user mode, the entry goes before the first user entry; if the list is all
                // system entries, OCI[2] is -1 and the entry is appended at the end instead.
                bindx = OCI[2];
                patharray.Insert(bindx < 0 ? patharray.Count : bindx, "usr: " + A1TextBoxDir.Text);
            }
            else  {
                bindx = OCI[0];
                patharray.Insert(bindx, "sys: " + A1TextBoxDir.Text);
            }

            OCSetPath();

        }

        // Rebuild Path
        private void OCSetPath() {
            ObservableCollection<string> OC = (ObservableCollection<string>)A1ListBoxPath.ItemsSource;
            if (OC == null) {
                return;
            }
            // Combine into the process path
            List<string> all1 = new List<string>();
            foreach (string s1 in OC) {
                // Only a leading prefix is removed, because the patterns are anchored with ^.
                string ss1 = Regex.Replace(s1, "^sys: ", "");
                ss1 = Regex.Replace(ss1, "^usr: ", "");
                all1.Add(ss1);
            }
            string outpath = string.Join(";", all1.ToArray());
            // The process path is expanded, so %VAR% references resolve for programs started from
            // here, such as the cmd windows. The stored system and user values below keep the
            // references unexpanded.
            Environment.SetEnvironmentVariable("path", Environment.ExpandEnvironmentVariables(outpath), EnvironmentVariableTarget.Process);

            // Without admin rights, the system path is not written, so system entries changed in
            // the list affect only the process path.
            if (HaveAdmin) {
                // Combine into a system-only path
                List<string> syslist = new List<string>();
                foreach (string s1 in OC) {
                    if (Regex.IsMatch(s1, "^sys: ")) {
                        string ss1 = Regex.Replace(s1, "^sys: ", "");
                        syslist.Add(ss1);
                    }
                }
                string outpathsys = string.Join(";", syslist.ToArray());
                utils.PathSysSet(outpathsys);
            }


            // Combine into a user-only path
            List<string> usrlist = new List<string>();
            foreach (string s2 in OC) {
                if (Regex.IsMatch(s2, "^usr: ")) {
                    string ss2 = Regex.Replace(s2, "^usr: ", "");
                    usrlist.Add(ss2);
                }
            }
            string outpathusr = string.Join(";", usrlist.ToArray());
            // The user path is written on every call, even when only system entries changed.
            utils.PathUsrSet(outpathusr);


        }


        void A1ButtonDelete_Click(object sender, System.Windows.RoutedEventArgs e) {
            ObservableCollection<string> OC = (ObservableCollection<string>)A1ListBoxPath.ItemsSource;
            ObservableCollection<string> SelectedCollection = new ObservableCollection<string>();
            List<string> MessageCollection = new List<string>();
            foreach (string line in A1ListBoxPath.SelectedItems) {

                // Because the match is unanchored, any entry containing "sys: " is treated as a
                // system entry.
                if (Regex.IsMatch(line, "sys: ")) {
                    if (HaveAdmin)
                        SelectedCollection.Add(line);
                    else {
                        // System entries selected without admin rights stay in the list and are
                        // collected here so that a single warning is shown.
                        MessageCollection.Add(line);
                    }

                }
                else if (Regex.IsMatch(line, "usr: ")) {
                    SelectedCollection.Add(line);
                }
            }

            // You should NOT do this in a foreach, since it changes it's contents
            foreach (string s in SelectedCollection)
                OC.Remove(s);


            if (MessageCollection.Count > 0) {
                // ValidateAdmin is called only for its warning dialog; its result is not needed
                // because those entries were already skipped.
                ValidateAdmin();
            }

            OCSetPath();
        }

        private void A1ButtonExplorer_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Explorer opens whatever text is in the directory box, without checking it first.
            System.Diagnostics.Process.Start("explorer.exe", A1TextBoxDir.Text);
        }

        private void A1ButtonAbout_Click(object sender, System.Windows.RoutedEventArgs e) {
            About about_win = new About();
            about_win.Show();
        }

        private void A1ListBoxPath_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Any selection change repopulates the file list for the newly selected entry.
            RefreshContent();
        }

        private void RefreshContent() {
            // Only the first selected entry is used when several are selected.
            int Index = A1ListBoxPath.SelectedIndex;
            if (Index < 0)
                return;
            string s = A1ListBoxPath.Items[Index].ToString();
            // The prefix is stripped and environment variables are expanded so that
            // Directory.GetFiles receives a real folder path.
            s = Regex.Replace(s, "sys: ", "");
            s = Regex.Replace(s, "usr: ", "");

            string[] files = GetFilterFiles(Environment.ExpandEnvironmentVariables(s));

            ObservableCollection<string> pstring = new ObservableCollection<string>(files);
            A1ListBoxContent.ItemsSource = pstring;

        }

        private void A1ButtonRefresh_Click(object sender, RoutedEventArgs e) {
            Refresh();
        }

        /// <summary>
        /// Lists the files in a folder according to two check boxes. Both checked lists every file,
        /// "Other" alone lists files without the executable extensions, and "Exe" alone lists only
        /// those extensions. When both are unchecked, the result is empty.
        /// </summary>
        private string[] GetFilterFiles(string path) {
            List<string> al = new List<string>();
            try {
                if (A1CheckExe.IsChecked == true && A1CheckOther.IsChecked == true) {
                    al.AddRange(Directory.GetFiles(path, "*.*"));
                }
                else if (A1CheckExe.IsChecked == false && A1CheckOther.IsChecked == true) {
                    string[] allfiles = Directory.GetFiles(path, "*.*");
                    foreach (string filepath in allfiles) {
                        // Matching files are skipped by the empty branch, so only the else branch
                        // adds to the list.
                        if (filepath.EndsWith(".exe")
                            || filepath.EndsWith(".com")
                            || filepath.EndsWith(".bat")
                            || filepath.EndsWith(".cmd")
                            || filepath.EndsWith(".vbs")
                            || filepath.EndsWith(".vbe")
                            || filepath.EndsWith(".js")
                            || filepath.EndsWith(".jse")
                            || filepath.EndsWith(".wsf")
                            || filepath.EndsWith(".wsh")
                            || filepath.EndsWith(".msc")
                            ) {
                        }
                        else {
                            al.Add(filepath);
                        }
                    }
                }
                else if (A1CheckExe.IsChecked == true && A1CheckOther.IsChecked == false) {
                    // One search is made per extension, so the results are grouped by extension
                    // rather than sorted by name.
                    al.AddRange(Directory.GetFiles(path, "*.exe"));
                    al.AddRange(Directory.GetFiles(path, "*.com"));
                    al.AddRange(Directory.GetFiles(path, "*.bat"));
                    al.AddRange(Directory.GetFiles(path, "*.cmd"));
                    al.AddRange(Directory.GetFiles(path, "*.vbs"));
                    al.AddRange(Directory.GetFiles(path, "*.vbe"));
                    al.AddRange(Directory.GetFiles(path, "*.js"));
                    al.AddRange(Directory.GetFiles(path, "*.jse"));
                    al.AddRange(Directory.GetFiles(path, "*.wsf"));
                    al.AddRange(Directory.GetFiles(path, "*.wsh"));
                    al.AddRange(Directory.GetFiles(path, "*.msc"));
                }
            }
            catch {
                // Any failure, such as a missing folder or denied access, becomes a single visible
                // line instead of an exception.
                al.Add("cannot read directory: " + path);
            }


            return al.ToArray();
        }

        private void A1CheckExe_Click(object sender, RoutedEventArgs e) {
            RefreshContent();
        }

        private void A1CheckOther_Click(object sender, RoutedEventArgs e) {
            RefreshContent();
        }

        private void A1ButtonStartMenuSearch_Click(object sender, RoutedEventArgs e) {
            WinStartMenuSearch winsearch = new WinStartMenuSearch();
            winsearch.Show();
        }

        // This returns the index of the user or system path (if they exist) that we're to work with durring editing
        // Returned indices can sometimes be -1, meaning they don't exist.
        private int[] GetOcIndex() {

            ObservableCollection<string> OC = (ObservableCollection<string>)A1ListBoxPath.ItemsSource;

            int syslowerb = -1, sysupperb = -1, usrlowerb = -1, usrupperb = -1;
 
            

            // check the first element for sysp
            if (Regex.IsMatch(OC[0], "sys: ")) {// It has at least some sys:
                syslowerb = 0;
                bool foundupper = false;
                for (int j = 1; j < OC.Count;  j++){// look for usr;  to find upper bound
                    string s = OC[j];
                    if (Regex.IsMatch(s, "usr: ")) {
                        // The system block ends just before the first user entry.
                        sysupperb = j-1;
                        foundupper = true;
                        break;
                    }
                }  // if not found, then this is last line;
                if (!foundupper) {
                    sysupperb = OC.Count - 1;
                    int[] lowers = { syslowerb, sysupperb, usrlowerb, usrupperb };
                    // When no user entry follows, the user bounds stay -1.
                    return lowers;
                }
            }

            // At this point, we're at the usr: index.  Get upper param.
            usrlowerb = sysupperb + 1;
            usrupperb = OC.Count - 1;

            int[] lowers2 = { syslowerb, sysupperb, usrlowerb, usrupperb };

            return lowers2;

        }


        void A1ButtonMoveUp_Click(object sender, RoutedEventArgs e) {
            ObservableCollection<string> pstring = (ObservableCollection<string>)A1ListBoxPath.ItemsSource;
            // Gets first selected line
            int Index = A1ListBoxPath.SelectedIndex;
            if (Index < 0)
                return;

            string seltext = A1ListBoxPath.Items[Index].ToString();

            int[] OCI = GetOcIndex();
            int bindx = -1;

            if (Regex.IsMatch(seltext, "sys: ")) {
                // Moving a system entry needs admin rights; otherwise a warning is shown and
                // nothing moves.
                if (!ValidateAdmin()) {
                    return;
                }

                bindx = OCI[0];
            }
            else if (Regex.IsMatch(seltext, "usr: ")) {
                bindx = OCI[2];
            }
            else  {
                return;
            }




            // An entry moves up only while it stays within its own block. In [sys a, sys b, usr
            // c], usr c at index 2 has bindx 2 and stays put, so it never crosses into the system
            // block.
            if (Index > bindx) {
                string jumpString = pstring[Index];
                pstring.RemoveAt(Index);
                pstring.Insert(Index - 1, jumpString);
                // The selection follows the moved entry, so repeated clicks keep moving the same
                // item.
                A1ListBoxPath.SelectedIndex = Index - 1;
            }

            OCSetPath();
        }

        private void A1ButtonMoveDown_Click(object sender, RoutedEventArgs e) {
            ObservableCollection<string> pstring = (ObservableCollection<string>)A1ListBoxPath.ItemsSource;
            // Gets first selected line
            int Index = A1ListBoxPath.SelectedIndex;
            if (Index < 0)
                return;

            string seltext = A1ListBoxPath.Items[Index].ToString();

            int[] OCI = GetOcIndex();
            int eindx = -1;

            if (Regex.IsMatch(seltext, "sys: ")) {
                if (!ValidateAdmin()) {
                    return;
                }
                eindx = OCI[1];
            }
            else if (Regex.IsMatch(seltext, "usr: ")) {
                eindx = OCI[3];
            }
            else  {
                return;
            }



            // The mirror of move up: with [sys a, sys b, usr c], sys b at index 1 has eindx 1, so
            // it cannot pass below the system block.
            if (Index + 1 <= eindx) {
                string jumpString = pstring[Index];
                pstring.RemoveAt(Index);
                pstring.Insert(Index + 1, jumpString);
                A1ListBoxPath.SelectedIndex = Index + 1;
            }

            OCSetPath();

        }

        private void A1ButtonCmd_Click(object sender, RoutedEventArgs e) {
            int Index = A1ListBoxPath.SelectedIndex;
            if (Index >= 0) {
                string s = A1ListBoxPath.Items[Index].ToString();
                s = Regex.Replace(s, "sys: ", "");
                s = Regex.Replace(s, "usr: ", "");
                try {
                    // Setting this process's current directory to the selected folder makes the
                    // cmd windows started below open there. A missing folder only shows a message,
                    // and cmd still starts.
                    Directory.SetCurrentDirectory(Environment.ExpandEnvironmentVariables(s));
                }
                catch {
                    System.Windows.MessageBox.Show(s, "Directory doesn't exist");
                }
            }



            Process CmdProcess = new Process();
            ProcessStartInfo CmdStartInfo = new ProcessStartInfo();
            CmdStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            CmdStartInfo.UseShellExecute = true;
            CmdStartInfo.FileName = "cmd.exe";
            // The /k switch keeps the window open after it sets the colors, buffer size and title
            // and prints the path, which the child process inherits from the Path set by
            // OCSetPath.
            string Cmdlines = "/k \"color 1f & mode con: cols=140 lines=15000 & title cmd & path & \"";
            CmdStartInfo.Arguments = Cmdlines;
            CmdProcess.StartInfo = CmdStartInfo;
            CmdProcess.Start();

            // A second cmd.exe is started with the same arguments.
            System.Diagnostics.Process.Start("cmd.exe", Cmdlines);

        }

        /// <summary>
        /// Returns HaveAdmin and shows the permission warning whenever it is false.
        /// </summary>
        private bool ValidateAdmin() {
            if (!HaveAdmin) {
                System.Windows.MessageBox.Show("WARNING: Changes to system path Ignored\n" +
                    "because this program was started\n" +
                    "without administration privillege.\n\n" +
                     "Try modifying the User Path instead", "Permission Denied");
                return false;
            }
            return true;

        }

        private void A1ComboBoxPriv_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Index 1 selects system mode; without admin rights the combo box is switched back to
            // user mode (0).
            if (A1ComboBoxPriv.SelectedIndex == 1) {
                if (!ValidateAdmin()) {
                    A1ComboBoxPriv.SelectedIndex = 0;
                }
            }
        }







    }
}
