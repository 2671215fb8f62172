namespace ZalsaTia.Controls.Grid
    {
    /// <summary>
    /// Grid containing up to six tiles.
    /// </summary>
    public class SixTileGrid : AlnebexBaseGrid
        {
        /// <summary>
        /// Six visible tiles, or five plus the more tile when there are more than six items.
        /// </summary>
        public SixTileGrid() :base(6)
            {}
        }
    }
