// Stand-in for XNA's Microsoft.Xna.Framework.Storage.StorageContainer: an open save container, here a folder of the host's file system.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// The files of one container, by name.
    /// </summary>
    public class StorageContainer : IDisposable
    {
        private readonly string folder;

        internal StorageContainer(string folder)
        {
            Directory.CreateDirectory(folder);
            this.folder = folder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(this.folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(this.folder, file), fileMode);
        }

        /// <summary>
        /// Closes the container; its files stay.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
