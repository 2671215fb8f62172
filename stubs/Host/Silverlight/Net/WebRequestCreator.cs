// Stand-in for Silverlight's System.Net.Browser.WebRequestCreator: the client HTTP stack, which is .NET's own here.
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

        private class ClientHttpWebRequestCreator : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                return WebRequest.Create(uri);
            }
        }
    }
}
