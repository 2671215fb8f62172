namespace ZalsaTia.Models
{
    using ZalsaTia.Services;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Catalog;
    using System;
    using System.Collections.Generic;
    using Microsoft.Xbox.Samples.Video.Services.ParentalControl;

    /// <param name="onSuccessCallback">the onSuccessCallback.</param>
    public delegate void FilterAndSortOptionProvider(Action<List<LabelValueItem>> onSuccessCallback);
}
