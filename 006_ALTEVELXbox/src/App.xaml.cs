using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using ALTEVEL.Xbox.Services;

namespace ALTEVEL.Xbox
{
    /// <summary>
    /// The application the console loads. It sets up the configuration and the services, and on
    /// startup loads the server configuration and then opens the landing page.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;

            IoC.DeclareInit();
            Settings.CurrentConfiguration = new Configuration();
            RegisterServices();
            IoC.DeclareReady();
        }

        /// <summary>
        /// Maps every interface the app asks for to the class that serves it.
        /// </summary>
        private static void RegisterServices()
        {
            IoC.Register<IServerSettings, AEServerSettings>();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            IoC.Get<IServerSettings>().InitConfigData(OnConfigDataLoaded, OnConfigDataError);
        }

        private void OnConfigDataLoaded()
        {
            Messenger.Default.Send<NavigateToMessage>(new NavigateToMessage(Settings.CurrentConfiguration.LandingPage));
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
