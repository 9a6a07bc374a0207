/*
 * Test window that loads the translation file on start and, from its test button, copies three
 * fixed files with a checksum file through NetworkDriveCopier, reporting progress to the window's
 * own notifier.
 */
using DentalConfig;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace NetworkCopying
{
    /// <summary>
    /// Interaction logic for TestWindow.xaml
    /// </summary>
    public partial class TestWindow : Window
    {
        public TestWindow()
        {
            InitializeComponent();
            // A failed load only shows a message, and the window still opens.
            LoadLanguageFromLanguageFile();
            VisualTreeConfigurator.Walk(this);
        }

        private void buttonTest_Click(object sender, RoutedEventArgs e)
        {
            string[] testFiles = new string[] { @"C:\stls\1 (2).eoff", @"C:\stls\sample2.dentalCAD", @"C:\stls\merged.dentalCAD" };
            Model.NetworkCopyingSettings settings = Model.NetworkCopyingSettings.LoadFromFile(@"T:\SourceCode\DesktopApps\NET\DentalDBV3\DentalDB\config\networkcopyingsettings.xml");
            // StorageInfo matters only for a relative destination; the UNC destination passed
            // below is rooted, so StartTransferFiles uses it as is.
            NetworkDriveCopier copier = new NetworkDriveCopier(testFiles.ToList(), new Model.StorageInfo { Drive = @"q:", SubDir = @"\TestUser}\" }, "test.sfv", stateNotifier);
            copier.TransterFiles(@"\\fileserver.example\temp\TestUser\temp\", new WindowInteropHelper(this).Handle);
        }

        /// <summary>
        /// Returns true when untranslated strings are wanted, without loading anything, or when the
        /// file loads; each failure shows its own message and returns false.
        /// </summary>
        private static bool LoadLanguageFromLanguageFile()
        {
            if (ConfigBase.ApplicationSettings.ShowStringsUntranslated)
            {
                return true;
            }

            bool ret = false;
            String languageFile = ConfigBase.ApplicationSettings.LanguageFileFullName;
            try
            {
                // A missing file, a parse error and any other error each get their own message
                // below; the general catch must stay last, or it would hide the specific ones.
                ConfigBase.Translation.Load(languageFile);

                ret = true;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                MessageBox.Show("Language file does not exist." + Environment.NewLine +
                    String.Format("Language file name {0}", ex.FileName));
            }
            catch (System.InvalidOperationException ex)
            {
                MessageBox.Show("Error parsing language file." + Environment.NewLine +
                    "Error: " + ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unknown error proceeding language file." + Environment.NewLine +
                    "Error: " + ex.Message);
            }
            return ret;
        }


    }
}
