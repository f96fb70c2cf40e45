// Stand-in for the maker's NetPowerHelpers library (not served by any registry): visual tree search.
using System.Windows;
using System.Windows.Media;

namespace NetPowerHelpers.Tools
{
    public static class UIChildFinder
    {
        /// <summary>
        /// The first descendant of the given type, depth first; null when there is none.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
