/*
 * Picks the data template for each auto-service conversation entry. Templates are looked up once,
 * from the resources visible to the first container, and cached in the fields. Every call then
 * maps the item's Result and Flag to one of them. A pending result wins over any flag, and
 * anything unmatched, including items that are not AutoServiceItem, falls back to the normal
 * template.
 */
using System.Windows;
using System.Windows.Controls;

namespace CSS_WPF
{
    /// <summary>
    /// 按AutoServiceItem的Flag取不同的数据模板。
    /// </summary>
    internal class AutoServiceItemTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _temaplete4Normal, _temaplete4InitialRequest, _temaplete4OptionList, _temaplete4Reply, _temaplete4ExactMatch, _temaplete4PendingQuestion;
        /// <summary>
        /// Set after the first lookup; the cache belongs to this selector instance, so later
        /// containers reuse the templates found from the first one.
        /// </summary>
        private bool _isInitialized;

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement fe;
            if (!_isInitialized)
            {
                // FindResource searches upward from this element and throws if a key is missing,
                // so every key must be defined where the list lives.
                fe = container as FrameworkElement;
                _temaplete4InitialRequest = fe.FindResource("DataTemplate4InitialRequest") as DataTemplate;
                _temaplete4OptionList = fe.FindResource("DataTemplate4OptionList") as DataTemplate;
                // The pending-question template is stored under the NotFound resource key.
                _temaplete4PendingQuestion = fe.FindResource("DataTemplate4NotFound") as DataTemplate;
                _temaplete4Normal = fe.FindResource("DataTemplate4Normal") as DataTemplate;
                _temaplete4ExactMatch = fe.FindResource("DataTemplate4ExactMatch") as DataTemplate;
                _isInitialized = true;
            }
            Knowledge.AutoServiceItem asi = item as Knowledge.AutoServiceItem;
            DataTemplate temp = _temaplete4Normal;
            if (asi != null)
            {
                if (asi.Result == KnowlegeLib.AutoServiceRecordResult.AutoServiceRecordResultPending)
                {
                    temp = _temaplete4PendingQuestion;
                }
                else
                {
                    switch (asi.Flag)
                    {
                        default:
                            break;
                        case KnowlegeLib.AutoServiceRecordFlag.AutoServiceRecordFlagInitialQustion:
                            temp = _temaplete4InitialRequest;
                            break;
                        case KnowlegeLib.AutoServiceRecordFlag.AutoServiceRecordFlagOptions:
                            temp = _temaplete4OptionList;
                            break;
                        case KnowlegeLib.AutoServiceRecordFlag.AutoServiceRecordFlagExactMatch:
                        // Exact-match and not-found records share one template.
                        case KnowlegeLib.AutoServiceRecordFlag.AutuServiceRecordFlagNotFound:
                            temp = _temaplete4ExactMatch;
                            break;
                    }
                }
            }
            return temp;
        }
    }
}
