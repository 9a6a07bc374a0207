/*
 * Copies a set of files plus a checksum file into one folder through a shell copy operation and
 * reports progress to a ProgressStateNotifier. SelectAndTransferFiles loads the rules, lets the
 * user pick filter groups, opens a ProgressWindow and starts a copier. TransterFiles stores the
 * target and the de-duplicated list, then returns while DoComputeCRC runs on a worker thread. That
 * thread writes the checksum file and calls StartTransferFiles, which creates the folder, maps
 * sources to targets and runs the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using NetworkCopying.Model;
using NetworkCopying.View;
using System.Windows;
using NetworkCopying.WinSH;
using DentalConfig.Utils;
using DentalConfig;

namespace NetworkCopying
{
    public class NetworkDriveCopier
    {

        #region P R I V A T E   F I E L D S 
        /// <summary>
        /// Set by TransterFiles and read later on the worker thread by StartTransferFiles. A rooted
        /// value is used as the target folder unchanged; otherwise it is treated as a subfolder
        /// under the StorageInfo path.
        /// </summary>
        string destFolderOnNetwork;
        #endregion P R I V A T E   F I E L D S


        #region P R O P E R T I E S 

        private IEnumerable<string> FileList { get; set; }
        /// <summary>
        /// Supplies the base folder through GetFullPath, but only when the destination is not
        /// rooted.
        /// </summary>
        private StorageInfo StorageInfo { get; set; }
        /// <summary>
        /// Only its file-name part is used, as the name the checksum file gets in the target
        /// folder, e.g. test.sfv.
        /// </summary>
        private string CRCFileName { get; set; }
        /// <summary>
        /// May be null. The final outcome then falls back to a message box, though the error paths
        /// in StartTransferFiles call it without a check.
        /// </summary>
        private ProgressStateNotifier NotifierWindow { get; set; }

        /// <summary>
        /// A Collection of files that are tranfered.</summary>
        private List<string> Files2Transfer { get; set; }


        /// <summary>
        /// Contains the name of a temporary file created to calculate the CRC of the 
        /// files to be copied.
        /// </summary>
        private string TempCRCFileName { get; set; }

        #endregion P R O P E R T I E S       
        

        #region C O N S T R U C T I O N S 
        
        /// <summary>
        /// Stores the arguments without checks. A null fileList is later turned into an empty list
        /// by GetFiles2Copy.
        /// </summary>
        public NetworkDriveCopier(IEnumerable<string> fileList, StorageInfo storageInfo,
            string crcFileName, ProgressStateNotifier notifierWindow)
        {
            FileList = fileList;
            CRCFileName = crcFileName;
            StorageInfo = storageInfo;
            NotifierWindow = notifierWindow;
        }

        /// <summary>
        /// Builds the StorageInfo from a full path instead of taking one.
        /// </summary>
        public NetworkDriveCopier(IEnumerable<string> fileList, string uploadPath,
            string crcFileName, ProgressStateNotifier notifierWindow)
        {
            this.FileList = fileList;
            this.CRCFileName = crcFileName;
            try
            {
                // Constructing a DirectoryInfo validates the path text. A null, empty or malformed
                // path throws here, after FileList and CRCFileName have been set.
                DirectoryInfo di = new DirectoryInfo(uploadPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Splits at the root. For example, Z:\BILDER\USER gives Drive "Z:\" and SubDir
            // "BILDER\USER". GetFullPath later checks both against the FileUtils patterns, so a
            // server root such as \\server\share makes it return null.
            string prefix = Path.GetPathRoot(uploadPath);
            string subDir = uploadPath.Substring(prefix.Length);
            StorageInfo copyInfo = new StorageInfo()
            {
                Drive = prefix,
                SubDir = subDir
            };

            this.StorageInfo = copyInfo;

            this.NotifierWindow = notifierWindow;
        }

        #endregion C O N S T R U C T I O N S 


        #region M E T H O D S 

        /// <summary>
        /// Signature of the completion callback that ComputeCRC receives.
        /// </summary>
        private delegate void CRCComputationFinished();

        /// <summary>
        /// Returns true as soon as the worker has been started. The result of the checksum and the
        /// copy is reported only through the notifier or a message box. Must run before the worker
        /// reads destFolderOnNetwork and Files2Transfer.
        /// </summary>
        public bool TransterFiles(string destFolderOnNetwork, IntPtr parentWindow)
        {
            this.destFolderOnNetwork = destFolderOnNetwork;
            this.Files2Transfer = GetFiles2Copy();
            this.ComputeCRC(Files2Transfer, StartTransferFiles);
            return true;
        }

        /// <summary>
        /// Returns null when there is no StorageInfo or GetFullPath rejects its drive. For example,
        /// Drive "Z:" with SubDir "BILDER\" gives Z:\ and then Z:\BILDER\.
        /// </summary>
        private string GetDestinationFolder()
        {
            if (StorageInfo == null)
                return null;

            string result = StorageInfo.GetFullPath();

            if (string.IsNullOrEmpty(result) == true)
                return null;

            return result;
        }

        /// <summary>
        /// Removes repeats, ignoring case under the invariant culture, so C:\a.txt and c:\A.TXT
        /// keep only the first. An exact repeat would otherwise make Dictionary.Add in
        /// StartTransferFiles throw.
        /// </summary>
        private List<string> GetFiles2Copy()
        {
            // A null list becomes an empty one, so the work goes on with no user files.
            if (FileList == null)
                return new List<string>();

            //delete duplicates entries
            return FileList.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// Selects from FilterDefinitionFile* contained in the base directory, which ones 
        /// apply to the content of the directory.
        /// </summary>
        /// <param name="baseDir">The base directory.</param>
        /// <param name="destFolderOnNetwork"></param>
        /// <param name="configFileFullName">Filename of an config file holding a <see cref="NetworkCopyingSettings"/></param>
        public static void SelectAndTransferFiles(string baseDir, string destFolderOnNetwork, 
            string configFileFullName, string crcFileName, Window parentWindow)
        {
            // A missing base folder ends the call quietly, with no message.
            if (Directory.Exists(baseDir) == false)
                return;

            NetworkCopyingSettings settings = null ;
            try
            {
                // Load errors are caught below. The file and folder names are extracted in
                // separate try blocks, so a malformed path still produces a message, with
                // "unknown" as the fallback.
                settings = NetworkCopyingSettings.LoadFromFile(configFileFullName);
            }
            catch (Exception ex)
            {
                settings = null;
                string configFile = "unknown";
                try
                {
                    configFile = Path.GetFileName(configFileFullName);
                }
                catch
                { }

                string configFilePath = "unknown";
                try
                {
                    configFilePath = Path.GetDirectoryName(configFileFullName);
                }
                catch
                { }

                ExoMessageBox.Show(string.Format(ConfigBase.Translation["NetworkCopying.ErrorLoadingConfigFile"],
                    configFile, configFilePath, ex.Message));
            }

            // Reached with null only after a failed load, which has already been shown to the
            // user.
            if (settings == null)
               return ;

            // The user picks which filter groups apply to baseDir. The dialog's result becomes the
            // copier's file list.
            var selectedGroups = DentalGUIHelper.FilterGroupSelectionDialog.Show("NetworkCopying.SelectFilterDefinitionsToApply", settings.CopyRules, baseDir, null, Application.Current.MainWindow);

            //not a single entry with matchings files was selected, so we leave
            if (selectedGroups == null || selectedGroups.Any() == false)
                return;


            //create a window to show the progress
            View.ProgressWindow progressWindow = new View.ProgressWindow();
            // Setting Owner keeps the progress window above parentWindow. Show is modeless, so
            // this method returns while the copy is still running.
            progressWindow.Owner = parentWindow;
            progressWindow.Show();

            try
            {
                // destFolderOnNetwork is used twice: as the upload path that builds the
                // StorageInfo and as the target folder. When it is rooted, StartTransferFiles uses
                // it unchanged.
                NetworkDriveCopier copier = new NetworkDriveCopier(selectedGroups, destFolderOnNetwork, crcFileName,
                    progressWindow.ProgressStateNotifier);
                copier.TransterFiles(destFolderOnNetwork, new System.Windows.Interop.WindowInteropHelper(progressWindow).Handle);
            }
            catch (Exception ex)
            {
                // An invalid path from the constructor reaches the caller here, and the progress
                // window stays open.
                throw ex;
            }

        }


        /// <summary>
        /// Computes in another thread the CRC for the passed list of files.
        /// When the CRC computation has finished, the file transfer is started.
        /// </summary>
        /// <param name="files"></param>
        private void ComputeCRC(List<string> files, CRCComputationFinished jobDone)
        {
            // Wrapping DoComputeCRC in an Action lets BeginInvoke run it on a thread-pool thread.
            // With a null callback and null state, nothing is signalled when it ends; results
            // travel only through the notifier.
            Action<List<string>, CRCComputationFinished> myAction = new Action<List<string>, CRCComputationFinished>(
                DoComputeCRC);
            myAction.BeginInvoke(files, jobDone, null, null);


        }


        /// <summary>
        /// Uses CRC32 class to compute crc for the given list of files and store the results in 
        /// a temporary file
        /// </summary>
        /// <param name="files"></param>
        /// <param name="jobDone"></param>
        private void DoComputeCRC(List<string> files, CRCComputationFinished jobDone)
        {
            // Shows an indeterminate progress bar while the checksums are computed.
            if (NotifierWindow != null)
                NotifierWindow.SetState(ConfigBase.Translation["ComputingFileCheckSums"],
                  ConfigBase.Translation["ComputingFileCheckSums.Description"], true, false);


            long dataSize ;
            // Returns the name of a temporary checksum file, which is later copied under
            // CRCFileName's file name.
            TempCRCFileName = DentalConfig.Utils.FileUtils.CRC32.ComputeCRC(files, out dataSize);

            if (NotifierWindow != null)
                NotifierWindow.SetState(ConfigBase.Translation["ComputingFileCheckSumsFinished"],
                    ConfigBase.Translation["ComputingFileCheckSumsFinished.Description"], true , false);


            // Without a checksum file nothing is copied. The notifier has already reported that
            // the computation finished, and no further message follows.
            if (string.IsNullOrEmpty(TempCRCFileName) == true)
                return;

            // Passing false hides the progress bar while the transfer starts.
            if (NotifierWindow != null)
                NotifierWindow.SetState(ConfigBase.Translation["FileTransferStarted"],
                ConfigBase.Translation["FileTransferStarted.Description"], false, false);

            // Runs the copy on this same worker thread.
            StartTransferFiles();
        }

        /// <summary>
        /// Start the shell operation what copies the files to the destination directory.
        /// </summary>
        private void StartTransferFiles()
        {
            // For example, a destination of "case1" with storage path Z:\BILDER\ resolves to
            // Z:\BILDER\case1. A null destination resolves to the storage path itself.
            string absoluteSaveFolderName = "";

            if (Path.IsPathRooted(destFolderOnNetwork) == true)
                absoluteSaveFolderName = destFolderOnNetwork;
            else
                absoluteSaveFolderName = Path.Combine(GetDestinationFolder(), destFolderOnNetwork ?? "");
            
            // If creating the folder fails, the error is logged and the method ends; no final
            // state is set and the progress bar stays as it was.
            if (Directory.Exists(absoluteSaveFolderName) == false)
            {
                try
                {
                    Directory.CreateDirectory(absoluteSaveFolderName);
                }
                catch (Exception ex)
                {
                    NotifierWindow.WriteLog(string.Format(ConfigBase.Translation["FileTransferDestinationFolderCreationFailed"], absoluteSaveFolderName, ex.Message));
                    return;
                }
            }

            if (NotifierWindow != null)
            NotifierWindow.WriteLog(string.Format(ConfigBase.Translation["FileTransferDestinationFolder"], absoluteSaveFolderName));

            var failedCopies = new List<FailedCopyEntry>();

            
            string fullFileName = "";

            // Keys are sources and values are targets. Dictionary enumerates Keys and Values in
            // matching order, so the two arrays built below pair up by index.
            Dictionary<string, string> mappingFilename2Destination = new Dictionary<string, string>();

            fullFileName = Path.Combine(absoluteSaveFolderName, Path.GetFileName(CRCFileName));
            // The checksum file is added first, renamed to CRCFileName's name.
            mappingFilename2Destination.Add(TempCRCFileName, fullFileName);

            foreach (string fileEntry in Files2Transfer)
            {
                // Only file names are kept, so sources from different folders land flat in one
                // folder. Two sources with the same name get the same target path.
                fullFileName = Path.Combine(absoluteSaveFolderName, Path.GetFileName(fileEntry));
                mappingFilename2Destination.Add(fileEntry, fullFileName );
            }

            ShellFileOperation fileOperation = new ShellFileOperation();
            fileOperation.Operation = ShellFileOperation.FileOperations.FO_COPY ;
            // Passes the handle of the window hosting the notifier, or IntPtr.Zero when none is
            // found.
            fileOperation.OwnerWindow = GetWindowPtr();
            fileOperation.SourceFiles = mappingFilename2Destination.Keys.ToArray();
            fileOperation.DestFiles = mappingFilename2Destination.Values.ToArray();

            string transferDetails = "";
            bool opOK = false;
            try
            {
                // DoOperation reports success and fills transferDetails, which the user sees on
                // failure.
                opOK = fileOperation.DoOperation(out transferDetails);
            }
            catch (Exception ex)
            {
                // An exception ends here with only this log line; the progress bar is not reset
                // and no final state is set.
                NotifierWindow.WriteLog(string.Format(ConfigBase.Translation["NetworkFileTransferFailed"], absoluteSaveFolderName, ex.Message));
                return;
            }


            // On every normal return the indicator is reset and the state set to finished before
            // the outcome is reported.
            if (NotifierWindow != null)
                NotifierWindow.DeactivateProgressIndicator();

            if (NotifierWindow != null)
                NotifierWindow.SetState(ConfigBase.Translation["FileTransferFinished"],  
                    ConfigBase.Translation["FileTransferFinished.Description"], false, false);

            if (opOK == true)
            {
                if (NotifierWindow != null)
                    NotifierWindow.NofifyUserActionFinished(ConfigBase.Translation["NetworkCopying.CopyingSucceded"], "");
                else
                    MessageBox.Show(ConfigBase.Translation["NetworkCopying.CopyingSucceded"], ConfigBase.Translation["Information"], MessageBoxButton.OK,
                        MessageBoxImage.Information);
            }
            else
            {
                // errorText is used only in the message-box fallback; the notifier receives the
                // label and the details separately.
                string errorText = ConfigBase.Translation["NetworkCopying.CopyingFailed"] + Environment.NewLine + transferDetails;

                if (NotifierWindow != null)
                    NotifierWindow.NofifyUserActionFinished(ConfigBase.Translation["NetworkCopying.CopyingFailed"], transferDetails);
                else
                    MessageBox.Show(errorText, ConfigBase.Translation["Warning"], MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Runs on the worker thread. WPF objects belong to their dispatcher thread, so the hosting
        /// window and its handle are fetched through Dispatcher.Invoke, which blocks until the UI
        /// thread has run each lambda. Returns IntPtr.Zero when there is no notifier, no parent or
        /// no hosting Window. The handle is also zero if that window has not been created yet.
        /// </summary>
        private IntPtr GetWindowPtr()
        {
            if (NotifierWindow == null || NotifierWindow.Parent == null)
                return IntPtr.Zero;

            object parentWindow = NotifierWindow.Dispatcher.Invoke(
               new Func<Window>(() => Window.GetWindow(NotifierWindow)));
            if (!(parentWindow is Window))
                return IntPtr.Zero;

            object windowHandle = NotifierWindow.Dispatcher.Invoke(
                new Func<IntPtr>(() => new System.Windows.Interop.WindowInteropHelper(parentWindow as Window).Handle));

            return (IntPtr)windowHandle;
        }

        #endregion
    }
}
