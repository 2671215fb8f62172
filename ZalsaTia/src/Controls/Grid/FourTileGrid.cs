namespace ZalsaTia.Controls.Grid
    {
    /// <summary>
    /// Grid containing up to four tiles.
    /// </summary>
    public class FourTileGrid : AlnebexBaseGrid
        {
        //we're forcing FourTileGrid to have at maximum 4 tiles, you can change it buy extending BaseTileGrid differently and following this class as example
        public FourTileGrid()
            :base(4)
            {}
        }
    }
