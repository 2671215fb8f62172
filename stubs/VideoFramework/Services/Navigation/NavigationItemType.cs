// Stand-in for the video framework's NavigationItemType (Microsoft.Xbox.Samples.Video.Services.Navigation): the controller legend a page shows.
namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    /// <summary>
    /// The legend of controller buttons shown under the page.
    /// </summary>
    public enum NavigationItemType
    {
        None,
        Back,
        BackMenu,
        Confirm,
        Exit,
        Player,
        PortraitLTC,
        SearchVideoListPage,
    }
}
