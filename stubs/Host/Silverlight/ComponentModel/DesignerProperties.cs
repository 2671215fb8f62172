// Stand-in for Silverlight's System.ComponentModel.DesignerProperties: tells code whether it runs inside a design tool (never, here).
namespace System.ComponentModel
{
    /// <summary>
    /// The code always runs as the app, never in a designer.
    /// </summary>
    public static class DesignerProperties
    {
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
