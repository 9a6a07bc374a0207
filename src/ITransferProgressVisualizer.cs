/*
 * Declares what a progress display offers a transfer: a starting total, per-file name and size,
 * byte-count updates, a finish notice and an abort event.
 */
namespace NetworkCopying
{    
    /// <summary>
    /// Takes no arguments, so handlers learn only that an abort happened.
    /// </summary>
    public delegate void TransferUserAbortedHandler();
    public interface ITransferProgressVisualizer
    {
        public string CurrentFileName { get; set; }
        public long CurrentFileSize { get; set; }
        public long TotalFileSize { get; set; }

        void Init(long totalDataSize);        
        void SetCurrentFileInformations(string fileName, long fileSize);
        void UpdateTransferProgress(long transferedBytes);
        event TransferUserAbortedHandler? TransferUserAborted;
        void NotifyUploadFinished();
    }

}
