/*
 * Progress panel with a status label, a progress bar and a rich-text log held in one Paragraph.
 * Its update methods post their changes through the progress bar's Dispatcher.BeginInvoke, so a
 * worker thread can call them. The queued changes run later on the UI thread, in the order they
 * were posted. Reset works directly instead, so it must be called on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace NetworkCopying.View
{
    /// <summary>
    /// Interaction logic for ProgressStateNotifier.xaml
    /// </summary>
    public partial class ProgressStateNotifier : UserControl
    {
        /// <summary>
        /// Every log line is appended here, and Reset replaces it. Queued delegates read the field
        /// when they run, so a line posted before a Reset lands in the new paragraph.
        /// </summary>
        Paragraph myParagraph;
        public ProgressStateNotifier()
        {
            InitializeComponent();
            myParagraph = new Paragraph();

            // Clears the document's initial blocks so the log holds only myParagraph.
            textboxTransferDetails.Document.Blocks.Clear();
            textboxTransferDetails.Document.Blocks.Add(myParagraph);
        }

         public void Reset()
        {
            labelCurrentState.Content = "";
            // Collapsed removes the bar from the layout, while SetState and
            // DeactivateProgressIndicator use Hidden, which keeps its space.
            progressBar.Visibility = Visibility.Collapsed;
            textboxTransferDetails.Document.Blocks.Clear();
            myParagraph = new Paragraph();
            textboxTransferDetails.Document.Blocks.Add(myParagraph);
        }


         public void SetState(string label, string description, bool progressIndicatorRequired, bool calculableProgress)
        {
            progressBar.Dispatcher.BeginInvoke((Action)delegate()
            {
                progressBar.Visibility = progressIndicatorRequired ? Visibility.Visible : Visibility.Hidden;
                // The bar animates without a value unless progress is calculable. For example,
                // SetState(label, text, true, false) shows a visible indeterminate bar.
                progressBar.IsIndeterminate = !calculableProgress;
                labelCurrentState.Content = label;
                // Each state change also appends its description to the log.
                myParagraph.Inlines.Add(new Run(description + Environment.NewLine));
            }
            );
        }


        public void WriteLog(string description)
        {
            progressBar.Dispatcher.BeginInvoke((Action)delegate()
            {
                myParagraph.Inlines.Add(new Run(description + Environment.NewLine));
            }
            );
        }

        public void NofifyUserActionFinished(string label, string addInfos)
        {
            progressBar.Dispatcher.BeginInvoke((Action)delegate()
            {
                // The label is added in bold. The extra information follows in italics on its own
                // line, and only when it is non-empty.
                myParagraph.Inlines.Add(new Bold(new Run(label + Environment.NewLine)));

                if (string.IsNullOrEmpty(addInfos) == false)
                    myParagraph.Inlines.Add(new Italic(new Run(addInfos + Environment.NewLine)));
            }
            );

        }

        public void DeactivateProgressIndicator()
        {
            // Hides the bar, stops its animation and sets its value back to 0.
            progressBar.Dispatcher.BeginInvoke((Action)delegate()
            {
                this.progressBar.Visibility = Visibility.Hidden;
                this.progressBar.IsIndeterminate = false;
                this.progressBar.Value = 0.0;
            }
           );
        }
    }
}
