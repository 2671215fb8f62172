namespace ALTEVEL.Xbox.Models
{
    /// <summary>
    /// Network for VOD ViewData, extension of NetworkViewData class.
    /// </summary>
    public class AENetworkViewData
    {
        /// <summary>
        /// network type of the current network.
        /// </summary>
        public NetworkType Network;

        /// <summary>
        /// Initializes a new instance of the AENetworkViewData class with parameter to obtain the network type
        /// </summary>
        /// <param name="network">the vod network type.</param>
        public AENetworkViewData(NetworkType network)
        {
            // Only the network type is kept; the class has no other state.
            this.Network = network;
        }
    }
}
