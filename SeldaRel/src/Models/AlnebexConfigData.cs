/*
 * Loads the app configuration from JSON: ReadFromStream parses a stream and passes the result to
 * ReadFromJson, which fills each property through the TokenValueAs helpers inherited from
 * JsonResponseData. The constructor must run first so the NetworkId list exists before any read
 * adds to it. Apart from NetworkId, every property is a plain string or int copied from one JSON
 * key, with a scheme rewrite on two URLs. Private setters mean values change only through a read.
 */
using System.Collections.Generic;
using System.IO;
using SeldaRel.Helpers;
using SeldaRel.Services;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
    /// <summary>
    /// Holds the app configuration read from the config JSON: ad provider settings, authentication
    /// endpoints, feed URLs and legal texts.
    /// </summary>
    public class AlnebexConfigData : JsonResponseData
    {

        /// <summary>
        /// The ad provider settings are kept exactly as the config gives them; nothing here checks
        /// or converts them.
        /// </summary>
        public string FreewheelAdProviderNetworkID { get; private set; }
        public string FreewheelAdProviderASNetworkID { get; private set; }
        public string FreewheelAdProviderProfile { get; private set; }
        public string FreewheelAdProviderServerUrl { get; private set; }
        public string FreewheelAdProviderSSID { get; private set; }
        public string FreewheelAdProviderCSID { get; private set; }
        public string FreewheelAdProviderFlag { get; private set; }
        public string LockedContentMode { get; private set; }
        public string AdobePassEndPoint { get; private set; }
        public string RequestorId { get; private set; }
        public List<string> NetworkId { get; private set; }
        public string MvpdConfigUrl { get; private set; }
        public string ActivationUrl { get; private set; }
        public string ContactEmailAddress { get; private set; }
        public string FallbackShareUrl { get; private set; }
        public string TermsHeadline { get; private set; }
        public string TermsBody { get; private set; }
        public string PrivacyHeadline { get; private set; }
        public string PrivacyBody { get; private set; }
        public string FaqHeadline { get; private set; }
        public string FaqBody { get; private set; }
        public string AboutHeadline { get; private set; }
        public string AboutBody { get; private set; }
        public int PaginationSize { get; private set; }
        public string SearchEndPoint { get; private set; }
        public string FeatureFeedURL { get; private set; }
        public string JustAddedFeedUrl { get; private set; }
        public string ShowFeedUrl { get; private set; }
        public string TopicsFeedUrl { get; private set; }
        public string TitleFeedURL { get; private set; }
        public string ScheduleFeedURL { get; private set; }
        public string MoviesFeedUrl { get; private set; }

        /// <summary>
        /// NetworkId is created here so that ReadFromJson can add to it without a null check.
        /// </summary>
        public AlnebexConfigData() 
        {
            NetworkId = new List<string>();
        }

        #region Response Methods
        public override void ReadFromStream(Stream stream)
        {
            // A null stream leaves every property at its default and the list empty.
            if (stream != null)
            {
                // Both entry points end in ReadFromJson, so parsing a stream and passing a ready
                // token fill the same properties.
                var configData = JsonHelper.CreateJsonObject(stream);
                ReadFromJson(configData);
            }
        }

        /// <summary>
        /// Each call overwrites every scalar property with what the token holds now.
        /// </summary>
        public override void ReadFromJson(JToken token)
        {
            // JSON keys often differ from the property names, for example "requestorIdentifier"
            // fills RequestorId and "acsEndPointURL" fills SearchEndPoint.
            LockedContentMode = TokenValueAsString(token, "lockedContentMode");
            AdobePassEndPoint = TokenValueAsString(token, "adobePassEndPoint");
            RequestorId = TokenValueAsString(token, "requestorIdentifier");
            ActivationUrl = TokenValueAsString(token, "activationUrl");

            // Each array entry is an object whose "network" field holds the id. Duplicates are
            // skipped, so ["a","b","a"] gives [a, b]. Calling ReadFromJson again adds to the
            // existing list without clearing it.
            var networkId = TokenValueAsJArray(token, "networkIdentifier");
            if (networkId != null)
            {
                foreach (var id in networkId)
                {
                    var value = id.Value<string>("network");
                    if (!NetworkId.Contains(value))
                    {
                        NetworkId.Add(value);
                    }
                }
            }

            MvpdConfigUrl = TokenValueAsString(token, "mvpdConfig").Replace("http://", "https://");
            FreewheelAdProviderNetworkID = TokenValueAsString(token, "fwAdProviderNetworkID");
            FreewheelAdProviderASNetworkID = TokenValueAsString(token, "fwAdProviderASNetworkID");
            FreewheelAdProviderProfile = TokenValueAsString(token, "fwAdProviderProfile");
            FreewheelAdProviderSSID = TokenValueAsString(token, "fwAdProviderSSID");
            FreewheelAdProviderServerUrl = TokenValueAsString(token, "fwAdProviderServerURL");
            // This key is "fwAdCSID", without the "fwAdProvider" prefix its neighbours use.
            FreewheelAdProviderCSID = TokenValueAsString(token, "fwAdCSID");
            FreewheelAdProviderFlag = TokenValueAsString(token, "fwAdProviderFlag");
            // PaginationSize is the page length for paged feed requests.
            PaginationSize = TokenValueAsInt(token, "paginationSize");
            // The search endpoint is upgraded to HTTPS the same way as the MVPD config URL.
            SearchEndPoint = TokenValueAsString(token, "acsEndPointURL").Replace("http://", "https://");
            // Unlike the MVPD and search URLs, the feed URLs keep whatever scheme the config
            // gives.
            FeatureFeedURL = TokenValueAsString(token, "featureFeedURL");
            JustAddedFeedUrl = TokenValueAsString(token, "justAddedFeedURL");
            ShowFeedUrl = TokenValueAsString(token, "showFeedURL");
            TopicsFeedUrl = TokenValueAsString(token, "topicsFeedURL");
            TitleFeedURL = TokenValueAsString(token, "titleFeedURL");
            ScheduleFeedURL = TokenValueAsString(token, "scheduleFeedURL");
            MoviesFeedUrl = TokenValueAsString(token, "moviesFeedURL");

            // Each headline has its own "...Headline" key, while the body text sits under the bare
            // key, so "terms" fills TermsBody.
            TermsHeadline = TokenValueAsString(token, "termsHeadline");
            TermsBody = TokenValueAsString(token, "terms");
            PrivacyHeadline = TokenValueAsString(token, "privacyHeadline");
            PrivacyBody = TokenValueAsString(token, "privacy");
            FaqHeadline = TokenValueAsString(token, "faqHeadline");
            FaqBody = TokenValueAsString(token, "faq");
            AboutHeadline = TokenValueAsString(token, "aboutHeadline");
            AboutBody = TokenValueAsString(token, "about");

            // The fallback share URL is stored as read, with no scheme change.
            FallbackShareUrl = TokenValueAsString(token, "fallbackShareUrl");
        }

        #endregion

    }

}
