using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.InversionOfControl;
using Microsoft.Xbox.Samples.Video.ShellControls;
using Microsoft.Xbox.Samples.Video.UI;
using System.Windows;
using System.Windows.Controls;
using PlayerViewContentHolder = Microsoft.Xbox.Samples.Video.Player.PlayerViewContentHolder;
using ZalsaTia.UI.SharedItemViews;
using Microsoft.Xbox.Samples.Video.UI.Sort_Filter;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Adobe.Primetime.Xbox;
using ZalsaTia.Models;
using ZalsaTia.Models.Alert;
using Microsoft.Xbox.Samples.Video.Services.AlertsService;
using Microsoft.Xbox.Samples.Video.Services.NowPlayingService;
using Microsoft.Xbox.Samples.Video.Common.PageAndViewModelFactory;
using ZalsaTia.UI.ContentCompleteHolder;
using ZalsaTia.UI.Player;
using ZalsaTia.Services.Messages;

namespace ZalsaTia.UI.ShowOverview
{
    public partial class ShowOverviewView : AlnebexCoreView
    {
        /// <summary>
        /// Show overview page; the layout is defined in XAML.
        /// </summary>
        public ShowOverviewView()
        {
            this.InitializeComponent();
        }
    }
}
