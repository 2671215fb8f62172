/*
 * Builds localized server-error data and sends it through the messenger as a navigation message.
 * It also computes an uppercase hex SHA-256 hash of the signed-in user's Xbox Live id. The hash
 * cache is one static key/value pair shared by all callers and replaced whenever the id changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using System.Security.Cryptography;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Common.Helpers;

namespace ZalsaTia.Helpers
{
    public class ServiceHelper
    {

        static KeyValuePair<string, string> xuidKeyHashValuePair = new KeyValuePair<string, string>();
        public static void ShowServiceError(string serviceName, Exception exception)
        {
            // The send is wrapped in an action handed to DispatcherHelper, so it runs when the
            // dispatcher invokes it rather than inside this call.
            Action action = () =>
            {
                ErrorData data = CreateServiceErrorData(serviceName, ErrorOptions.None);
                Messenger.Default.Send(new NavigateToErrorMessage(data));
            };
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(action);
        }

        public static ErrorData CreateServiceErrorData(string serviceName, ErrorOptions options)
        {
            // The localized message template receives serviceName as its {0} argument.
            var errorData = new ErrorData
            {
                Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
                Message = string.Format(Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage"), serviceName),
            };
            return errorData;
        }

        public static string GetCurrentXuidHashValue()
        {
            IAuthenticatedUserRepository authenticatedUserRepository = IoC.Get<IAuthenticatedUserRepository>();
            var xuid = authenticatedUserRepository.CurrentlyAuthenticatedUserXuid.ToString();

            // The default pair has a null Key, so the first call always hashes; later calls with
            // the same id reuse the stored string.
            if (xuidKeyHashValuePair.Key == xuid)
            {
                return xuidKeyHashValuePair.Value;
            }

            SHA256 mySHA256 = new SHA256Managed();

            byte[] bytes = Encoding.UTF8.GetBytes(xuid);
            byte[] hash = mySHA256.ComputeHash(bytes);
            // BitConverter yields uppercase hex pairs joined by dashes, such as "0A-FF"; removing
            // the dashes leaves 64 characters for the 32-byte digest.
            string hashString = BitConverter.ToString(hash).Replace("-", string.Empty);
            xuidKeyHashValuePair = new KeyValuePair<string, string>(xuid, hashString);
            mySHA256.Clear();
            mySHA256 = null;
            return hashString;
        }
    }
}
