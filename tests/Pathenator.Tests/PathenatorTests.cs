using System.IO;
using System.Linq;
using System.Resources;
using Xunit;

namespace pathenator.Tests
{
    public class PathenatorTests
    {
        [Fact]
        public void WindowsAreCompiledWhereTheirUrisPoint()
        {
            // App.xaml's StartupUri="EnvPathEdit.xaml" and each window's InitializeComponent
            // load their XAML from the root of the assembly's resources.
            var assembly = typeof(welvevik.utils).Assembly;
            using (var reader = new ResourceReader(assembly.GetManifestResourceStream("Pathenator.g.resources")))
            {
                var names = reader.Cast<System.Collections.DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
                Assert.Contains("envpathedit.baml", names);
                Assert.Contains("about.baml", names);
                Assert.Contains("winstartmenusearch.baml", names);
            }
        }

        [Fact]
        public void StartMenuScanFindsShortcutsInSubfolders()
        {
            var root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "Tools", "Deep"));
            foreach (var name in new[] { "a.lnk", "readme.txt", "b.lnk.bak", "Tools/b.lnk", "Tools/c.exe", "Tools/Deep/d.lnk" })
                File.WriteAllText(Path.Combine(root, name), "");
            try
            {
                // the filter that WinStartMenuSearch.Refresh passes
                var found = welvevik.utils.GetFilesRecursively(root, @"\.lnk$");

                Assert.Equal(new[] { root + @"\Tools\Deep\d.lnk", root + @"\Tools\b.lnk", root + @"\a.lnk" }, found.OrderBy(f => f, System.StringComparer.Ordinal));
                Assert.Empty(welvevik.utils.GetFilesRecursively(Path.Combine(root, "missing"), @"\.lnk$"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
