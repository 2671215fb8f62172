// Stand-in for the video framework's PurchasingContentType (Microsoft.Xbox.Samples.Video.Models): how an item is offered.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// How an item is offered.
    /// </summary>
    public enum PurchasingContentType
    {
        FullEpisode,

        /// <summary>Offered to members with premium video access only.</summary>
        McPlus
    }
}
