// Stand-in for XNA's Microsoft.Xna.Framework.Storage.StorageDevice: a player's save storage, kept in a folder per player under XBOX_STORAGE_DIR (default: a folder in the temp folder).
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The storage of one player. A container is the folder
    /// {XBOX_STORAGE_DIR}/{player}/{container name}.
    /// </summary>
    public class StorageDevice
    {
        private readonly PlayerIndex player;

        public StorageDevice(PlayerIndex player)
        {
            this.player = player;
        }

        /// <summary>
        /// Opens the container on a thread-pool thread; callback gets the result to pass to
        /// EndOpenContainer, whose AsyncState is state.
        /// </summary>
        public IAsyncResult BeginOpenContainer(string displayName, string containerName, AsyncCallback callback, object state)
        {
            string root = Environment.GetEnvironmentVariable("XBOX_STORAGE_DIR");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "XboxStorage");
            }

            string folder = Path.Combine(root, this.player.ToString(), containerName);
            Task<StorageContainer> open = Task.Factory.StartNew(s => new StorageContainer(folder), state);
            if (callback != null)
            {
                open.ContinueWith(t => callback(t));
            }

            return open;
        }

        /// <summary>
        /// The container opened; rethrows what failed while opening it.
        /// </summary>
        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).GetAwaiter().GetResult();
        }
    }
}
