/*
 * Landing page view model. Setting the data clears the network data shared by all pages and
 * broadcasts a catalogue-browsing presence. Back navigation is disabled. On each navigation to the
 * page it checks that at least one signed-in gamer is on Live, and redirects to the sign-in page
 * if none is.
 */
using SeldaRel;
using ZalsaTia.UI;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.Presence;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using System.Windows;
using Microsoft.Xbox.Samples.Video.UI;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Services;
using System.Xml.XPath;


namespace ALTEVEL.Xbox.UI.VodLandingPage
{
	public class VodLandingPageViewModel : AECoreViewModel
	{
		[Inject]
		new public IPresenceService PresenceService { get; set; }
		[Inject]
		new public ISignedInGamersProvider SignedInGamerProvider { get; set; }
		[Inject]
		new public IAuthenticationProvider AuthenticationProvider { get; set; }
		[Inject]
		new public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

		public Pivot landingPivot;
		new public Pivot LandingPivot
		{
			get
			{
				return landingPivot;
			}
			set
			{
				landingPivot = value;
				RaisePropertyChanged("LandingPivot");
			}
		}

		override public void OnDataSet()
		{
			// Cleared before base.OnDataSet runs. The base stores new network data only when this
			// page's data is of that type, so otherwise the landing page starts with no network
			// selected.
			AECoreViewModel.NetworkViewData = null;
			base.OnDataSet();
			PresenceService.BroadcastCatalogueBrowsingPresence();
		}

		override public BackAction BackActionValue
		{
			get { return BackAction.Disable; }
		}

		override public NavigationItemType LegendType
		{
			get { return NavigationItemType.Back; }
		}

		override public void OnNavigatedTo()
		{
			// Any single gamer signed in to Live is enough. An empty gamer collection leaves this
			// false and leads to the sign-in redirect.
			bool isSignedIn = false;
			// Ensure users are still signed in with update to live on another console
			foreach (var gamer in SignedInGamerProvider.SignedInGamers)
			{
				if (gamer.IsSignedInToLive)
					isSignedIn = true;
			}
			if (!isSignedIn)
				Messenger.Default.Send(new NavigateToMessage(Pages.SignInPage));
			else
			{
				base.OnNavigatedTo();
				Messenger.Default.Send(new LandingPageLoadedMessage());
			}
		}


		public Visibility NuiTopBarVisibility
		{
			get { return Visibility.Collapsed; }
		}

		public Visibility GamertagVisibility
		{
			get { return Visibility.Visible; }
		}
	}
}
