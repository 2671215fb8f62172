using System.Windows;
using ZalsaTia.UI.ProgramOverview;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.UI;

namespace ZalsaTia.UI.ProgramPivot
{
    public partial class ProgramPivotView : AlnebexCoreView
    {
        public ProgramPivotView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The pivot must be trimmed before the data context is set, so the page never binds to an
        /// on-demand tab it is about to lose.
        /// </summary>
        protected override void SetDataContext()
        {
            // Any data that is not an episode model, null included, hides the on-demand tab; an
            // episode is handed to the overview the tab hosts.
            if (!(Data is Microsoft.Xbox.Samples.Video.Models.EpisodeModel))
            {
                this.RemoveOnDemandPivotItem();
            }
            else
            {
                this.ProgramOverviewView.Data = this.Data;
            }
            base.SetDataContext();
        }

        /// <summary>
        /// To remove OnDemand pivot item for static shows.
        /// </summary>
        private void RemoveOnDemandPivotItem()
        {
            PivotItem removeItem = null;
            // The tab is found by name and removed after the loop, because changing the collection
            // while it is being walked would throw.
            foreach (PivotItem item in pivot.Items)
            {
                if (item.Name == "OnDemandPivotItem")
                {
                    removeItem = item;
                    break;
                }
            }
            if (removeItem != null)
            {
                pivot.Items.Remove(removeItem);
            }
        }
    }
}
