namespace ALTEVEL.Xbox.UI.VodSettings
{
    using System.Windows.Input;
    using SeldaRel.Services;
    using ZalsaTia.Models;
    using ZalsaTia.Services.Interfaces;
    using GalaSoft.MvvmLight.Command;
    using static Microsoft.Xbox.Input.Kinect;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services;
    using Microsoft.Xbox.Samples.Video.Services.Authentication;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Microsoft.Xbox.Samples.Video.UI;

    /// <summary>
    /// Represents a VOD Settings view model
    /// </summary>
    public class VodSettingsViewModel : AECoreViewModel
    {
        /// <summary>
        /// The name of the visual state when the tuner is disabled
        /// </summary>
        private const string TunerButtonDisabledStateName = "TunerButtonDisabled";

        /// <summary>
        /// The name of the visual state when the tuner is enabled
        /// </summary>
        private const string TunerButtonEnabledStateName = "TunerButtonEnabled";

        /// <summary>
        /// If true shows Sign out button 
        /// </summary>
        private bool isSignedIn;

        /// <summary>
        /// Back storage for contact support email address
        /// </summary>
        private string supportEmail;

        /// <summary>
        /// Gets or sets the kinect service
        /// </summary>
        [Inject]
        public IKinectService KinectService { get; set; }

        /// <summary>
        /// Gets or sets the signed in gamers provider
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// Gets or sets the Search History Data Repository
        /// </summary>
        [Inject]
        public IAlnebexSearchHistoryDataRepository SearchHistoryDataRepository { get; set; }

        /// <summary>
        /// Gets or sets the Bookmark Data Repository
        /// </summary>
        [Inject]
        public IAlnebexBookmarkDataRepository BookmarkDataRepository { get; set; }

        /// <summary>
        /// Gets or sets the Playback Progress Repository
        /// </summary>
        [Inject]
        public IAlnebexPlaybackProgressRepository PlaybackProgressRepository { get; set; }

        /// <summary>
        /// Gets or sets the signed in gamer provider
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamerProvider { get; set; }

        /// <summary>
        /// Gets or sets the authenticatedUser Repository
        /// </summary>
        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// Gets or sets the Authentication Provider
        /// </summary>
        [Inject]
        public IAuthenticationProvider AuthenticationProvider { get; set; }

        /// <summary>
        /// Gets or sets the Server Settings
        /// </summary>
        [Inject]
        public IServerSettings ServerSettings { get; set; }

        /// <summary>
        /// Called when the view model is set to a view.
        /// </summary>
        public override void OnDataSet()
        {
            // Unregistering first keeps the handler registered only once when OnDataSet runs again
            // for the same view model; without it, each return to the page would add another
            // OnNavigating call.
            this.MessengerInstance.Unregister<NavigatingMessage>(this, this.OnNavigating);
            this.MessengerInstance.Register<NavigatingMessage>(this, this.OnNavigating);

            // The same unregister-then-register pairing keeps KinectStatusChanged from being
            // registered more than once across repeated OnDataSet calls.
            this.MessengerInstance.Unregister<KinectDeviceStatusChangedMessage>(this, this.KinectStatusChanged);
            this.MessengerInstance.Register<KinectDeviceStatusChangedMessage>(this, this.KinectStatusChanged);
            // The tuner button state is set now, not only on the next status message, so the page
            // opens with the button matching the current Kinect readiness.
            this.UpdateKinectTunerButtonState();

            // Both the owner user and the repository entry are used without null checks, so this
            // assumes an application owner is signed in and the repository returns a user object
            // for that gamertag.
            var signedinGamer = this.SignedInGamerProvider.ApplicationOwnerUser;
            var authenticationUser = this.AuthenticatedUserRepository.GetAuthenticatedUserByGamerTag(signedinGamer.Gamertag);
            // A user counts as signed in either with a non-empty app token or when marked
            // NotAuthorized, so a user whose provider sign-in was refused still sees the sign-out
            // option.
            this.IsSignedIn = !string.IsNullOrEmpty(authenticationUser.AppToken) || authenticationUser.NotAuthorized;

            // The email comes from server settings each time the view model is set, so a changed
            // setting is picked up on the next visit.
            this.SupportEmail = this.ServerSettings.ContactEmailAddress;

            // invoke the base version of this function 
            base.OnDataSet();
        }

        /// <summary>
        /// Gets the command that opens Kinect Tuner
        /// </summary>
        public ICommand StartNuiTuner
        {
            get
            {
                return new RelayCommand(
                () =>
                {
                    // The tracking id of the engaged user goes to the guide so the
                    // controller-required prompt is tied to that user.
                    int engageId = EngagedUserInformation.TrackingId;
                    // The completion handler is attached on every execution and removed again
                    // inside the handler, so it stays attached only while a prompt is open.
                    NuiGuide.ShowControllerRequiredCompleted += this.NuiGuideShowControllerRequiredCompleted;
                    NuiGuide.ShowControllerRequiredAsync(engageId, null);
                },
                    this.CanExecuteStartNuiTuner
                );
            }
        }

