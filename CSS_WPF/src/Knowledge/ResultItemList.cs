/*
 * Observable collection of untyped items for binding result lists.
 */
using System;
using System.Collections.ObjectModel;

namespace Knowledge
{
    class ResultItemList : ObservableCollection<Object>
    {
        public ResultItemList()
            : base()
        {
        }
    }
}
