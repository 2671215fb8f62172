using ZalsaTia.Controls.List;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.UI;
using System.Windows.Navigation;

namespace ZalsaTia.UI
{
  public class PagedListView : AlnebexCoreView
  {
    /// <summary>
    /// Construtor of this view
    /// </summary>
    public PagedListView()
    {
      // Caching is disabled so a new page instance is created on each navigation.
      this.NavigationCacheMode = NavigationCacheMode.Disabled;
    }

    /// <summary>
    /// Cleanup references to ViewModel, UI components, etc..
    /// </summary>
    public override void DisposeView()
    {
      // The base cleanup runs first, then the list is looked up by name and disposed only if it is
      // found.
      base.DisposeView();

      var list = this.GetPagedList();
      if (list != null)
      {
        list.Dispose();
      }
    }

    /// <summary>
    /// The available poster card list
    /// </summary>
    /// <returns></returns>
    public virtual PagedList GetPagedList()
    {
      // Returns null when the template has no element named "PagedList" or that element is not a
      // PagedList.
      return FindName("PagedList") as PagedList;
    }
  }
}
