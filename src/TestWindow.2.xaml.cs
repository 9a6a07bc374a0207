/*
 * Test window that loads the translation file at startup and, on a button click, copies sample
 * files with a NetworkDriveCopier. Progress is reported to its stateNotifier control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DentalConfig;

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

            // The result is ignored. A failed load only shows a message box, and the window still
            // opens.
            LoadLanguageFromLanguageFile();

            DentalConfig.VisualTreeConfigurator.Walk(this);
        }


        /// <summary>
        /// If the settings file cannot be read, LoadFromFile throws out of this handler before any
        /// copy starts. The destination passed to TransterFiles is rooted, so StartTransferFiles
        /// uses it directly instead of the StorageInfo path.
        /// </summary>
        private void buttonTest_Click(object sender, RoutedEventArgs e)
        {
           string[] files = new string[] { @"C:\stls\1 (2).eoff", @"C:\stls\sample2.dentalCAD", @"C:\stls\merged.dentalCAD" } ;
           Model.NetworkCopyingSettings settings =
                Model.NetworkCopyingSettings.LoadFromFile(@"T:\SourceCode\DesktopApps\NET\DentalDBV3\DentalDB\config\networkcopyingsettings.xml") ;
           NetworkDriveCopier copier = new NetworkDriveCopier(
               files.ToList() , new Model.StorageInfo() { Drive = "q:", SubDir = "\\JohnDoe}\\" }, "test.sfv", stateNotifier);
           copier.TransterFiles(@"\\fileserver.example\temp\JohnDoe\temp\", new WindowInteropHelper(this).Handle);
        }

        /// <summary>
        /// Returns true when strings are to be shown untranslated (nothing is loaded then) or when
        /// loading succeeds. Each kind of failure gets its own message box and a false result.
        /// </summary>
        private static bool LoadLanguageFromLanguageFile()
        {
            if (DentalConfig.ConfigBase.ApplicationSettings.ShowStringsUntranslated == true)
                return true;

            bool operationResult = false;
            string myLanguageFilenameFullPath = ConfigBase.ApplicationSettings.LanguageFileFullName;
            try
            {
                ConfigBase.Translation.Load(myLanguageFilenameFullPath);
                operationResult = true;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // ex.FileName names the file that was not found.
                MessageBox.Show("Language file does not exist." + Environment.NewLine + string.Format("Language file name {0}", ex.FileName));
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException from the load is reported as a parsing error.
                MessageBox.Show("Error parsing language file." + Environment.NewLine + "Error: " + ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unknown error proceeding language file." + Environment.NewLine + "Error: " + ex.Message);
            }
            return operationResult;
        }

    }
}
