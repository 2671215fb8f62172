/*
 * Show grid item view that adds nothing to its base class; its constructor is empty.
 */
namespace ZalsaTia.UI.SharedItemViews.Show
{
    using System.Windows;
    using System.Windows.Controls;

    using ZalsaTia.Services;
    using Microsoft.Xbox.Controls;

    public class LargeShowGridLayoutItemView : ShowGridLayoutItemView
    {
        public LargeShowGridLayoutItemView()
        {
            
        }
    }
}
