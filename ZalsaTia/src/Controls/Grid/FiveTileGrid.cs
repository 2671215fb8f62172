namespace ZalsaTia.Controls.Grid
    {
    /// <summary>
    /// Grid containing up to five tiles.
    /// </summary>
    public class FiveTileGrid : AlnebexBaseGrid
        {
        /// <summary>
        /// Five visible tiles, or four plus the more tile when there are more than five items.
        /// </summary>
        public FiveTileGrid() :base(5)
            {}
        }
    }
