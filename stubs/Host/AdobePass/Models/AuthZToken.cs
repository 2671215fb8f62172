// Stand-in for Adobe Pass clientless AdobePassClientless.Models.AuthZToken: the answer to an authorization check for one resource; the app reads nothing from it, only that it arrived.
namespace AdobePassClientless.Models
{
    /// <summary>
    /// Authorization token: its arrival means the resource is authorized. The app reads no member.
    /// </summary>
    public class AuthZToken
    {
    }
}
