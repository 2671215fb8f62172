// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.GamerProfile: a signed-in profile's details; its gamer picture is an empty image here.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class GamerProfile : IDisposable
    {
        internal GamerProfile()
        {
        }

        /// <summary>
        /// The gamer picture: no picture data here.
        /// </summary>
        public Stream GetGamerPicture()
        {
            return new MemoryStream();
        }

        public void Dispose()
        {
        }
    }
}
