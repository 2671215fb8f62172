namespace ZalsaTia.Models
{
    using System;
    using System.Collections.Generic;

    /// <param name="onSuccessCallback">the onSuccessCallback.</param>
    public delegate void FilterAndSortOptionProvider(Action<List<LabelValueItem>> onSuccessCallback);
}
