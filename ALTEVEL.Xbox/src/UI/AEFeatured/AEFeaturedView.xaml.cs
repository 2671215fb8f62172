/*
 * Code-behind for the featured page. It only builds the visual tree defined in XAML and inherits
 * all other behaviour from AECoreView.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.Controls.GridLayout;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.UI;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using ZalsaTia.Controls.Rotator;
using ZalsaTia.UI.SharedItemViews;
using SeldaRel.Models;
using ZalsaTia.UI;
using ZalsaTia.Controls.Grid;

namespace ALTEVEL.Xbox.UI.AEFeatured
{
    public partial class AEFeaturedView : AECoreView
    {
        public AEFeaturedView()
        {
            // Must run in the constructor before any code touches elements named in the XAML,
            // since those fields stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
