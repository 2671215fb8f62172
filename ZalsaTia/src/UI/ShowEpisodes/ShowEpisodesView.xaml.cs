/*
 * Code-behind for the show episodes view, which only loads its XAML markup.
 */
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.UI;

namespace ZalsaTia.UI.ShowEpisodes
{
    public partial class ShowEpisodesView : AlnebexCoreView
    {
        public ShowEpisodesView()
        {
            InitializeComponent();
        }
    }
}
