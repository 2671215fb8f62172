namespace ZalsaTia.Controls.Grid
    {
    /// <summary>
    /// Grid containing up to eithg tiles.
    /// </summary>
    public class EightTileGrid : AlnebexBaseGrid
        {
        /// <summary>
        /// Eight visible tiles, or seven plus the more tile when there are more than eight items.
        /// </summary>
        public EightTileGrid() :base(8)
            {}
        }
    }
