/*
 * Adds nothing to VideoItemViewModel, so an episode item behaves exactly as a video item does.
 */
using ZalsaTia.Models.Video;
using System.Windows;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Authentication;

namespace ZalsaTia.UI.SharedItemViews.Video
{
    public class EpisodeItemViewModel : VideoItemViewModel
    {
    }
}
