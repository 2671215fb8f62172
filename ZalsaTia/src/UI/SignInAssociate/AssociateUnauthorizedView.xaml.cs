/*
 * Code-behind that only builds the view's markup content through InitializeComponent and adds no
 * behavior beyond its AlnebexCoreView base.
 */
using Microsoft.Xbox.Controls;
using ZalsaTia.Helpers;
using ZalsaTia.Services.Models;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Services;
using System.Windows;
using System.Windows.Controls;

namespace ZalsaTia.UI.SignInAssociate
{
    public partial class AssociateUnauthorizedView : AlnebexCoreView
    {
        public AssociateUnauthorizedView()
        {
            InitializeComponent();
        }
    }
}
