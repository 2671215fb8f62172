/*
 * Keeps a control at a 16:9 shape by setting its height from its actual width. For example, a
 * width of 320 gives 180, unless the current height is already within 2 units of that.
 */
using System;
using System.Windows.Controls;

namespace ZalsaTia.Helpers
{
    public static class AlnebexControlHelper
    {
        public static void ForceControlRatio(Control control)
        {
            double width = control.ActualWidth;
            double currentHeight = control.ActualHeight;
            double newHeight = width * 9 / 16;

            const double backTolerance = 2;

            if (Math.Abs(currentHeight - newHeight) > backTolerance)
            {
                control.Height = newHeight;
            }
        }
    }
}
