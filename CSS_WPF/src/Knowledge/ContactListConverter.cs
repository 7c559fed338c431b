/*
 * Value converter that turns a list of contact names into a short label, showing at most three
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;
using System.Collections;

namespace Knowledge
{
    class ContactListConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IList contactList = value as IList;
            // Null or empty gives an empty string; a single contact gives "与" plus the name.
            if (contactList == null || contactList.Count == 0)
                return "";
            else if (contactList.Count == 1)
                return "与" + contactList[0];
            else
            {
                StringBuilder builder = new StringBuilder();
                // Two or more names are joined by commas without the prefix and capped at three:
                // [A, B, C, D] gives "A,B,C等", while [A, B] gives "A,B".
                int count = contactList.Count < 3 ? contactList.Count : 3;
                for (int i = 0; i < count; i++)
                {
                    if (i != 0)
                        builder.Append(",");
                    builder.Append(contactList[i]);
                }
                if (count < contactList.Count)
                    builder.Append("等");
                return builder.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always throws, so the converter works only in one-way bindings.
            throw new NotImplementedException();
        }

        #endregion
    }
}
