/*
 * Exposes search filter options as a list of label-value items.
 */
using ZalsaTia.Models;
using System.Collections.Generic;

namespace ZalsaTia.UI
{
    public interface IApplicationOptions
    {
        List<LabelValueItem> SearchFilterOptions { get; }
    }
}
