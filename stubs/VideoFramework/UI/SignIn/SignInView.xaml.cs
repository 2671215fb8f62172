// Stand-in for the video framework's sign-in page (Microsoft.Xbox.Samples.Video.UI.SignIn): the page the app opens when no profile is signed in to Xbox Live.
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;

namespace Microsoft.Xbox.Samples.Video.UI.SignIn
{
    public partial class SignInView
    {
        public SignInView()
        {
            InitializeComponent();
            ViewModel = IoC.Get<SignInViewModel>();
        }
    }
}
