using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using KnowlegeLib;

namespace Common
{
    static class Utility
    {
        public static ObservableCollection<FAQEntry> KnowlegeCollectionToList(IFAQEntryCollection collection)
        {
            var list = new ObservableCollection<FAQEntry>();
            for (int i = 0; i < collection.ItemCount; i++)
            {
                list.Add(collection[i]);
            }
            return list;
        }

        /// <summary>
        /// The [Description] text of an enum member, or its name when it has none.
        /// </summary>
        public static string EnumDescription(Enum value)
        {
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// The nearest ancestor of type T in the visual tree, or null. T is constrained to a class
        /// and not to DependencyObject, so that Utility loads where WPF does not.
        /// </summary>
        public static T TryFindParent<T>(DependencyObject child) where T : class
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
