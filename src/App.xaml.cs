using System.Windows;

namespace NetworkCopying
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Empty; Main creates this and passes the startup window to Run.
        /// </summary>
        public App()
        {
        }
    }
}
