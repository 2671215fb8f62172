/*
 * Declares a bottom tab bar that inherits all behaviour from BottomMasterPageBar and changes only
 * which default style the control picks up.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Controls.MasterPage;
using Microsoft.Xna.Framework;
using Microsoft.Xbox.Samples.Video.UI;
using Microsoft.Xbox.Samples.Video.Controls;

namespace ZalsaTia.Controls.MasterPage
{
    /// <summary>
    ///     Bottom tabs bar
    /// </summary>
    public class AlnebexBottomMasterPageBar : BottomMasterPageBar
    {
        public AlnebexBottomMasterPageBar()
        {
            // Keying the default style on this derived type makes the framework apply the template
            // styled for this bar instead of the base bar's.
            this.DefaultStyleKey = typeof(AlnebexBottomMasterPageBar);
        }
    }
}
