// Stand-in for the video framework's IRefAppNavigationItem (Microsoft.Xbox.Samples.Video.Services.Navigation): a page view model the navigation service asks what B does and which legend it shows.
namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    public interface IRefAppNavigationItem
    {
        BackAction BackActionValue { get; }

        NavigationItemType LegendType { get; }
    }
}
