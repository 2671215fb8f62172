// Stand-in for the Xbox 360 console's Microsoft.Xbox.RuntimeHelpers: file-based resources on the GAME:\ drive, mapped to the folder in XBOX_GAME_DRIVE.
using System;
using System.Globalization;
using System.IO;
using System.Resources;

namespace Microsoft.Xbox
{
    /// <summary>
    /// Resource helpers of the console runtime.
    /// </summary>
    public static class RuntimeHelpers
    {
        /// <summary>
        /// Names the environment variable holding the folder that stands for the GAME:\ drive.
        /// </summary>
        private const string GameDriveVariable = "XBOX_GAME_DRIVE";

        private const string GameDrive = "GAME:";

        /// <summary>
        /// Reads "{baseName}.{culture}.resources" files from the folder, as .NET's file-based
        /// ResourceManager does. A GAME:\ path is taken from the game drive's folder.
        /// </summary>
        public static ResourceManager CreateFileBasedResourceManager(string baseName, string resourceDir, Type usingResourceSet)
        {
            return ResourceManager.CreateFileBasedResourceManager(baseName, MapPath(resourceDir), usingResourceSet);
        }

        /// <summary>
        /// Returns the culture of that name, or null when there is no such culture.
        /// </summary>
        public static CultureInfo CreateCustomCultureInfoForResources(string cultureName)
        {
            if (string.IsNullOrEmpty(cultureName))
            {
                return null;
            }

            try
            {
                return new CultureInfo(cultureName);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// The folder that stands for the GAME:\ drive: XBOX_GAME_DRIVE, or the app's own folder.
        /// </summary>
        internal static string GameDriveFolder
        {
            get
            {
                string value = Environment.GetEnvironmentVariable(GameDriveVariable);
                return string.IsNullOrEmpty(value) ? AppContext.BaseDirectory : value;
            }
        }

        /// <summary>
        /// Maps "GAME:\sub\dir" to the sub\dir folder under the game drive's folder; other paths
        /// are returned as they are.
        /// </summary>
        internal static string MapPath(string path)
        {
            if (path == null || !path.StartsWith(GameDrive, StringComparison.OrdinalIgnoreCase))
            {
                return path;
            }

            string relative = path.Substring(GameDrive.Length).Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
            return Path.Combine(GameDriveFolder, relative);
        }
    }
}
