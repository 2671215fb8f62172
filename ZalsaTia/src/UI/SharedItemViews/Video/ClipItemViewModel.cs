/*
 * Clip item view model that adds nothing of its own, taking all behavior from VideoItemViewModel.
 */
using ZalsaTia.Models.Video;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.UI;

namespace ZalsaTia.UI.SharedItemViews.Video
{
    public class ClipItemViewModel : VideoItemViewModel
    {

    }
}
