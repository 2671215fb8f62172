/*
 * Filters a list of view models, sorts the filtered result, and hands the final list to a
 * callback, with both steps running through callback-based filter and sort actions.
 */
namespace ZalsaTia.UI.MoreOverflow {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Microsoft.Xbox.Controls;
    using Microsoft.Xbox.Samples.Video.UI;
    
    public static class ViewModelListFilterAndSortHelper {
        

        public static void FilterAndSortContent(ZalsaTia.Models.LabelValueItem filter, ZalsaTia.Models.LabelValueItem sort, List<CoreViewModel> viewModels, Action<List<CoreViewModel>> callback)
        {
            // Sorting starts inside the filter's callback, so the caller's callback runs only
            // after both actions report back; ToList turns each stage's IList into a new List.
            new ViewModelListFilterAndSortActions.MediaContentFilterActions().FilterAction(filter, viewModels, new Action<System.Collections.Generic.IList<Microsoft.Xbox.Samples.Video.UI.CoreViewModel>>((filteredModels) =>
            {
                SortContent(sort, filteredModels.ToList(), callback);
            }));
        }

        public static void SortContent(ZalsaTia.Models.LabelValueItem sort, List<CoreViewModel> viewModels, Action<List<CoreViewModel>> callback)
        {
            new ViewModelListFilterAndSortActions.MediaContentSortActions().SortAction(sort, viewModels, new Action<System.Collections.Generic.IList<Microsoft.Xbox.Samples.Video.UI.CoreViewModel>>((sortedModels) => {
                callback(sortedModels.ToList());
            }));
        }
    }
}
