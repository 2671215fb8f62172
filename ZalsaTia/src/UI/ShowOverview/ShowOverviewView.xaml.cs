/*
 * Declares the show overview page's view class, derived from AlnebexCoreView. Its only member is
 * the constructor, so all behaviour comes from the base class and the markup.
 */
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.UI;
using System.Windows;
using System.Windows.Controls;
using ZalsaTia.UI.SharedItemViews;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using ZalsaTia.Models;
using ZalsaTia.UI.ContentCompleteHolder;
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
            // Loads the markup and connects its elements; named elements stay null until this call
            // returns.
            this.InitializeComponent();
        }
    }
}
