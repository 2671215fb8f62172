/*
 * Code-behind for the authentication page. It builds its XAML tree and then takes its view model
 * from the IoC container instead of creating one itself.
 */
using ZalsaTia.Helpers;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ZalsaTia.UI.Authentication
{
    public partial class AuthenticationView : CoreView
    {
        public AuthenticationView()
        {
            InitializeComponent();

            // Set the view model
            this.ViewModel = IoC.Get<AuthenticationViewModel>();
        }

		#region Event Handlers

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {

        }
		#endregion Event Handlers
    }
}
