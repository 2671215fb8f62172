/*
 * Code-behind for a view that moves focus to the generate-code or go-home button whenever that
 * button becomes enabled. While loaded, it listens for Xbox Live sign-out messages and passes the
 * signed-out gamertag to its view model.
 */
namespace ZalsaTia.UI.SignInAssociate {
    using System.Windows;
    using System.Windows.Controls;

    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Controls;
    using Microsoft.Xbox.Samples.Video.Services.Messages;


    public partial class AssociateUserView : AlnebexCoreView {
        public AssociateUserView() {
            InitializeComponent();
            GenerateCodeButton.IsEnabledChanged += GenerateCodeButton_IsEnabledChanged;
            GoToHomeButton.IsEnabledChanged += GoToHomeButton_IsEnabledChanged;
            this.Loaded += AssociateUserView_Loaded;
            this.Unloaded += AssociateUserView_Unloaded;
        }

        void GoToHomeButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsEnabledChanged also fires when the button is disabled, so focus moves only when it
            // turns enabled.
            if (GoToHomeButton.IsEnabled)
            {
                GoToHomeButton.Focus();
            }
        }

        void GenerateCodeButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (GenerateCodeButton.IsEnabled)
            {
                GenerateCodeButton.Focus();
            }
        }

        void AssociateUserView_Unloaded(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, OnGamerSignedOut);
        }

        void AssociateUserView_Loaded(object sender, RoutedEventArgs e)
        {
            // Registration on Loaded is undone on Unloaded, so sign-out messages reach this view
            // only while it is loaded.
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, OnGamerSignedOut);
        }

        public void OnGamerSignedOut(XboxLiveUserSignedOutMessage msg)
        {
            // ViewModel must be an AssociateUserViewModel; otherwise the property is null and this
            // call throws.
            this.AssociateUserViewModel.OnGamerSignedOut(msg.GamerTag);
        }

        private AssociateUserViewModel AssociateUserViewModel
        {
            get { return this.ViewModel as AssociateUserViewModel; }
        }
    }
}
