// Stand-in for Silverlight's System.Net.HttpUtility (a Silverlight-only class): URL and HTML encoding, forwarded to .NET's System.Web.HttpUtility.
namespace System.Net
{
    /// <summary>
    /// Encodes and decodes text for URLs and HTML.
    /// </summary>
    public static class HttpUtility
    {
        public static string UrlEncode(string url)
        {
            return System.Web.HttpUtility.UrlEncode(url);
        }

        public static string UrlDecode(string url)
        {
            return System.Web.HttpUtility.UrlDecode(url);
        }

        public static string HtmlEncode(string html)
        {
            return System.Web.HttpUtility.HtmlEncode(html);
        }

        public static string HtmlDecode(string html)
        {
            return System.Web.HttpUtility.HtmlDecode(html);
        }
    }
}
