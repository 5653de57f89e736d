/*
 * Groups a callback that takes two doubles and a SelectedCategory with a minimum value, a maximum
 * value and a category list in one object.
 */
using System;
using System.Collections.Generic;
using NorteZa.HomeModule.ItemSearchPage.Model;

namespace NorteZa.HomeModule.ItemSearchPage.ViewModel
{
    public class FilterNavigationParameters
    {
        public Action<double,double,SelectedCategory> Callback { get; set; }
        public double MinValue { get; set; }
        /// <summary>
        /// Defaults to 5000 and MinValue defaults to 0, so a range that is never set spans 0 to
        /// 5000.
        /// </summary>
        public double MaxValue { get; set; }=5000;

        public List<CategoriFilterObj> SearchCategoryProperty { get; set; }

        public FilterNavigationParameters(Action<double, double, SelectedCategory> callback)
        {
            Callback = callback;
        }
    }
}