        /// <summary>
        /// Listener for Kinect Device Change Message.
        /// </summary>
        /// <param name="kinectDeviceStatusChangedMessage">Status Changed message</param>
        private void KinectStatusChanged(KinectDeviceStatusChangedMessage kinectDeviceStatusChangedMessage)
        {
            // Each Kinect status change recomputes the visual state, which enables or disables the
            // tuner button as the sensor connects or disconnects.
            this.UpdateKinectTunerButtonState();
        }

        /// <summary>
        /// Called when naviagating.
        /// </summary>
        /// <param name="message">The navigating message.</param>
        private void OnNavigating(NavigatingMessage message)
        {
            // Both subscriptions end when the page navigates away; OnDataSet registers them again
            // when the page is shown once more.
            this.MessengerInstance.Unregister<NavigatingMessage>(this);
            this.MessengerInstance.Unregister<KinectDeviceStatusChangedMessage>(this);
        }

        /// <summary>
        /// Called when Nui Controller Required.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">NuiControllerRequiredCompletedEventArgs.</param>
        private void NuiGuideShowControllerRequiredCompleted(object sender, NuiControllerRequiredCompletedEventArgs e)
        {
            // The completion event can arrive off the UI thread, so the follow-up work is
            // marshalled through BeginInvoke.
            this.BeginInvoke(() =>
            {
                if (!e.Cancelled)
                {
                    // When the prompt was not cancelled, troubleshooting opens, but only after the
                    // guide has closed, since it cannot open while the guide is still visible.
                    NuiGuideHelper.BeginInvokeWhenGuideNotVisible(NuiGuideHelper.ShowTroubleshooting);
                }
            });
            // Detaching here means a later tuner launch adds a fresh handler instead of stacking
            // handlers that would each run once per completion.
            NuiGuide.ShowControllerRequiredCompleted -= this.NuiGuideShowControllerRequiredCompleted;
        }

        /// <summary>
        ///  Gets or sets a value indicating whether Signed In?
        /// </summary>
        public bool IsSignedIn
        {
            get
            {
                return isSignedIn;
            }

            set
            {
                // Setting the flag raises a change for SignInLabel only, because the label is what
                // the view binds to; no change is raised for IsSignedIn itself.
                isSignedIn = value;
                this.RaisePropertyChanged("SignInLabel");
            }
        }

        /// <summary>
        /// Gets SignInLabel for menu button which bases on IsSignedIn flag
        /// </summary>
        public string SignInLabel
        {
            get
            {
                // The localization key switches on the flag, so the same menu button reads sign
                // out when signed in and sign in otherwise.
                return Localization.GetByLocalizationKey(this.IsSignedIn ? "SignOutLabel" : "SignInLabel");
            }
        }

        /// <summary>
        /// Gets or sets support email address
        /// </summary>
        public string SupportEmail
        {
            get
            {
                return supportEmail;
            }

            set
            {
                supportEmail = value;
                this.RaisePropertyChanged("SupportEmail");
            }
        }

