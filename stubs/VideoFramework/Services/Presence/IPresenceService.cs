// Stand-in for the video framework's IPresenceService (Microsoft.Xbox.Samples.Video.Services.Presence): what the app tells Xbox Live the user is doing.
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    /// <summary>
    /// The user's presence on Xbox Live.
    /// </summary>
    public interface IPresenceService
    {
        void BroadcastVideoPresence(ProgramModel program);

        void BroadcastCatalogueBrowsingPresence();
    }
}
