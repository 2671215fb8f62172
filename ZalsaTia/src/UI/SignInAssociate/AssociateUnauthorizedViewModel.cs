/*
 * View model for a page with a localized title whose one command asks the application to shut down
 * by sending a shutdown message. It reports an exit legend and no back action.
 */
namespace ZalsaTia.UI.SignInAssociate
{
    using System.Windows.Input;

    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.Navigation;

    using GalaSoft.MvvmLight.Command;

    public class AssociateUnauthorizedViewModel : AlnebexCoreViewModel, IRefAppNavigationItem, IDoNotRegister
    {
        public string PageRightTitle
        {
            get { return Localization.GetByLocalizationKey("ActivateAlnebex"); }
        }

        public ICommand ExitCommand
        {
            get
            {
                // A new command is built on each get. Running it only sends the message, leaving
                // the shutdown to whoever receives it.
                return new RelayCommand(
                    () => this.MessengerInstance.Send(new ApplicationShutdownMessage()));
            }
        }

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.Exit; }
        }

        public override BackAction BackActionValue
        {
            get { return BackAction.None; }
        }
    }
}
