/*
 * Holds the app's server settings: it loads the remote configuration and the provider list once,
 * then answers the IServerSettings queries from them or from built-in values. InitConfigData
 * requests the configuration first and then the provider list. It fills the two provider
 * dictionaries, stores the configuration, and runs every callback that was queued while the
 * requests were in flight. Most properties read members of configData directly, so they may only
 * be read after an InitConfigData callback has run. The rest return fixed values, or, for the Xbox
 * service address, a value derived once from the network settings and then cached.
 */
using System;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Common;
using System.Collections.Generic;
using SeldaRel.Models;
using SeldaRel.Services;
using Microsoft.Xbox.Security.XAuth;
using Microsoft.Xbox.Net;
using SeldaRel;

namespace ALTEVEL.Xbox.Services
{
    public class AEServerSettings : IServerSettings, ISingleton
    {
        /// <summary>
        /// Null until both the configuration request and the provider-list request have succeeded;
        /// InitConfigData uses this null to choose between queuing a callback and calling it at
        /// once.
        /// </summary>
        AlnebexConfigData configData;
        /// <summary>
        /// Set by the first InitConfigData call, so that calls made before the results arrive only
        /// queue their callback and do not start a second pair of requests.
        /// </summary>
        bool alreadyReachedOut;
        /// <summary>
        /// Cache for XBoxServiceUrn, computed on the first read and reused after that.
        /// </summary>
        Uri xBoxServiceUrn;
        /// <summary>
        /// Keyed by MvpdId and holding the whole provider entry; mvpdLogoUrls below uses the same
        /// keys but keeps only each entry's LoggedInImage.
        /// </summary>
        Dictionary<string, Object> mvpdDataList = new Dictionary<string, Object>();
        Dictionary<string, string> mvpdLogoUrls = new Dictionary<string, string>();        
        /// <summary>
        /// Callbacks waiting for configData, in the order their InitConfigData calls arrived; the
        /// list is emptied once they have run.
        /// </summary>
        List<Action> callbacksToBeCalled = new List<Action>(); 

        /// <summary>
        /// Creates the shared SeldaRel service configuration only when none exists yet, so a
        /// configuration already assigned elsewhere is kept rather than replaced.
        /// </summary>
        public AEServerSettings()
        {
            if (SeldaRel.Settings.ServiceConfiguration == null)
            {
                SeldaRel.Settings.ServiceConfiguration = new AE.Common.Services.ServiceConfiguration();
            }
        }

        public AlnebexConfigData Configuration
        {
            get
            {
                return configData;
            }
        }

        public Dictionary<string, object> MvpdDataList
        {
            get { return mvpdDataList; }
        }

        public Dictionary<string, string> MvpdLogoUrls
        {
            get { return mvpdLogoUrls; }
        }

        /// <summary>
        /// Trace: call A finds configData null, queues A and starts the requests. Call B arrives
        /// before they finish, so B is only queued. When the provider list arrives, A runs and then
        /// B. A later call C finds configData set and runs at once. The same onError handler is
        /// passed to both requests.
        /// </summary>
        public void InitConfigData(Action callback, Action<Exception> onError)
        {
            if (configData == null)
            {
                callbacksToBeCalled.Add(callback);
                
                if (!alreadyReachedOut)
                {
                    alreadyReachedOut = true;
                    XAuthService.Start(false);

                    AlnebexService.Instance.GetConfiguration((AlnebexConfigData c) =>
                    {
                        AlnebexService.Instance.GetMvpdList((mvpdList) =>
                        {
                            foreach (var item in mvpdList)
                            {
                                // Each MvpdId must be unique in the list, because Dictionary.Add
                                // throws on a repeated key, and that would happen before
                                // configData is set or any callback runs.
                                mvpdDataList.Add(item.MvpdId, item);
                                mvpdLogoUrls.Add(item.MvpdId, item.LoggedInImage);
                            }                                                       
                            
                            // Set once the provider list is in, so a caller coming in before then
                            // is queued and called back with it.
                            configData = c;
                            // Callbacks run in arrival order and only after both dictionaries are
                            // filled, so each caller sees the complete provider data.
                            foreach (var queuedCallback in callbacksToBeCalled)
                            {
                                queuedCallback();
                            }
                            callbacksToBeCalled.Clear();
                        }, onError);
                    }, onError);
                }
            }
            else
            {
                // Configuration is already loaded, so the callback runs synchronously on the
                // caller's thread.
                callback();
            }
        }

        #region IServerSettings interface
        public string LockedContentModel
        {
            // Like the other configData-backed properties, this throws NullReferenceException if
            // it is read before InitConfigData has completed.
            get { return configData.LockedContentMode; }
        }

        /// <summary>
        /// Whether to use Adobe Pass
        /// </summary>
        public bool IsAuthenticationEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Whether to do search
        /// </summary>
        public bool IsSearchSupported
        {
            get { return true; }
        }

        /// <summary>
        /// Url of the server that provides the video content
        /// </summary>
        public Uri ContentProviderUrn
        {
            get
            {
                // IsAuthenticationEnabled returns true, so this yields the configured
                // AdobePassEndPoint. The Uri constructor throws if that string is null or is not a
                // valid absolute URI.
                if (IsAuthenticationEnabled)
                {
                    return new Uri(configData.AdobePassEndPoint);
                }
                else
                {
                    return new Uri("http://xboxservices.videoprovider.example/xboxlive/");
                }
            }
        }

