/*
 * Code-behind for a view on the AlnebexCoreView base that adds nothing beyond loading its markup
 * in the constructor.
 */
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ZalsaTia.UI.Information
{
    public partial class LargeInformationView : AlnebexCoreView
    {
        public LargeInformationView()
        {
            InitializeComponent();
        }
    }
}
