// Stand-in for the maker's DentalGUIHelper library: the label that shows a state text.
using System.Windows.Controls;

namespace DentalGUIHelper
{
    public class InfoBox : Label
    {
    }
}
