// Stand-in for the maker's DentalConfig library: its message box.
using System.Windows;

namespace DentalConfig
{
    public static class SolverenMessageBox
    {
        public static void Show(string text)
        {
            MessageBox.Show(text);
        }
    }
}
