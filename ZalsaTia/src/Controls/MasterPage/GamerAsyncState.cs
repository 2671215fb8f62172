using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;

namespace ZalsaTia.Controls.MasterPage
{
    /// <summary>
    /// State sent to the BackgroundWorker so that we can pass values through the async call.
    /// </summary>
    internal class GamerAsyncState
    {
        /// <summary>
        /// The private constructor forces callers to supply both the index and the gamer.
        /// </summary>
        private GamerAsyncState() { }

        internal GamerAsyncState(int index, ISignedInGamer gamer)
        {
            this.Index = index;
            this.Gamer = gamer;
        }

        /// <summary>
        /// The setters are private, so the state cannot be changed while it passes through the
        /// async call.
        /// </summary>
        internal int Index { get; private set; }
        internal ISignedInGamer Gamer { get; private set; }
    }
}
