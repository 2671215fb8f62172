// Stand-in for the console's XAuth service (Microsoft.Xbox.Security.XAuth): the console starts it; here
// there is nothing to start.
namespace Microsoft.Xbox.Security.XAuth
{
    public static class XAuthService
    {
        public static void Start(bool useStaging)
        {
        }
    }
}
