namespace SeldaRel.Analytics.Omniture
{
    /// <summary>
    /// 
    /// This Class defines the basic properties structure for sending Omniture parameters
    /// 
    /// </summary>
    /// 
    public class OmnitureProperties
    {
        // This string is a unique value assigned by Omniture.
        public string AccountId {get; private set; }

        // This string is a unique value assigned by Omniture and is also included in the session id.
        public string VisitorNamespace {get; private set; }

        // This is a unique value assigned by Omniture that indicates the server to use for this account.
        public string TrackingServer {get; private set; }

        // This value designates the character set used on this page.  If you leave this value blank Omniture assumes you use the default "ISO 8859-1".
        public string CharSet = "UTF-8";

        // This value designates the monetary denomination used when assigning revenue to an event or events.  If you leave this value blank Omniture assumes you use the default "USD".
        public string Currency = "USD";

        /// <summary>
        /// A public field like CharSet and Currency, so callers can change it after construction.
        /// It starts off false.
        /// </summary>
        public bool DebugTracking = false;

        // These values are primarily used to trigger Omniture calls
        // ChannelName is used to populate the Omniture Channel Variable
        public string ChannelName;

        // PageName is used to populate the Omniture Page Variable
        public string PageName;

        // PageUrl is used to populate the Omniture Page URL Variable - it defaults to null
        // This URL should be explicitly set by the caller
        public string PageUrl;

        // define constructor
        public OmnitureProperties(string accountId, string visitorId, string server)
        {
            // The three account values can only be set here, because their setters are private and
            // they stay fixed afterwards. The visitorId argument is stored as VisitorNamespace.
            AccountId = accountId;
            VisitorNamespace = visitorId;
            TrackingServer = server;
        }
    }
}