        /// <summary>
        /// Shows sign in view or ask to sign out if gamer is already signed in 
        /// </summary>
        public ICommand SignInCommand
        {
            get
            {
                return new RelayCommand(
                () =>
                {
                    // When signed in, the user is asked to confirm before sign-out; when not
                    // signed in, the association page opens.
                    if (this.IsSignedIn)
                    {
                        ConfirmationData confirmationData = new ConfirmationData()
                        {
                            Title = Localization.GetByLocalizationKey("SignOutTitle"),
                            Message = Localization.GetByLocalizationKey("SignOutMessage"),
                            ConfirmOption = ConfirmOptions.NormalAction,

                            ActionOnConfirm = () =>
                                {
                                    // Local user state is cleared only in the success callback, so
                                    // a failed provider sign-out leaves the stored token and flags
                                    // as they were.
                                    this.AuthenticationProvider.SignOut(() =>
                                    {
                                        var signedinGamer = this.SignedInGamerProvider.ApplicationOwnerUser;
                                        var authenticationUser = this.AuthenticatedUserRepository.GetAuthenticatedUserByGamerTag(signedinGamer.Gamertag);
                                        // Clearing the token and resetting NotAuthorized together
                                        // makes the sign-in test in OnDataSet false for this user
                                        // on the next visit.
                                        authenticationUser.AppToken = string.Empty;
                                        authenticationUser.NotAuthorized = false;
                                        authenticationUser.MvpdLogoUrl = null;
                                        authenticationUser.Properties["Networks"] = null;
                                        // The navigation back is marshalled to the UI thread
                                        // because the sign-out callback may run on another thread.
                                        this.BeginInvoke(() =>
                                        {
                                            this.MessengerInstance.Send<NavigateBackMessage>(new NavigateBackMessage());
                                        });
                                    }, (exception) =>
                                    {
                                        // On failure an information page shows the error and the
                                        // settings page stays as it was; this send is not wrapped
                                        // in BeginInvoke.
                                        this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.InformationPage, new InformationPageData()
                                        {
                                            InformationText = Localization.GetByLocalizationKey("ErrorSignOutMessage"),
                                            PageTitle = Localization.GetByLocalizationKey("ErrorSignOutTitle")
                                        }));
                                    });
                                }
                        };
                        // The sign-out itself runs only in ActionOnConfirm, which means only once
                        // the user chooses yes on the prompt page.
                        this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.ConfirmPromptPage, confirmationData));
                    }
                    else
                    {
                        // A user who is not signed in goes to the association page to link a
                        // pay-TV provider account.
                        this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.AssociateUserPage));
                    }
                }
                );
            }
        }

        /// <summary>
        /// Gets the command that opens information about page with about details
        /// </summary>
        public ICommand AboutCommand
        {
            get
            {
                return new RelayCommand(
                () =>
                {
                    // Only the title is set now; the body is loaded by the page through the
                    // provider, from the location given in AboutBody, and no failure callback is
                    // passed.
                    LargeInformationPageData data = new LargeInformationPageData
                    {
                        PageTitle = this.ServerSettings.AboutHeadline,
                        LoadLargeInformationProvider = (onSuccessCallback) =>
                        {
                            // get the data
                            AlnebexService.Instance.GetTextFileContent(this.ServerSettings.AboutBody, onSuccessCallback, null);
                        }
                    };

                    this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.LargeInformationPage, data));
                }
                    );
            }
        }

        /// <summary>
        /// Gets the command that opens  information about page with FAQ details
        /// </summary>
        public ICommand FaqCommand
        {
            get
            {
                return new RelayCommand(
                () =>
                {
                    // The FAQ page follows the about page pattern: the title is known at once, and
                    // the text file named by FaqBody loads when the page asks for it.
                    LargeInformationPageData data = new LargeInformationPageData
                    {
                        PageTitle = this.ServerSettings.FaqHeadline,
                        LoadLargeInformationProvider = (onSuccessCallback) =>
                        {
                            // get the data
                            AlnebexService.Instance.GetTextFileContent(this.ServerSettings.FaqBody, onSuccessCallback, null);
                        }
                    };

                    this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.LargeInformationPage, data));
                }
                    );
            }
        }

        /// <summary>
        /// Gets the command that opens information page with  terms and Conditions details
        /// </summary>
        public ICommand TermsAndConditionsCommand
        {
            get
            {
                return new RelayCommand(
                () =>
                {
                    // The terms page loads its text lazily from TermsBody, the same as the other
                    // information pages.
                    LargeInformationPageData data = new LargeInformationPageData
                    {
                        PageTitle = this.ServerSettings.TermsHeadline,
                        LoadLargeInformationProvider = (onSuccessCallback) =>
                        {
                            // get the data
                            AlnebexService.Instance.GetTextFileContent(this.ServerSettings.TermsBody, onSuccessCallback, null);
                        }
                    };

                    this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.LargeInformationPage, data));
                }
                    );
            }
        }

        /// <summary>
        /// Gets the command that opens information page with  privacy policy details
        /// </summary>
        public ICommand PrivacyPolicyCommand
        {
            get
            {
                return new RelayCommand(
                () =>
                {
                    // The privacy page loads its text lazily from PrivacyBody, the same as the
                    // other information pages.
                    LargeInformationPageData data = new LargeInformationPageData
                    {
                        PageTitle = this.ServerSettings.PrivacyHeadline,
                        LoadLargeInformationProvider = (onSuccessCallback) =>
                        {
                            // get the data
                            AlnebexService.Instance.GetTextFileContent(this.ServerSettings.PrivacyBody, onSuccessCallback, null);
                        }
                    };

                    this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.LargeInformationPage, data));
                }
                    );
            }
        }

        /// <summary>
        /// Determines if Nui Tuner can start.
        /// </summary>
        /// <returns>true if Kinect is ready</returns>
        private bool CanExecuteStartNuiTuner()
        {
            // The command is enabled only while the Kinect service reports the sensor ready.
            return this.KinectService.IsKinectReady;
        }

        /// <summary>
        /// Updates the kinect tuner button state based on whether Kinect is connected and ready.
        /// </summary>
        private void UpdateKinectTunerButtonState()
        {
            // This uses the same readiness test as the command, so the visual state and whether
            // the command can run stay in agreement.
            this.CurrentVisualStateName = this.CanExecuteStartNuiTuner() ? TunerButtonEnabledStateName : TunerButtonDisabledStateName;
        }
    }
}