        /// <summary>
        /// Url of Auth server
        /// </summary>
        public Uri AuthProviderUrn
        {
            get
            {
                if (IsAuthenticationEnabled)
                {
                    return new Uri(configData.AdobePassEndPoint);
                }
                else
                {
                    return new Uri("http://xboxservices.videoprovider.example/xboxlive/");
                }
            }
        }

        /// <summary>
        /// Url of the Xbox service
        /// </summary>
        public Uri XBoxServiceUrn
        {
            get
            {
                // Built lazily from the active network endpoint on the first read; later changes
                // to NetworkSettings are not picked up.
                if (xBoxServiceUrn == null)
                {
                    string tmp = NetworkSettings.ActiveServiceEndpoint;
                    // Replaces every occurrence of the substring "activeservices" with "services",
                    // so an endpoint whose host label begins with "activeservices" becomes the
                    // matching "services" host.
                    tmp = tmp.Replace("activeservices", "services");
                    xBoxServiceUrn = new Uri(tmp);
                }

                return xBoxServiceUrn;
            }
        }

        public string AdobePassRequestorId
        {
            get { return configData.RequestorId; }
        }

        public string AdobePassEndPoint
        {
            get { return configData.AdobePassEndPoint; }
        }

        public List<string> Networks
        {
            // Returns the configuration's own list instance, so any change a caller makes to it is
            // seen by every later reader.
            get { return configData.NetworkId; }
        }

        public string ActivationUrl
        {
            get { return configData.ActivationUrl; }
        }

        public bool IsAnalyticsProductionEnvironment
        {
            get
            {
                return true;
            }
        }

        public string TrackingServerUrl
        {
            get
            {
                return "smetrics.broadcaster.example";
            }
        }

        public bool IsAnalyticsEnabled
        {
            get
            {
                return true;
            }
        }

        public string AnalyticsNameSpace
        {
            get
            {
                // Reading this property always throws, so callers must not use it.
                throw new NotSupportedException();
            }
        }

        public string AnalyticsRsid
        {
            get
            {
                // IsAnalyticsProductionEnvironment returns true, so this yields the two-entry,
                // comma-separated value.
                if (IsAnalyticsProductionEnvironment)
                {
                    return "<analytics-rsid>, <analytics-global-rsid>";
                }
                else
                {
                    return "<analytics-dev-rsid>";
                }
            }
        }

        public string AnalyticsBrand
        {
            get
            {
                return "Example Network";
            }
        }

        public string TitleFeedUrl
        {
            get
            {
                return configData.TitleFeedURL;
            }
        }

        public int PaginationSize
        {
            get
            {
                return configData.PaginationSize;
            }
        }

        public string ContactEmailAddress
        {
            get
            {
                // Falls back to the built-in address when the configuration supplies a null or
                // empty one.
                if (!string.IsNullOrEmpty(configData.ContactEmailAddress))
                {
                    return configData.ContactEmailAddress;
                }
                else
                {
                    return "watchapps@broadcaster.example";
                }
            }
        }

        #region Help and Info Messages
        public string TermsHeadline
        {
            get
            {                
                return configData.TermsHeadline;
            }
        }

        public string TermsBody
        {
            get
            {
                return configData.TermsBody;
            }
        }

        public string PrivacyHeadline
        {
            get
            {
                return configData.PrivacyHeadline;
            }
        }

        public string PrivacyBody
        {
            get
            {
                return configData.PrivacyBody;
            }
        }

        public string FaqHeadline
        {
            get
            {
                return configData.FaqHeadline;
            }
        }

        public string FaqBody
        {
            get
            {
                return configData.FaqBody;
            }
        }

        public string AboutHeadline
        {
            get
            {
                return configData.AboutHeadline;
            }
        }

        public string AboutBody
        {
            get
            {
                return configData.AboutBody;
            }
        }

        #endregion

        public string VideoRequest_SecretKey
        {
            get
            {
                return "<video-request-secret-key>";
            }
        }

        public string VideoRequest_SecretValue
        {
            get
            {
                return "<video-request-secret-value>";
            }
        }

        public string AnalyticsBrandPrefix
        {
            get
            {
                return "EXNET";
            }
        }

        public string fwAdProviderServerURL
        {
            get
            {
                return configData.FreewheelAdProviderServerUrl;
            }
        }

        public string fwAdProviderNetworkID
        {
            get
            {
                return configData.FreewheelAdProviderNetworkID;
            }
        }

        public string fwAdProviderProfile
        {
            get
            {
                return configData.FreewheelAdProviderProfile;
            }
        }

        public string fwAdProviderASNetworkID
        {
            get
            {
                return configData.FreewheelAdProviderASNetworkID;
            }
        }

        public string fwAdCSID
        {
            get
            {
                return configData.FreewheelAdProviderCSID;
            }
        }

        public string fwAdProviderFlag
        {
            get
            {
                return configData.FreewheelAdProviderFlag;
            }
        }

        public string FacebookLinkDefaultUrl
        {
            get
            {
                return configData.FallbackShareUrl;
            }
        }

        public string MediaAssetIdPrefix
        {
            get 
            {
                // Composite format string with two placeholders, {0} and {1}, meant to be filled
                // by string.Format.
                return "http://broadcaster.example/en-US/{0}/{1}";
            }
        }
        #endregion
    }
}
