using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;

namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    /// <summary>
    /// What a profile request carries to its callback: the bar's slot and the gamer.
    /// </summary>
    internal class GamerAsyncState
    {
        internal GamerAsyncState(int index, ISignedInGamer gamer)
        {
            this.Index = index;
            this.Gamer = gamer;
        }

        internal int Index { get; private set; }

        internal ISignedInGamer Gamer { get; private set; }
    }
}
