// Stand-in for the maker's DentalConfig library: translates the captions of a window's controls.
using System.Windows;
using System.Windows.Controls;

namespace DentalConfig
{
    public static class VisualTreeConfigurator
    {
        /// <summary>
        /// Replaces each string Content and string Header in the logical tree below element by its
        /// translation. A window's Title is left alone.
        /// </summary>
        public static void Walk(DependencyObject element)
        {
            if (element is ContentControl contentControl && contentControl.Content is string content)
                contentControl.Content = ConfigBase.Translation[content];
            if (element is HeaderedContentControl headered && headered.Header is string header)
                headered.Header = ConfigBase.Translation[header];
            if (element is HeaderedItemsControl headeredItems && headeredItems.Header is string itemsHeader)
                headeredItems.Header = ConfigBase.Translation[itemsHeader];

            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                if (child is DependencyObject childElement)
                    Walk(childElement);
            }
        }
    }
}
