using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.Presence;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
using ZalsaTia.Controls.MasterPage;
using ZalsaTia.Services;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.Services.Messages;
using ZalsaTia.Services.PagedListData;
using ALTEVEL.Xbox.Services;
using ALTEVEL.Xbox.Services.Authentication;
using ALTEVEL.Xbox.Services.DeepLinking;

namespace ALTEVEL.Xbox
{
    /// <summary>
    /// The application the console loads. It loads its resources (App.xaml) and sets up the
    /// configuration and the services; on startup it shows its root frame (the master page), loads
    /// the server configuration, authenticates the signed-in user with the app and, once that user's
    /// model has loaded, opens the landing page, or the page of the deep link it was launched with.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The startup parameter that carries the deep link the app was launched with.
        /// </summary>
        public const string DeepLinkParameter = "DeepLink";

        public App()
        {
            this.InitializeComponent();
            this.Startup += this.Application_Startup;

            IoC.DeclareInit();
            Settings.CurrentConfiguration = new Configuration();
            RegisterServices();
            StartEarlyServices();
            IoC.DeclareReady();
        }

        /// <summary>
        /// Maps every interface the app asks for to the class that serves it.
        /// </summary>
        private static void RegisterServices()
        {
            IoC.Register<IServerSettings, AEServerSettings>();
            IoC.Register<ISignedInGamersProvider, SignedInGamersProvider>();
            IoC.Register<IAuthenticatedUserRepository, AuthenticatedUserRepository>();
            IoC.Register<IAuthenticationService, AuthenticationService>();
            IoC.Register<IPresenceService, PresenceService>();
            IoC.RegisterAsSingleton<IVuiViewService, VuiViewService>();
            IoC.Register<IAlnebexMediaDataProvider, AEMediaDataProvider>();
            IoC.Register<IProgramDataProvider, AEProgramDataProvider>();
            IoC.Register<IParentalControlService, AlnebexParentalControlService>();
            IoC.Register<IAlnebexParentalControlService, AlnebexParentalControlService>();
            IoC.Register<IAlnebexPivotFocusManager, AlnebexPivotFocusManager>();
            IoC.Register<ISocialNetworkPostInvoker, AlnebexSocialNetworkPostInvoker>();
            IoC.Register<IAlnebexSocialNetworkPostInvoker, AlnebexSocialNetworkPostInvoker>();
            IoC.Register<IDeepLinkLaunchService, AEDeepLinkLaunchService>();
            IoC.Register<IKinectService, KinectService>();
            IoC.Register<ZalsaTia.UI.IApplicationOptions, ALTEVEL.Xbox.UI.AEApplicationOptions>();
            IoC.RegisterAsSingleton<IPagedListDataService, PagedListDataService>();
            IoC.RegisterAsSingleton<IAuthenticationProvider, AEAuthenticationProvider>();
            IoC.RegisterAsSingleton<IAnalyticsProvider, AEAnalyticsProvider>();
            IoC.RegisterAsSingleton<INavigationService, NavigationService>();

            // One repository holds the users' data behind all of its interfaces.
            IoC.RegisterAsSingleton<IAlnebexBookmarkDataRepository, AEUserDataRepositoryService>();
            IoC.RegisterAsSingleton<IAlnebexPlaybackProgressRepository, AEUserDataRepositoryService>();
            IoC.RegisterAsSingleton<IPlaybackProgressDataRepository, AEUserDataRepositoryService>();
            IoC.RegisterAsSingleton<IAlnebexSearchHistoryDataRepository, AEUserDataRepositoryService>();
            IoC.RegisterAsSingleton<IUserSettingsDataRepository, AEUserDataRepositoryService>();
            IoC.RegisterAsSingleton<IUserModelDataRepository, AEUserDataRepositoryService>();
        }

        /// <summary>
        /// Fills and starts the services that must run before the first page.
        /// </summary>
        private static void StartEarlyServices()
        {
            var services = new IAppServiceEarlyStart[]
            {
                (IAppServiceEarlyStart)IoC.Get<IAnalyticsProvider>(),
                (IAppServiceEarlyStart)IoC.Get<INavigationService>(),
                (IAppServiceEarlyStart)IoC.Get<IAuthenticatedUserRepository>(),
                (IAppServiceEarlyStart)IoC.Get<IAuthenticationProvider>(),
                (IAppServiceEarlyStart)IoC.Get<IAlnebexBookmarkDataRepository>(),
                IoC.Get<IAlnebexSocialNetworkPostInvoker>()
            };

            foreach (var service in services)
            {
                IoC.Buildup(service);
                service.StartService();
            }
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new AlnebexMasterPage();

            string deepLink;
            if (e.InitParams.TryGetValue(DeepLinkParameter, out deepLink))
            {
                IoC.Get<IDeepLinkLaunchService>().SetDeepLinkTargetParameters(deepLink);
            }

            IoC.Get<IServerSettings>().InitConfigData(OnConfigDataLoaded, OnConfigDataError);
        }

        /// <summary>
        /// Authenticating the owner loads the owner's user model from title storage (a blank one when
        /// nothing is stored or storage is unreachable); the first page opens once it has loaded, so
        /// the tabs read the stored bookmarks and history.
        /// </summary>
        private void OnConfigDataLoaded()
        {
            Messenger.Default.Register<UserModelLoadedMessage>(this, this.OpenFirstPage);
            IoC.Get<IAuthenticationService>().AssociateActiveUser(string.Empty, string.Empty, result => { });
        }

        private void OpenFirstPage(UserModelLoadedMessage message)
        {
            Messenger.Default.Unregister<UserModelLoadedMessage>(this, this.OpenFirstPage);
            var deepLinkLaunchService = IoC.Get<IDeepLinkLaunchService>();
            if (deepLinkLaunchService.IsApplicationLaunchedDeepLinked)
            {
                deepLinkLaunchService.NavigateToDeepLinkTarget();
            }
            else
            {
                Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Settings.CurrentConfiguration.LandingPage));
            }
        }

        /// <summary>
        /// The configuration is requested only once (AEServerSettings.InitConfigData), so the error
        /// page offers no retry.
        /// </summary>
        private void OnConfigDataError(Exception e)
        {
            Messenger.Default.Send<NavigateToErrorMessage>(new NavigateToErrorMessage(new ErrorData() { Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"), Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage"), ErrorOptionsProvided = ErrorOptions.ExitApplication }));
        }
    }
}
