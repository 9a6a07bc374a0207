/*
 * Window hosting a ProgressStateNotifier. Its title is translated, with the title set in XAML used
 * as the translation key.
 */
using System.Windows;

namespace NetworkCopying.View
{
    /// <summary>
    /// Interaction logic for ProgressWindow.xaml
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            InitializeComponent();
            DentalConfig.VisualTreeConfigurator.Walk(this);
            Title = DentalConfig.ConfigBase.Translation[Title];
        }

        /// <summary>
        /// Exposes the embedded progressIndicator control so the copier can report to it.
        /// </summary>
        public ProgressStateNotifier ProgressStateNotifier
        {
            get { return progressIndicator; }
        }
    }
}
