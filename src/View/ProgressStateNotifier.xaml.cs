/*
 * Shows transfer state as a label, a progress bar and a running log in a rich text box. Every log
 * line is appended to a single Paragraph, which the constructor and Reset replace after clearing
 * the document, so the log restarts with it. The update methods hand their work to the dispatcher
 * with BeginInvoke, so they may be called from any thread and return before the display changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xaml;

namespace NetworkCopying.View
{
    /// <summary>
    /// Shows the current transfer state, a progress bar and a log of details.
    /// </summary>
    public partial class ProgressStateNotifier : UserControl
    {
        #region Private Members

        /// <summary>
        /// Must remain the block inside the text box's document, or appended entries would not
        /// show.
        /// </summary>
        private Paragraph myParagraph;



        #endregion Private Members

        #region Construction

        public ProgressStateNotifier()
        {
            InitializeComponent();

            myParagraph = new Paragraph();
            textboxTransferDetails.Document.Blocks.Clear();
            textboxTransferDetails.Document.Blocks.Add(myParagraph);
        }

        /// <summary>
        /// Runs directly rather than through the dispatcher, so it needs the UI thread; it
        /// collapses the bar, whereas SetState only hides it.
        /// </summary>
        public void Reset()
        {
            this.labelCurrentState.Content = "";
            this.progressBar.Visibility = Visibility.Collapsed;
            textboxTransferDetails.Document.Blocks.Clear();
            myParagraph = new Paragraph();
            textboxTransferDetails.Document.Blocks.Add(myParagraph);
        }

        #endregion Construction

        #region Member Functions


        /// <summary>
        /// Without a required indicator the bar is hidden but keeps its layout space; a
        /// non-calculable progress makes it indeterminate. The description is also appended to the
        /// log.
        /// </summary>
        public void SetState(string label, string description, bool progressIndicatorRequired, bool calculableProgress)
        {
            progressBar.Dispatcher.BeginInvoke(() =>
            {
                this.progressBar.Visibility = progressIndicatorRequired ? Visibility.Visible : Visibility.Hidden;
                this.progressBar.IsIndeterminate = !calculableProgress;

                this.labelCurrentState.Content = label;
                myParagraph.Inlines.Add(new System.Windows.Documents.Run(description + System.Environment.NewLine));
            });            
        }

        public void WriteLog(string description)
        {
            progressBar.Dispatcher.BeginInvoke(() =>
            {
                myParagraph.Inlines.Add(new System.Windows.Documents.Run(description + System.Environment.NewLine));
            });
        }

        public void NofifyUserActionFinished(string label, string addInfos)
        {
            progressBar.Dispatcher.BeginInvoke(() =>
            {
                // The label is written bold, and the extra information follows in italics on its
                // own line, skipped when null or empty.
                myParagraph.Inlines.Add(new System.Windows.Documents.Bold(new System.Windows.Documents.Run(label + System.Environment.NewLine)));

                if (!string.IsNullOrEmpty(addInfos))
                    myParagraph.Inlines.Add(new System.Windows.Documents.Italic(new System.Windows.Documents.Run(addInfos + System.Environment.NewLine)));
            });
        }

        public void DeactivateProgressIndicator()
        {
            progressBar.Dispatcher.BeginInvoke(() =>
            {
                this.progressBar.Visibility = Visibility.Hidden;
                this.progressBar.IsIndeterminate = false;
                this.progressBar.Value = 0;
            });
        }
        #endregion Member Functions
    }
}
