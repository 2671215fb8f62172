using Microsoft.Xbox.Samples.Video.Services.Navigation;

namespace ZalsaTia.UI.SignInAssociate
{
    /// <summary>
    /// Page data of the TV provider linking page: which flow to show and where success leads.
    /// </summary>
    public class AssociateUserPageData
    {
        public enum AssociationStateType
        {
            AssociationNotAuthorized,
            UserNotAuthorized
        }

        /// <summary>
        /// What B does on the linking page; shared by every visit and reset when the page is left.
        /// </summary>
        public static BackAction BackActionValue { get; set; }

        public AssociationStateType AssociationState { get; set; }

        public bool NavToLandingPageOnSuccess { get; set; }
    }
}
