using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace pathenator
{
    public partial class WinStartMenuSearch : Window
    {
        ObservableCollection<string> allapps;

        public WinStartMenuSearch()
        {
            InitializeComponent();
            WindowState = WindowState.Maximized;
            this.A1TextBoxSearch.Focus();
        }

        private void window1_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void window1_ContentRendered(object sender, EventArgs e)
        {
            this.Refresh();
        }

        public void Refresh()
        {
            using (var wait = new welvevik.WaitCursor())
            {
                this.A1TextBoxSearch.Focus();
                this.allapps = new ObservableCollection<string>();

                var user_startmenudata_path = @"C:\Users\" + Environment.UserName + @"\AppData\Roaming\Microsoft\Windows\Start Menu\Programs";
                var admin_startmenudata_path = @"C:\ProgramData\Microsoft\Windows\Start Menu";

                var user_filepaths = welvevik.utils.GetFilesRecursively(user_startmenudata_path, @"\.lnk$");
                var admin_filepaths = welvevik.utils.GetFilesRecursively(admin_startmenudata_path, @"\.lnk$");



                foreach (var filepath in admin_filepaths)
                {
                    var link = welvevik.utils.LnkToFile(filepath);
                    if (link.EndsWith(".html"))      continue;
                    if (link.EndsWith(".url"  ))     continue;
                    if (string.IsNullOrWhiteSpace( link )      ) continue;
                    this.allapps.Add(link);
                    this.allapps.Add(filepath);
                }
                foreach (var filepath in user_filepaths)
                {
                    var link = welvevik.utils.LnkToFile(filepath);
                    if (string.IsNullOrWhiteSpace(link)      ) continue;
                    if (link.EndsWith(".html"))      continue;
                    if (link.EndsWith(".url"  ))     continue;
                    this.allapps.Add(link);
                    this.allapps.Add(filepath);
                }

                this.allapps = new ObservableCollection<string>(this.allapps.OrderBy(i => i));
                this.A1ListViewApps.ItemsSource = this.allapps;
            }
        }

        private void A1TextBoxSearch_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
            var matches = allapps.Where(item => item.ToLower().Contains(this.A1TextBoxSearch.Text.ToLower()));
            this.A1ListViewApps.ItemsSource = matches;
        }

        private string GetSelectedItem()
        {
            var selectedIndex = this.A1ListViewApps.SelectedIndex;
            if (selectedIndex == -1) return null;

            var exeFileLnk = this.A1ListViewApps.Items[selectedIndex];
            if (exeFileLnk == null)  return null;

            var exeFileLnkstr = exeFileLnk.ToString();
            var exeFilePth = exeFileLnkstr;
            if (exeFileLnkstr.EndsWith(".lnk"))
            {
                exeFilePth = welvevik.utils.LnkToFile(exeFileLnkstr);
            }
            var exeDir = System.IO.Path.GetDirectoryName(exeFilePth);
            var exeNam = System.IO.Path.GetFileName(exeFilePth);

            this.A1TextBoxStat1.Text = "Pth: " + exeFilePth;
            this.A1TextBoxStat2.Text = "Dir: " + exeDir;
            this.A1TextBoxStat3.Text = "Exe: " + exeNam;
            return exeFilePth;
        }

        private void A1ListViewApps_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            this.GetSelectedItem();
        }

        private void A1BtnAbout_Click(object sender, RoutedEventArgs e)
        {
            var wnd = new About();
            wnd.Show();
        }

        private void A1BtnLaunch_Click(object sender, RoutedEventArgs e)
        {
            var exeFilePth = this.GetSelectedItem();
            if (exeFilePth == null) return;
            System.Diagnostics.Process.Start(exeFilePth);
        }

        private void A1BtnClear_Click(object sender, RoutedEventArgs e)
        {
            this.A1TextBoxSearch.Text = "";
            this.A1ListViewApps.ItemsSource = this.allapps;
        }

        private void A1BtnPathEnvAppend_Click(object sender, RoutedEventArgs e)
        {
            var exeFilePth = this.GetSelectedItem();
            if (exeFilePth == null) return;
            var exeDir = System.IO.Path.GetDirectoryName(exeFilePth);
            welvevik.utils.PathUsrAppend(exeDir, 1);
        }

        private void A1BtnPathEnvPrepend_Click(object sender, RoutedEventArgs e)
        {
            var exeFilePth = this.GetSelectedItem();
            if (exeFilePth == null) return;
            var exeDir = System.IO.Path.GetDirectoryName(exeFilePth);
            welvevik.utils.PathUsrPrepend(exeDir, 1);
        }

        private void A1BtnPathEnvEdit_Click(object sender, RoutedEventArgs e)
        {
            var wnd = new EnvPathEdit();
            wnd.Show();
        }

        private void A1BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.Refresh();
        }
    }

}
