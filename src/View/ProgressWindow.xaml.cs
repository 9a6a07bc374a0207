/*
 * Hosts a ProgressStateNotifier and exposes it; the constructor walks the visual tree with
 * VisualTreeConfigurator and replaces the title with ConfigBase.Translation's entry keyed by the
 * current title.
 */
using DentalConfig;
using System.Windows;

namespace NetworkCopying.View
{
    /// <summary>
    /// Interaction logic for ProgressWindow.xaml
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressStateNotifier ProgressStateNotifier
        {
            get { return progressIndicator; }
        }

        public ProgressWindow()
        {
            InitializeComponent();
            VisualTreeConfigurator.Walk(this);
            Title = ConfigBase.Translation[Title];
        }
    }
}
