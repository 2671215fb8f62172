// Stand-in for the video framework's IServerSettings (Microsoft.Xbox.Samples.Video.Services), which this
// project does not ship: the server settings the app's services read, written from their callers.
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// Server configuration and TV-provider list of the app.
    /// </summary>
    public interface IServerSettings
    {
        /// <summary>
        /// Loads the configuration and the provider list, then calls back.
        /// </summary>
        void InitConfigData(Action callback, Action<Exception> onError);

        Dictionary<string, object> MvpdDataList { get; }
        string LockedContentModel { get; }
        Uri XBoxServiceUrn { get; }
        string AdobePassRequestorId { get; }
        string AdobePassEndPoint { get; }
        List<string> Networks { get; }
        string ActivationUrl { get; }
        string TrackingServerUrl { get; }
        bool IsAnalyticsEnabled { get; }
        string AnalyticsRsid { get; }
        string AnalyticsBrand { get; }
        string AnalyticsBrandPrefix { get; }
        string TitleFeedUrl { get; }
        int PaginationSize { get; }
        string ContactEmailAddress { get; }
        string TermsHeadline { get; }
        string TermsBody { get; }
        string PrivacyHeadline { get; }
        string PrivacyBody { get; }
        string FaqHeadline { get; }
        string FaqBody { get; }
        string AboutHeadline { get; }
        string AboutBody { get; }
        string VideoRequest_SecretKey { get; }
        string VideoRequest_SecretValue { get; }
        string fwAdProviderServerURL { get; }
        string fwAdProviderNetworkID { get; }
        string fwAdProviderProfile { get; }
        string fwAdProviderASNetworkID { get; }
        string fwAdCSID { get; }
        string fwAdProviderFlag { get; }
        string FacebookLinkDefaultUrl { get; }
        string MediaAssetIdPrefix { get; }
    }
}
