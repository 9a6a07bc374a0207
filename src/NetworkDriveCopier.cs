/*
 * Copies a set of files, plus a checksum file, into one network folder and reports progress and
 * the outcome to a notifier control or, without one, to message boxes. A caller either builds an
 * instance and calls TransterFiles, or uses SelectAndTransferFiles, which loads copy rules, lets
 * the user pick files and opens a progress window first. TransterFiles removes duplicate paths and
 * can pack them into one zip. It then starts a worker task that writes a temporary checksum file,
 * copies it and the files in a single shell copy operation, and deletes it. StartTransferFiles,
 * running on the worker, reads instance properties set earlier by TransterFiles and DoComputeCRC.
 */
using NetworkCopying.Model;
using NetworkCopying.View;
using NetworkCopying.WinSH;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace NetworkCopying
{
    public class NetworkDriveCopier
    {
        /// <summary>
        /// Source paths as given; null gives an empty transfer list.
        /// </summary>
        IEnumerable<string> FileList { get; set; }

        /// <summary>
        /// Base location, used only when the destination passed to TransterFiles is not rooted.
        /// </summary>
        StorageInfo StorageInfo { get; set; }
        /// <summary>
        /// Only its file name part is used, as the name the checksum file gets at the destination.
        /// </summary>
        string CRCFileName { get; set; }
        ProgressStateNotifier NotifierWindow { get; set; }
        /// <summary>
        /// Distinct sources, or the single zip path, fixed by TransterFiles before the worker
        /// starts.
        /// </summary>
        List<string> Files2Transfer { get; set; }
        /// <summary>
        /// Path of the checksum file written by the worker; null or empty stops the job before any
        /// copy.
        /// </summary>
        string TempCRCFileName { get; set; }

        string destFolderOnNetwork;
        bool IsZipFiles { get; set; }
        /// <summary>
        /// Takes the destination base as a ready StorageInfo; zipping is always off with this
        /// constructor.
        /// </summary>
        public NetworkDriveCopier(IEnumerable<string> fileList, StorageInfo storageInfo, string crcFileName, ProgressStateNotifier notifierWindow)
        {
            this.FileList = fileList;
            this.CRCFileName = crcFileName;
            this.StorageInfo = storageInfo;
            NotifierWindow = notifierWindow;
            IsZipFiles = false; 
        }

        /// <summary>
        /// Splits uploadPath into its root and the rest, e.g. Q:\Cases\New gives Drive Q:\ and
        /// SubDir Cases\New; a UNC path keeps server and share as the root.
        /// </summary>
        public NetworkDriveCopier(IEnumerable<string> fileList, string uploadPath, string crcFileName, ProgressStateNotifier notifierWindow, bool isZipFiles = false)
        {
            this.FileList = fileList; 
            this.CRCFileName = crcFileName;
            this.IsZipFiles = isZipFiles;

            try
            {
                // Constructing DirectoryInfo throws for a null or empty path, so such input fails
                // here, before the path is split.
                DirectoryInfo infoDir = new DirectoryInfo(uploadPath);
            }
            catch (System.Exception)
            { 
                throw; 
            }

            var drive = Path.GetPathRoot(uploadPath);
            var rest = uploadPath.Substring(drive.Length);
            StorageInfo = new StorageInfo { Drive = drive, SubDir = rest };
            NotifierWindow = notifierWindow;
        }
        delegate void CRCComputationFinished();

        /// <summary>
        /// Returns true as soon as the worker task is started; success or failure is reported later
        /// through the notifier or a message box, not through the return value or an exception.
        /// </summary>
        public bool TransterFiles(string destFolderOnNetwork, IntPtr parentWindow)
        {


            this.destFolderOnNetwork = destFolderOnNetwork;



            // Must run before ComputeCRC, because the worker reads Files2Transfer both for the
            // checksums and for the copy.
            Files2Transfer = GetFiles2Copy();



            ComputeCRC(Files2Transfer, StartTransferFiles);

            return true;
        }

        

        private string GetDestinationFolder()
        {
            if (StorageInfo == null) return null;

            string fullPath = StorageInfo.GetFullPath();
            if (string.IsNullOrEmpty(fullPath)) return null;

            return fullPath;
        }

        /// <summary>
        /// Returns the last folder name of the path with anything after its final dot removed, e.g.
        /// C:\cases\job.1\a.stl gives job; "result" is used only when the path functions throw.
        /// </summary>
        private string GetFolderName(string filePath)
        {
            try
            {
                return Path.GetFileNameWithoutExtension(Path.GetDirectoryName(filePath)); // название папки с файлами
            }
            catch (Exception)
            {

            }
            return "result";
        }

        private List<string> GetFiles2Copy()
        {
            List<string> files2Transfer = new List<string>();
            if (FileList != null)
            {
                // Duplicates are dropped ignoring case, so C:\A.stl and c:\a.STL count once and
                // the first spelling is kept.
                files2Transfer = FileList.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                if (IsZipFiles)
                {
                    if (files2Transfer.Count > 0)
                    {
                        try
                        {

                            // The zip goes into the folder of the first file and is named after
                            // that folder, e.g. C:\cases\job\a.stl gives C:\cases\job\job.zip.
                            string zipFilePath = System.IO.Path.GetDirectoryName(files2Transfer.FirstOrDefault()) + @"\" + GetFolderName(files2Transfer[0]) + ".zip";
                            // Create mode needs a file that does not exist yet, so an old zip of
                            // the same name is removed first.
                            if(File.Exists(zipFilePath))
                                File.Delete(zipFilePath); 
                            using (ZipArchive archive = System.IO.Compression.ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
                            {
                                foreach (string file in files2Transfer)
                                {
                                    string fileName = System.IO.Path.GetFileName(file);
                                    // Entries take only the file name, so folder structure is not
                                    // kept inside the zip.
                                    archive.CreateEntryFromFile(file, fileName);
                                }
                            }
                            // The list switches to the zip only after the archive is closed; if
                            // zipping throws, the distinct files are copied unzipped.
                            files2Transfer.Clear();
                            files2Transfer.Add(zipFilePath);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return files2Transfer;
             
        }

        /// <summary>
        /// Returns silently when baseDir is missing or the user selects nothing, and after a
        /// message when the settings can't be loaded; otherwise it starts the transfer into a
        /// progress window owned by parentWindow.
        /// </summary>
        public static void SelectAndTransferFiles(string baseDir, string destFolderOnNetwork, string configFileFullName,
           string crcFileName, Window parentWindow, bool zipFiles = false)
        {

            if (!Directory.Exists(baseDir))
                return;

            NetworkCopyingSettings copyingSettings = null;
            
                        
            try
            {
                copyingSettings = NetworkCopyingSettings.LoadFromFile(configFileFullName);
            }
            catch (Exception ex)
            {
                copyingSettings = null;
                // Name and folder fall back to "unknown" so the error message can still be built
                // when the path itself can't be parsed.
                string configFileName = "unknown";
                try
                {
                    configFileName = Path.GetFileName(configFileFullName);
                }
                catch
                {
                }
                string configFileFolder = "unknown";
                try
                {
                    configFileFolder = Path.GetDirectoryName(configFileFullName);
                }
                catch
                {
                }
                DentalConfig.SolverenMessageBox.Show(string.Format(DentalConfig.ConfigBase.Translation["NetworkCopying.ErrorLoadingConfigFile"], configFileName, configFileFolder,  ex.Message));
            }
            if(copyingSettings == null)
                return;

            // The copy rules from the settings drive this dialog, and its result is the list of
            // files to copy.
            var selectedFiles = DentalGUIHelper.FilterGroupSelectionControl.ShowAsResizableDialog("NetworkCopying.SelectFilterDefinitionsToApply", copyingSettings.CopyRules,
                 baseDir, null, System.Windows.Application.Current?.MainWindow);

            if (selectedFiles == null || !selectedFiles.Any())
                return;
          
            // The window is shown before the copy starts so that its notifier can receive states
            // from the worker.
            ProgressWindow progressWnd = new ProgressWindow();
            progressWnd.Owner = parentWindow;
            progressWnd.Show();
            try
            {
                // destFolderOnNetwork is both the base for StorageInfo and, in TransterFiles, the
                // destination; a rooted value is used as is.
                NetworkDriveCopier copier = new NetworkDriveCopier(selectedFiles, destFolderOnNetwork, crcFileName, progressWnd.ProgressStateNotifier, zipFiles);

                copier.TransterFiles(destFolderOnNetwork,new WindowInteropHelper(progressWnd).Handle);
            }
            catch (Exception)
            {
                throw; 
            }
        }

 
        /// <summary>
        /// Exceptions thrown on the worker are not seen by the caller; they are reported to the
        /// user as a failed copy.
        /// </summary>
        private void ComputeCRC(List<string> files, CRCComputationFinished jobDone)
        {
            // OnlyOnFaulted keeps the continuation from running after a normal finish;
            // GetBaseException gives the innermost error text.
            Task.Run(() => DoComputeCRC(files, jobDone)).ContinueWith(task => NotifyCopyingFailed(task.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Runs on the worker: it reports checksum progress, writes the checksum file, copies
        /// everything through StartTransferFiles and then deletes the temporary checksum file.
        /// </summary>
        private void DoComputeCRC(List<string> files, CRCComputationFinished jobDone)
        {
            if (NotifierWindow != null)
            {
                NotifierWindow.SetState(DentalConfig.ConfigBase.Translation["ComputingFileCheckSums"], DentalConfig.ConfigBase.Translation["ComputingFileCheckSums.Description"], true, false);

            }
            long fileSize = 0;
            // The returned path is the first source StartTransferFiles copies, under the file name
            // of CRCFileName.
            TempCRCFileName = DentalConfig.Utils.FileUtils.CRC32.ComputeCRC(files, out fileSize);
            
            if (NotifierWindow != null)
            {
                NotifierWindow.SetState(DentalConfig.ConfigBase.Translation["ComputingFileCheckSumsFinished"], DentalConfig.ConfigBase.Translation["ComputingFileCheckSumsFinished.Description"], true, false);

            }

            // An empty checksum file name ends the job here, after the finished state is shown:
            // nothing is copied, and the failure is reported.
            if (string.IsNullOrEmpty(TempCRCFileName))
            {
                NotifyCopyingFailed("");
                return;
            }

            if (NotifierWindow != null)
            {
                NotifierWindow.SetState(DentalConfig.ConfigBase.Translation["FileTransferStarted"], DentalConfig.ConfigBase.Translation["FileTransferStarted.Description"], false, false);
               
            }

            // The delete below also runs when StartTransferFiles returns early after a folder or
            // copy error; an exception from it reaches the continuation in ComputeCRC.
            StartTransferFiles();

            // The copy has ended, so the temporary checksum file is no longer needed.
            File.Delete(TempCRCFileName);
        }

        /// <summary>
        /// Reports a job that the worker ended early, as a failed copy is reported.
        /// </summary>
        private void NotifyCopyingFailed(string errorDescription)
        {
            // Without a notifier, a warning box shows the translated failure text with the
            // description on a new line.
            if (NotifierWindow != null)
            {
                NotifierWindow.DeactivateProgressIndicator();
                NotifierWindow.NofifyUserActionFinished(DentalConfig.ConfigBase.Translation["NetworkCopying.CopyingFailed"], errorDescription);
            }
            else
                MessageBox.Show(DentalConfig.ConfigBase.Translation["NetworkCopying.CopyingFailed"] + System.Environment.NewLine + errorDescription, DentalConfig.ConfigBase.Translation["Warning"], MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Builds one shell copy operation from the checksum file and every file in Files2Transfer
        /// into a single folder, then reports the outcome.
        /// </summary>
        private void StartTransferFiles()
        {
            string dirDest = "";
            // A rooted destination, drive or UNC, is used as is; otherwise it is joined to
            // StorageInfo.GetFullPath().
            if (Path.IsPathRooted(destFolderOnNetwork))
                dirDest = destFolderOnNetwork;
            else dirDest = System.IO.Path.Combine(GetDestinationFolder(), destFolderOnNetwork??"");

            if(!Directory.Exists(dirDest))
            {
                try
                {
                    Directory.CreateDirectory(dirDest); 
                }
                catch(Exception ex)
                {
                    // The failure is only logged; the job ends without a final succeeded or failed
                    // message.
                    NotifierWindow?.WriteLog(string.Format(DentalConfig.ConfigBase.Translation["FileTransferDestinationFolderCreationFailed"], dirDest, ex.Message));
                    return; 
                }

            }

            if(NotifierWindow != null)
            {
                NotifierWindow.WriteLog(string.Format(DentalConfig.ConfigBase.Translation["FileTransferDestinationFolder"], dirDest));
            }

            string destFile = "";
            // Keys are sources and values destinations; Keys and Values enumerate in matching
            // order, so the two arrays built below pair up by index.
            Dictionary<string, string> files2copyIn2out = new Dictionary<string, string>();
            // The checksum file gets CRCFileName's file name at the destination, e.g. test.sfv.
            destFile = System.IO.Path.Combine(dirDest, System.IO.Path.GetFileName(CRCFileName));
            files2copyIn2out.Add(TempCRCFileName, destFile);

            foreach (string fileFullName in Files2Transfer)
            {
                 // Every file lands directly in dirDest under its own name; source folders are not
                 // recreated.
                 destFile = System.IO.Path.Combine(dirDest, System.IO.Path.GetFileName(fileFullName));
                 files2copyIn2out.Add(fileFullName, destFile);
            }


            ShellFileOperation fo = new ShellFileOperation();
            fo.Operation = ShellFileOperation.FileOperations.FO_COPY;
            // Resolved on the UI thread by GetWindowPtr; Zero when no host window is found.
            fo.OwnerWindow = GetWindowPtr();
            fo.SourceFiles = files2copyIn2out.Keys.ToArray();
            fo.DestFiles = files2copyIn2out.Values.ToArray(); 
            string errorDescription = "";
            bool operationSucceded = false; 
            try
            {
                // errorDescription is what the user sees when the operation reports failure.
                operationSucceded = fo.DoOperation(out errorDescription);
            }
            catch (Exception ex)
            {
                // An exception is only logged; no final state or message follows.
                NotifierWindow?.WriteLog(string.Format(DentalConfig.ConfigBase.Translation["NetworkFileTransferFailed"], dirDest, ex.Message));
                
                return;
            }
            
            if (NotifierWindow != null)
            { 
                // Progress stops before the finished state is shown, whatever the outcome.
                NotifierWindow.DeactivateProgressIndicator();                 
            }


                if (NotifierWindow != null)
                {
                    NotifierWindow.SetState(DentalConfig.ConfigBase.Translation["FileTransferFinished"], DentalConfig.ConfigBase.Translation["FileTransferFinished.Description"], false, false);

                }
            
            if (operationSucceded)
            {

                if (NotifierWindow != null)
                {
                    NotifierWindow.NofifyUserActionFinished(DentalConfig.ConfigBase.Translation["NetworkCopying.CopyingSucceded"], "");
                }
                else
                    MessageBox.Show(DentalConfig.ConfigBase.Translation["NetworkCopying.CopyingSucceded"], DentalConfig.ConfigBase.Translation["Information"], MessageBoxButton.OK, MessageBoxImage.Information);

            }
            else
            {
                string notifyMsg = DentalConfig.ConfigBase.Translation["NetworkCopying.CopyingFailed"] + System.Environment.NewLine + errorDescription; 

                if (NotifierWindow != null)
                {
                    NotifierWindow.NofifyUserActionFinished(DentalConfig.ConfigBase.Translation["NetworkCopying.CopyingFailed"], errorDescription); 
                }
                else
                    MessageBox.Show(notifyMsg, DentalConfig.ConfigBase.Translation["Warning"], MessageBoxButton.OK, MessageBoxImage.Warning);

            }

        }

        /// <summary>
        /// Returns the native handle of the window hosting the notifier, or Zero if there is no
        /// notifier, parent or host window.
        /// </summary>
        private IntPtr GetWindowPtr()
        {
            if (NotifierWindow == null || NotifierWindow.Parent == null)
                return IntPtr.Zero;

            // Dispatcher.Invoke runs the WPF calls on the notifier's thread, since this is called
            // from the worker and WPF objects may only be used from their own thread.
            Window hostWindow = NotifierWindow.Dispatcher.Invoke(() => Window.GetWindow(NotifierWindow));
            if (hostWindow == null)
                return IntPtr.Zero; 
            return NotifierWindow.Dispatcher.Invoke(() => new WindowInteropHelper(hostWindow).Handle);
        }

    }

}
