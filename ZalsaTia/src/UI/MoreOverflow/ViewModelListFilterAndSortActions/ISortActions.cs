/*
 * Sort counterpart of IFilterActions: it takes a label-value sort choice and view models and
 * returns a list through a callback.
 */
using ZalsaTia.Models;
using Microsoft.Xbox.Samples.Video.UI;
using System;
using System.Collections.Generic;

namespace ZalsaTia.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
    public interface ISortActions
    {
        void SortAction(LabelValueItem sort, IList<CoreViewModel> viewModels, 
            Action<IList<CoreViewModel>> callback);
    }
}
