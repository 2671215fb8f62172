// Stand-in for the video framework's DeepLinkLaunchService (Microsoft.Xbox.Samples.Video.Services.DeepLinking): finds the item of a deep link through IProgramDataProvider and opens the page the app chose for it, or the deep-link error.
using System;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;

namespace Microsoft.Xbox.Samples.Video.Services.DeepLinking
{
    /// <summary>
    /// The base of the app's deep linking: the app parses the link into ProgramType and TargetId
    /// and picks the TargetPage once the item is found. One instance for the app.
    /// </summary>
    public abstract class DeepLinkLaunchService : IDeepLinkLaunchService, ISingleton
    {
        public string ProgramType { get; set; }

        public string TargetId { get; set; }

        public bool IsDeepLinkInputParameterInvalid { get; protected set; }

        public bool IsApplicationLaunchedDeepLinked { get; protected set; }

        /// <summary>
        /// The item the deep link named, once found.
        /// </summary>
        public MediaContentModel DeepLinkProgram { get; protected set; }

        protected abstract Uri TargetPage { get; }

        public abstract void SetDeepLinkTargetParameters(string inputParameters);

        /// <summary>
        /// Gets the item found, or null when none was.
        /// </summary>
        protected abstract void OnGetContentCompleted(MediaContentModel result);

        public void NavigateToDeepLinkTarget()
        {
            if (IsDeepLinkInputParameterInvalid)
            {
                NavigateToDeepLinkErrorScreen();
                return;
            }

            IoC.Get<IProgramDataProvider>().GetDeepLinkedProgram(TargetId, ProgramType, OnGetContentCompleted, e => NavigateToDeepLinkErrorScreen());
        }

        /// <summary>
        /// Opens TargetPage with the item found.
        /// </summary>
        protected void SendToPage()
        {
            Messenger.Default.Send(new NavigateToMessage(TargetPage, DeepLinkProgram));
        }

        /// <summary>
        /// Opens the error page, from which the user can go to the app's home or leave.
        /// </summary>
        protected void NavigateToDeepLinkErrorScreen()
        {
            Messenger.Default.Send(new NavigateToErrorMessage(new ErrorData
            {
                Title = Localization.GetByLocalizationKey("DeepLinkErrorTitle"),
                Message = Localization.GetByLocalizationKey("DeepLinkErrorMessage"),
                ErrorOptionsProvided = ErrorOptions.ApplicationHomeOrExitApplication
            }));
        }
    }
}
