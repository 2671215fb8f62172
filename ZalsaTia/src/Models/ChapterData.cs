using System;

namespace ZalsaTia.Models
{
    /// <summary>
    /// The Chapter time for SMIL data
    /// </summary>
    public class ChapterData
    {
        /// <summary>
        /// The start of the chapter
        /// </summary>
        public TimeSpan Start;

        /// <summary>
        /// The end of the chapter.
        /// </summary>
        public TimeSpan End;
    }
}
