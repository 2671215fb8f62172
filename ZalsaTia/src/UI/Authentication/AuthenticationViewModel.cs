/*
 * View model for a waiting page. Setting its data turns IsAuthenticating on and subscribes to
 * navigation messages, and the first such message turns the flag off and drops the subscription.
 * It also builds an avatar image address from the application owner's gamertag, and it offers no
 * back action or navigation legend.
 */
using System;
using System.Globalization;
using System.Windows;
using SeldaRel;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
using Microsoft.Xbox.Samples.Video.UI;
using ZalsaTia.Services.Messages;
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.UI.Authentication
{
    public class AuthenticationViewModel : CoreViewModel
    {
        private bool isAuthenticating;

        [Inject]
        public IAuthenticationService AuthenticationService { get; set; }
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        public override BackAction BackActionValue
        {
            get { return BackAction.None; }
        }

        public override void OnDataSet()
        {
            IsAuthenticating = true;

            // The true argument also delivers messages of types derived from NavigatingMessage.
            MessengerInstance.Register<NavigatingMessage>(this, true, OnNavigating);

            base.OnDataSet();
        }

        private void OnNavigating(NavigatingMessage obj)
        {
            IsAuthenticating = false;

            // Unregistering here means only the first navigation after OnDataSet clears the flag;
            // a later OnDataSet registers again.
            MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);
        }

        public bool IsAuthenticating
        {
            get { return isAuthenticating; }
            set
            {
                isAuthenticating = value;
                // Notifies on every set, even when the value is unchanged.
                RaisePropertyChanged("IsAuthenticating");
            }
        }
    
        public Uri FullAvatarUri
        {
            get 
            {
                string url = string.Format(CultureInfo.InvariantCulture, Settings.FullAvatarUrlTemplate,
                    this.SignedInGamersProvider.ApplicationOwnerUser.Gamertag);
                // The Uri constructor throws UriFormatException if the formatted template is not
                // an absolute URI.
                Uri result = new Uri(url);
                return result;
            }
        }

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.None; }
        }
    }
}
