// Stand-in for the video framework's SignInViewModel (Microsoft.Xbox.Samples.Video.UI.SignIn): the sign-in page's view model.
using Microsoft.Xbox.Samples.Video.Services.Navigation;

namespace Microsoft.Xbox.Samples.Video.UI.SignIn
{
    /// <summary>
    /// The console's guide is where a profile signs in (it answers as cancelled here), so the page
    /// only says so; B leaves the app.
    /// </summary>
    public class SignInViewModel : CoreViewModel
    {
        public override BackAction BackActionValue
        {
            get { return BackAction.Exit; }
        }

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.Exit; }
        }
    }
}
