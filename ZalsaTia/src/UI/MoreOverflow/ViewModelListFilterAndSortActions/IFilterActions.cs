/*
 * Filters view models by a chosen label-value item and returns the resulting list through a
 * callback rather than a return value.
 */
using ZalsaTia.Models;
using Microsoft.Xbox.Samples.Video.UI;
using System;
using System.Collections.Generic;

namespace ZalsaTia.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
    public interface IFilterActions
    {
        /// <summary>
        /// Defines filtering actions
        /// </summary>
        void FilterAction(LabelValueItem filter, IList<CoreViewModel> viewModels, 
            Action<IList<CoreViewModel>> callback);
    }
}
