/*
 * Converts between MainWindowStatus and the checked state of radio buttons whose
 * ConverterParameter names a status. Convert reports whether the current status name starts with
 * the parameter, and ConvertBack turns the parameter back into the status to set.
 */
using System;
using System.Windows.Data;

namespace CSS_WPF
{
    /// <summary>
    /// 主窗口状态转换器。将主窗口状态的枚举值转换为当前状态，以便正确切换单选按钮的选中状态
    /// </summary>
    internal class MainWindowStatus2CheckStatus : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            MainWindowStatus status = (MainWindowStatus)value;
            string pm = parameter as string;
            if (pm == null)
            {
                return false;
            }
            // A prefix test: ShowFaq with parameter "ShowFaq" gives true, and with "ShowImport"
            // gives false.
            return status.ToString().IndexOf(pm) == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string pm = parameter as string;
            if (pm == null)
            {
                return false;
            }
            // The bound value is not read, so the result depends only on the parameter, and an
            // unrecognised name maps to ShowFaq.
            MainWindowStatus result = MainWindowStatus.ShowNone;
            switch (pm)
            {
                default:
                    result = MainWindowStatus.ShowFaq;
                    break;
                case "ShowNone":
                    break;
                case "ShowFaq":
                    result = MainWindowStatus.ShowFaq;
                    break;
                case "ShowImport":
                    result = MainWindowStatus.ShowImport;
                    break;
                case "ShowSetup":
                    result = MainWindowStatus.ShowSetup;
                    break;
                case "ShowAutoService":
                    result = MainWindowStatus.ShowAutoService;
                    break;
            }
            return result;
        }
    }
}
