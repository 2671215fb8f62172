// Stand-in for the video framework's presence service (Microsoft.Xbox.Samples.Video.Services.Presence): records the presence string the app broadcasts; nothing is sent.
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.Presence
{
    /// <summary>
    /// Keeps the last presence broadcast; one instance for the app.
    /// </summary>
    public class PresenceService : IPresenceService, ISingleton
    {
        /// <summary>
        /// The presence last broadcast, or null before the first.
        /// </summary>
        public string CurrentPresence { get; private set; }

        public void BroadcastVideoPresence(ProgramModel program)
        {
            CurrentPresence = "Watching " + program.Title;
        }

        public void BroadcastCatalogueBrowsingPresence()
        {
            CurrentPresence = "Browsing videos";
        }
    }
}
