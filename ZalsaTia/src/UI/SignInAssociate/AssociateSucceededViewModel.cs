/*
 * Backs a confirmation page, giving it a localized title, a confirm-style legend, a collapsed top
 * bar and a continue command. The page data decides where continue leads: back two pages, or on to
 * a user-initialized message.
 */
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.UI;
using Microsoft.Xbox.Samples.Video.Services.Navigation;

namespace ZalsaTia.UI.SignInAssociate
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class AssociateSucceededViewModel : AlnebexCoreViewModel, IRefAppNavigationItem, IDoNotRegister
    {
        [Inject]
        public IUserSettingsDataRepository UserSettingsDataRepository { get; set; }

        public string PageRightTitle
        {
            get { return Localization.GetByLocalizationKey("Congratulations"); }
        }

        public ICommand ContinueCommand
        {
            get
            {
                // A new command is built on every read, and it calls ContinueAction.
                return new RelayCommand(() => ContinueAction());
            }
        }

        private void ContinueAction()
        {
            // Null or false data goes back two pages; any other value, whether true or of another
            // type, sends UserInitializedMessage(true).
            if (this.Data == null || (this.Data is bool && !(bool)this.Data))
            {
                this.MessengerInstance.Send(new NavigateBackMessage() { Steps = 2 });
            }
            else
            {
                this.MessengerInstance.Send(new UserInitializedMessage(true));
            }
        }

        public override NavigationItemType LegendType
        {
            get
            {
                return NavigationItemType.Confirm;
            }
        }

        public Visibility NuiTopBarVisibility
        {
            // Fixed at collapsed for this page.
            get { return Visibility.Collapsed; }
        }
    }
}
