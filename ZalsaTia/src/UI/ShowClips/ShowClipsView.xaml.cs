/*
 * Code-behind for the show clips view that only loads its XAML.
 */
using Microsoft.Xbox.Samples.Video.UI;

namespace ZalsaTia.UI.ShowClips
{
    public partial class ShowClipsView : AlnebexCoreView
    {
        public ShowClipsView()
        {
            InitializeComponent();
        }
    }
}
