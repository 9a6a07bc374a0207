// Stand-in for the maker's DentalGUIHelper library: lets the user pick filter groups and gives
// the files under a folder that they match.
using DentalConfig;
using DentalConfig.FileFilters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DentalGUIHelper
{
    public class FilterGroupSelectionControl : UserControl
    {
        private readonly List<(FilterGroup Group, CheckBox Box)> entries = new List<(FilterGroup, CheckBox)>();

        /// <summary>
        /// One CheckBox per group, captioned with the translation of its Name. Groups named in
        /// preselectedGroupNames start checked.
        /// </summary>
        public FilterGroupSelectionControl(List<FilterGroup> filterGroups, IEnumerable<string> preselectedGroupNames)
        {
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            foreach (FilterGroup group in filterGroups ?? new List<FilterGroup>())
            {
                CheckBox box = new CheckBox
                {
                    Content = ConfigBase.Translation[group.Name],
                    IsChecked = preselectedGroupNames != null && preselectedGroupNames.Contains(group.Name),
                    Margin = new Thickness(0, 0, 0, 4)
                };
                entries.Add((group, box));
                panel.Children.Add(box);
            }
            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        /// <summary>
        /// Full paths of the files under baseDir, subfolders included, whose names match a Filter of
        /// a checked group, each path once.
        /// </summary>
        private List<string> GetSelectedFiles(string baseDir)
        {
            return entries.Where(entry => entry.Box.IsChecked == true)
                .SelectMany(entry => entry.Group.Filters)
                .SelectMany(filter => Directory.EnumerateFiles(baseDir, filter, SearchOption.AllDirectories))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Shows the groups in a resizable modal window with OK and Cancel. OK gives the selected
        /// files; Cancel or closing the window gives null.
        /// </summary>
        public static List<string> ShowAsResizableDialog(string titleKey, List<FilterGroup> filterGroups, string baseDir,
            IEnumerable<string> preselectedGroupNames, Window owner)
        {
            FilterGroupSelectionControl control = new FilterGroupSelectionControl(filterGroups, preselectedGroupNames);
            Button ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            DockPanel layout = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            layout.Children.Add(buttons);
            layout.Children.Add(control);

            Window dialog = new Window
            {
                Title = ConfigBase.Translation[titleKey],
                Content = layout,
                Width = 400,
                Height = 300,
                ResizeMode = ResizeMode.CanResizeWithGrip,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };
            if (owner != null)
                dialog.Owner = owner;
            ok.Click += (sender, e) => dialog.DialogResult = true;

            return dialog.ShowDialog() == true ? control.GetSelectedFiles(baseDir) : null;
        }
    }
}
