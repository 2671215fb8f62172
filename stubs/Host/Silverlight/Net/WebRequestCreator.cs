// Stand-in for Silverlight's System.Net.Browser.WebRequestCreator: the client HTTP stack, which is .NET's own here; the stand-in servers on this machine speak plain HTTP, so an https request to the loopback host goes to them as http.
namespace System.Net.Browser
{
    /// <summary>
    /// The HTTP stacks a request can be made on.
    /// </summary>
    public static class WebRequestCreator
    {
        private static readonly IWebRequestCreate clientHttp = new ClientHttpWebRequestCreator();

        /// <summary>
        /// The client HTTP stack: .NET's WebRequest.
        /// </summary>
        public static IWebRequestCreate ClientHttp
        {
            get { return clientHttp; }
        }

        /// <summary>
        /// The address a request really goes to: https on the loopback host (the app forces https on
        /// stream and SMIL URLs; the stand-in feed server has no TLS) becomes http to the same port.
        /// Any other address is left as it is.
        /// </summary>
        internal static Uri ForStandInServers(Uri uri)
        {
            if (uri != null && uri.IsAbsoluteUri && uri.Scheme == Uri.UriSchemeHttps && uri.IsLoopback)
            {
                return new UriBuilder(uri) { Scheme = Uri.UriSchemeHttp, Port = uri.Port }.Uri;
            }

            return uri;
        }

        private class ClientHttpWebRequestCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.Create(ForStandInServers(uri));
            }
        }
    }
}
