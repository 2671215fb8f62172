namespace ZalsaTia.UI.SignInAssociate
{
    using GalaSoft.MvvmLight.Command;
    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Authentication;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.Navigation;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using Navigation = Microsoft.Xbox.Samples.Video.Services.Messages.Pages;

    /// <summary>
    /// Drives the TV provider linking page. It shows a registration code, polls the authentication
    /// service until linking succeeds, the code times out or the user is found not authorized, and
    /// then switches visual state or navigates.
    /// </summary>
    public class AssociateUserViewModel : AlnebexCoreViewModel, IRefAppNavigationItem, IDoNotRegister
	{
		private const double TIMEOUT_IN_MINUTES = 5;
        /// <summary>
        /// Poll period for the linking check. Over the five minute timeout this gives roughly
        /// eleven checks: one at start, then one every 30 seconds.
        /// </summary>
        private const double RETRY_INTERVAL_SECONDS = 30;

		private const string defaultMVPDNameString = "TV Provider";
        
		public const string ResetStateName = "ResetState";
		public const string RegCodeStateName = "RegCodeState";
		public const string RegCodeTimeOutStateName = "RegCodeTimeOutState";
		public const string RegCodeUserNotAuthStateName = "RegCodeUserNotAuthState";
		public const string ActivationPromptStateName = "ActivationPromptState";

		private string notAuthLabelText;
		private IAuthenticatedUser currentUser;

		private DateTime timeoutTime;
		private Timer registrationTimer;
		private bool currentlyInUserNotAuth;
		private bool authBeginTracked = false;

		[Inject]
        public IAuthenticationService AuthenticationService { get; set; }

		[Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

		[Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

		public string NotAuthLabelText
		{
			get { return this.notAuthLabelText; }
			set
			{
				this.notAuthLabelText = value;
				RaisePropertyChanged("NotAuthLabelText");
			}
		}

		// advisory text above the User Not Authenticated Text when entering User Not Authenticated
		public string PageRightTitle
		{
			get { return Localization.GetByLocalizationKey("ActivateAlnebex"); }
		}

		/// <summary>
		/// Refresher method, not really a data loader, hence the workflow of calling 
		///  session refresher instead of a loader
		/// </summary>
		public override void OnDataSet()
		{
			base.OnDataSet();

			// The page is reset first so that a reused instance never shows the previous pass's
			// state while the calls below are still in flight.
			CurrentVisualStateName = ResetStateName;

			currentUser = this.AuthenticatedUserRepository.AuthenticatedUser;
			var pageData = this.Data as AssociateUserPageData;
			if (pageData != null)
			{
				// Page data, when present, decides the flow. A state other than the two tested
				// here does nothing on this pass, so no code is fetched and no polling starts.
				if (pageData.AssociationState == AssociateUserPageData.AssociationStateType.AssociationNotAuthorized)
				{
					ShowActivationPromptUI();
					return;
				}
				else if (pageData.AssociationState == AssociateUserPageData.AssociationStateType.UserNotAuthorized)
				{
					DoUserNotAuthFlow();
					return;
				}
			}
			else
			{
				//if the user is alredy known to be Marked as not authorized, then perform the user not  authorized flow
				if (currentUser.NotAuthorized)
				{
					DoUserNotAuthFlow();
					return;
				}

				//othewrwise perform the flow for entering a reg code/testing for success

				//Make an initial call to get the registration code and put data into the UI.
				RetrieveRegistrationAndUpdateUI(false, true);
			}
		}

		/// <summary>
		/// Re-asks the service once, and shows the not-authorized screen whatever status comes
		/// back, using the provider name from that result.
		/// </summary>
		private void DoUserNotAuthFlow()
		{
			//after the mvpd selected the fake authentication provider, test if the user is really user not authorized.
			this.AuthenticationService.AssociateActiveUser(string.Empty, string.Empty, (result) =>
			{
				ShowUserNotAuthUI(result.MvpdId);
			});
		}

		/// <summary>
		/// Only one timer may exist at a time. Disposing the old one first keeps two timers from
		/// both firing CheckRegistration.
		/// </summary>
		private void RestartRegistrationChecking()
		{
			//Suspend checking just in case it is already being performend. We don't want to have overlapping
			//timer threads going off.
			SuspendRegistrationChecking();

			//Initiate the timeout
			this.timeoutTime = DateTime.Now + TimeSpan.FromMinutes(TIMEOUT_IN_MINUTES);

			//Initiate the timer
			this.registrationTimer = new Timer((timerArg) => CheckRegistration(), null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(RETRY_INTERVAL_SECONDS));
		}


		/// <summary>
		/// Runs once per timer tick. Success is checked before the timeout, so a success that
		/// arrives after expiry still navigates. Not-authorized is only checked after the timeout
		/// test.
		/// </summary>
		private void CheckRegistration()
		{
			this.AuthenticationService.AssociateActiveUser(string.Empty, string.Empty, (result) =>
			{
				Uri nextPage = null;
				// The "FakeAppToken" success only counts while the not-authorized screen is not
				// showing. Any other token succeeds at any time.
				if ((result.Status == AuthorizationResultsStatus.Success)
					&& (result.Token != "FakeAppToken" || (!this.currentlyInUserNotAuth && result.Token == "FakeAppToken")))
				{
					this.currentlyInUserNotAuth = false;
					nextPage = Navigation.AssociateSucceededPage;
				}
				else if (DateTime.Now >= this.timeoutTime)
				{
					// On timeout the timer is stopped and the expired state is shown. The empty
					// code keeps the old code from being typed in after it has lapsed.
					SuspendRegistrationChecking();
					UpdateRegistrationUI(null, true);
					this.RegistrationCode = string.Empty;
				}
				else if (result.Status == AuthorizationResultsStatus.NotAuthorized)
				{
					//don't change the UI if we're already in this state
					if (!this.currentlyInUserNotAuth)
					{
						SuspendRegistrationChecking();
						ShowUserNotAuthUI(result.MvpdId);
					}
				}
				
				if (nextPage != null)
				{
					SuspendRegistrationChecking();

                    // Defaults to false when the page was opened without AssociateUserPageData.
                    bool bNavToLandingPageOnSuccess=false;
                    AssociateUserPageData pageData = this.Data as AssociateUserPageData;
                    if (pageData != null)
                    {
                        bNavToLandingPageOnSuccess= pageData.NavToLandingPageOnSuccess;
                    }
					MessengerInstance.Send(new NavigateToMessage(nextPage, bNavToLandingPageOnSuccess));
				}
			});
		}

		private void ShowActivationPromptUI()
		{
			CurrentVisualStateName = ActivationPromptStateName;
		}

		/// <summary>
		/// A null or empty provider name falls back to the generic "TV Provider" label.
		/// </summary>
		private void ShowUserNotAuthUI(string mvpdDisplayName)
		{
			string intMvpdDisplayName;
			if (!string.IsNullOrEmpty(mvpdDisplayName))
			{
				intMvpdDisplayName = mvpdDisplayName;
			}
			else
			{
				//Somehow the mvpddisplayname didn;t make it through, so fill it in as generic
				intMvpdDisplayName = defaultMVPDNameString;
			}

			// The flag is set right away, not inside BeginInvoke, so a timer tick that lands
			// before the dispatcher runs already sees the not-authorized state.
			this.currentlyInUserNotAuth = true;
			BeginInvoke(() =>
			{
				this.NotAuthLabelText = Localization.Format("RegCodeUserNotAuthLabel1", intMvpdDisplayName);
				CurrentVisualStateName = RegCodeUserNotAuthStateName;
				this.RegistrationCode = string.Empty;
				this.RegistrationUrl = string.Empty;
			});
		}

		/// <summary>
		/// Stops the registration code check.
		/// </summary>
		private void SuspendRegistrationChecking()
		{
			if (this.registrationTimer != null)
			{
				this.registrationTimer.Dispose();
			}
		}

		/// <summary>
		/// Updates the registration UI.
		/// </summary>
		/// <param name="model"></param>
		private void UpdateRegistrationUI(RegistrationModel model, bool isRegCodeTimeOut)
		{
			BeginInvoke(() =>
			{
				if (model != null)
				{
					this.RegistrationCode = model.RegistrationCode;
					this.RegistrationUrl = model.RegistrationUrl;
				}
                //if we've been asked to say "Your code has expired...", then set the visual state to it.
				CurrentVisualStateName = isRegCodeTimeOut ? RegCodeTimeOutStateName : RegCodeStateName;
			});
		}

		/// <summary>
		/// De-couples getting the registration and updating the UI
		/// </summary>
		/// <param name="isRegCodeTimeOut"></param>
		/// <param name="restartRegCheck"></param>
		private void RetrieveRegistrationAndUpdateUI( bool isRegCodeTimeOut, bool restartRegCheck)
		{
			//First get the registration for the UI
			AuthenticationService.AssociateUserRegistration((regModel) =>
			{
                //Got the registration code, update the UI accordingly
                UpdateRegistrationUI(regModel, isRegCodeTimeOut);
                // Passing false only refreshes the code on screen and leaves the polling as it is.
                if (restartRegCheck)
                {
                    //Restart the checking to pick up once the user comes back from the IdP 
                    RestartRegistrationChecking();
                }
			});

			// can't track in the ctor - we don't know if we're authed by the time this that class is ctor'd,
			// so the auth begin event is tracked once per instance here
			if (!authBeginTracked) 
			{
				authBeginTracked = true;
				ZalsaTia.Services.Messages.AnalyticsAuthBeginMessage eventData = new ZalsaTia.Services.Messages.AnalyticsAuthBeginMessage();
				eventData.IsAuth = false;
				eventData.ProviderName = null;
				GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<ZalsaTia.Services.Messages.AnalyticsAuthBeginMessage>(eventData);
			}
			
		}

		/// <summary>
		/// Stops the registration code check when the current user is signed out.
		/// </summary>
		public void OnGamerSignedOut(string signedOutGamer)
		{
			var authenticatedUser = this.AuthenticatedUserRepository.AuthenticatedUser;

			//kill the registration code process if the current user is being signed out
			if (authenticatedUser != null && signedOutGamer.Equals(authenticatedUser.GamerTag))
			{
				SuspendRegistrationChecking();
			}
		}

		public ICommand GenerateCodeCommand
		{
			get
			{
				// Each read of the property returns a new RelayCommand instance.
				return new RelayCommand(() => RetrieveRegistrationAndUpdateUI(false, true));
			}
		}

		public ICommand CancelCommand
		{
			get
			{
                // Cancel quits the whole application. It does not go back a page.
                return new RelayCommand(() => MessengerInstance.Send(new ApplicationShutdownMessage()));

			}
		}

		public ICommand ContinueCommand
		{
			get
			{
				return new RelayCommand(() => MessengerInstance.Send(new NavigateToMessage(Navigation.VodLandingPage)));
			}
		}

		#region IRefAppNavigationItem methods

		public override NavigationItemType LegendType
		{
			get
			{
				return NavigationItemType.BackMenu;
			}
		}

		public override BackAction BackActionValue
		{
			get
			{
				return AssociateUserPageData.BackActionValue;
			}
		}

		public bool ExitByBack
		{
			get { return this.BackActionValue == BackAction.Exit; }
		}

		#endregion IRefAppNavigationItem methods

		#region INotifyPropertyChanged Members

		private string registrationCode;

		public string RegistrationCode
		{
			get { return this.registrationCode; }
			set 
			{ 
				this.registrationCode = value;

				BeginInvoke(() => RaisePropertyChanged("RegistrationCode"));

				
			}
		}

		private string registrationUrl;

		public string RegistrationUrl
		{
			get { return this.registrationUrl; }
			set
			{
				this.registrationUrl = value;
				// Keeps the instruction text in step with the URL. An empty URL still gives the
				// formatted label with an empty slot.
				this.RegCodeInstructionMessage = value;
				RaisePropertyChanged("RegistrationUrl");
			}
		}

		private string regCodeInstructionMessage;

		public string RegCodeInstructionMessage
		{
			get
			{
				return regCodeInstructionMessage;
			}
			set
			{
				// The setter stores the localized label with value placed in its {0} slot, not the
				// raw value, so the getter never returns what was assigned.
				this.regCodeInstructionMessage = string.Format(Localization.GetByLocalizationKey("RegCodeInstructionLabel1"), value);
				RaisePropertyChanged("RegCodeInstructionMessage");
			}
		}
		#endregion

		public override void OnNavigatedFrom()
		{
			base.OnNavigatedFrom();

			//clear the controls on navigation away so the next pass throguh this page looks clean
			RegistrationCode = string.Empty;
			// Clears the flag so the "FakeAppToken" success check works again on the next visit.
			currentlyInUserNotAuth = false;

			// Resets the back behaviour on the shared static so the next visit starts from
			// BackForward, whatever state set it before.
			AssociateUserPageData.BackActionValue = BackAction.BackForward;

			SuspendRegistrationChecking();
		}
    }
}
