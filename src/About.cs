/*
 * Shows a small window with a browser control that displays a fixed HTML page assembled from a
 * string array, and closes the window when the OK button is clicked.
 */
#pragma warning disable 1591

namespace pathenator
{
    public partial class About : System.Windows.Window, System.Windows.Markup.IComponentConnector {

        /// <summary>
        /// The page source is kept one HTML line per element so it can be joined into a single
        /// document at construction.
        /// </summary>
        private string[] about_html =  new string[]
        {
            "<html>",
            "<head>",
            "<title>Pathenator 0.1</title>",
            "",
            "<body bgcolor=\"lightblue\" text=\"Blue\">",
            "",
            "<h1>Pathenator 0.1</h1>" ,
            "<p>Copyright Sample Author 2015 <br></p>",
            "<p><a href=\"https://www.linkedin.com/in/sample-author\" target=\"_blank\" >",
            "linkedin.com/in/sample-author",
            "</a></p>",
            "",
            "<p>License: Freeware</p>",
            "",
            "<h2>",
            "<a href=\"https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_BUTTON_ID\"",
     "target=\"_blank\">",
            "Support Useful Freeware</a></p>",
            "</body>",
            "</html>"
                
        };

        public About()
        {
             
            // InitializeComponent must run first, because it creates A1WebBrowser, which the next
            // lines use.
            InitializeComponent();
            string html = string.Join("\n", about_html);
            // NavigateToString renders the joined markup directly, with no file or server
            // involved.
            A1WebBrowser.NavigateToString(html);
        }

        void A1ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
