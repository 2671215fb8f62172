/*
 * Shows a page title and subtitle with up to four signed-in gamer slots in a top bar, and passes
 * its own focus on to a back button taken from its template. On load it subscribes on the default
 * MVVM Light messenger to sign-in, sign-out and user-authenticated messages, and it unsubscribes
 * on unload. Each of these messages, and the load itself outside the designer, runs
 * GamerUpdateHelper. That method chooses which gamers fill slots 0 to 3 and clears the slots left
 * over. Each filled slot starts an asynchronous profile request, and its callback builds the
 * picture and sets the slot image on the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Controls.NuiBack;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    /// <summary>
    /// Declares the NuiBack template child that OnApplyTemplate looks up; if the template has no
    /// such part, focus is not passed on.
    /// </summary>
    [TemplatePart(Name = "NuiBack", Type = typeof(NuiBackButton))]
    public class AppLandingTopMasterPageBar: System.Windows.Controls.Control
    {
        /// <summary>
        /// Number of gamer slots, one for each of GamerImage0 to GamerImage3; GamerUpdateHelper
        /// clears every slot from the last filled index up to this value.
        /// </summary>
        private const int MaxProfileCount = 4;

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("Subtitle", typeof(string), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Only slot 0 has a gamer tag property, so SetGamerTag ignores every other index.
        /// </summary>
        public static readonly DependencyProperty GamerTag0Property = DependencyProperty.Register("GamerTag0", typeof(string), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Picture for slot 0, which has no visibility property of its own, unlike slots 1 to 3.
        /// </summary>
        public static readonly DependencyProperty GamerImage0Property = DependencyProperty.Register("GamerImage0", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty GamerImage1Property = DependencyProperty.Register("GamerImage1", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty GamerImage2Property = DependencyProperty.Register("GamerImage2", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty GamerImage3Property = DependencyProperty.Register("GamerImage3", typeof(BitmapImage), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// The three visibility properties have private setters and are changed only by
        /// SetGamerImage: Collapsed when the slot image is null, Visible otherwise.
        /// </summary>
        public static readonly DependencyProperty GamerImage2VisibilityProperty = DependencyProperty.Register("GamerImage2Visibility", typeof(Visibility), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));
        
        public static readonly DependencyProperty GamerImage3VisibilityProperty = DependencyProperty.Register("GamerImage3Visibility", typeof(Visibility), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty GamerImage1VisibilityProperty = DependencyProperty.Register("GamerImage1Visibility", typeof(Visibility), typeof(AppLandingTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Back button from the template; it is null until OnApplyTemplate runs, or when the
        /// template has no matching NuiBack part.
        /// </summary>
        private NuiBackButton nuiBack;

        /// <summary>
        /// GamerUpdateHelper reads the signed-in gamers from here, and nothing in this class
        /// assigns it; in the running app the constructor passes the control to IoC.Buildup.
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        public AppLandingTopMasterPageBar()
        {
            Loaded += AppLandingTopMasterPageBarLoaded;
            Unloaded += AppLandingTopMasterPageBarUnloaded;
            GotFocus += TopMasterPageBar_GotFocus;

            DefaultStyleKey = typeof(AppLandingTopMasterPageBar);

            // In a design tool only a placeholder picture is set in slot 0 and IoC.Buildup is
            // skipped, so SignedInGamersProvider stays unset; the Loaded handler also skips the
            // gamer refresh in that case.
            if (DesignerProperties.IsInDesignTool)
            {
                this.InitializeDesignTimeIcons();
            }
            else
            {
                IoC.Buildup(this);
            }
        }

        /// <summary>
        /// Cull the garbage nicely
        /// </summary>
        protected void AppLandingTopMasterPageBarUnloaded(object sender, RoutedEventArgs e)
        {
            // Removes each registration made in the Loaded handler, so the shared messenger stops
            // calling this control while it is out of the tree; a later load registers again.
            this.MessengerInstance.Unregister<XboxLiveUserSignedInMessage>(this, GamerSignInSignOutHandler);
            this.MessengerInstance.Unregister<XboxLiveUserSignedOutMessage>(this, GamerSignInSignOutHandler);
            this.MessengerInstance.Unregister<UserAuthenticatedMessage>(this, OnUserAuthenticated);
        }
        
        /// <summary>
        /// Stuff to do after the app has been drawn
        /// </summary>
        protected void AppLandingTopMasterPageBarLoaded(object sender, RoutedEventArgs e)
        {
            this.MessengerInstance.Register<XboxLiveUserSignedInMessage>(this, true, GamerSignInSignOutHandler);
            this.MessengerInstance.Register<XboxLiveUserSignedOutMessage>(this, true, GamerSignInSignOutHandler);
            this.MessengerInstance.Register<UserAuthenticatedMessage>(this, OnUserAuthenticated);

            // The first refresh runs at load instead of waiting for a message, so slots show
            // gamers who are already signed in.
            if (!DesignerProperties.IsInDesignTool)
            {
                this.GamerSignInSignOutHandler(null);
            }
        }

        public GalaSoft.MvvmLight.Messaging.IMessenger MessengerInstance
        {
            get
            {
                // Messenger.Default is one process-wide instance, shared with every other user of
                // the default messenger.
                return GalaSoft.MvvmLight.Messaging.Messenger.Default;
            }
        }

        private void InitializeDesignTimeIcons()
        {
            this.SetGamerImage(
                0,
                new BitmapImage
                {
                    UriSource = new Uri("/Microsoft.Xbox.Sample.Controls;component/MasterPage/user.jpg", UriKind.Relative)
                });
        }

        /// <summary>
        /// Sign-in and sign-out both rebuild every slot, and the message is never read, so the
        /// Loaded handler can pass null.
        /// </summary>
        private void GamerSignInSignOutHandler(GalaSoft.MvvmLight.Messaging.MessageBase msg)
        {
            this.GamerUpdateHelper();
        }

        private void GamerUpdateHelper()
        {
            // Next slot to fill; both branches below and the clearing loop at the end use it.
            int index = 0;

            // Grab all signed in gamersand please show the app owners gamer tag first
            var signedInGamers = this.SignedInGamersProvider.SignedInGamersAppOwnerFirst;
            var authenticatedUserRepository = IoC.Get<IAuthenticatedUserRepository>();
            
            // When at least one authenticated user exists, slots follow the order of the
            // authenticated list, and only users whose tag matches a signed-in gamer get a slot.
            // Otherwise every signed-in gamer gets a slot, in provider order.
            if ((authenticatedUserRepository != null) && (authenticatedUserRepository.AuthenticatedUsersList != null) && (authenticatedUserRepository.AuthenticatedUsersList.Count > 0))
            {
                foreach (var authenticatedUser in authenticatedUserRepository.AuthenticatedUsersList)
                {
                    // Tags are matched exactly. The first match is cast to SignedInGamerWrapper; a
                    // gamer of another type becomes null and is skipped without using up a slot.
                    var signedInGamer = signedInGamers.Where(g => g.Gamertag.Equals(authenticatedUser.GamerTag)).FirstOrDefault() as SignedInGamerWrapper;

                    if (signedInGamer != null)
                    {
                        this.UpdateSignedInGamer(index, signedInGamer);
                        index++;
                    }
                }
            }
            else
            {
                if (signedInGamers != null)
                {
                    // Here index advances for every gamer, so a gamer not signed in to Live still
                    // takes a slot, which UpdateSignedInGamer then clears.
                    foreach (var gamer in signedInGamers)
                    {
                        this.UpdateSignedInGamer(index, gamer);
                        index++;
                    }
                }
            }

            // Example: with two gamers placed, index is 2, so slots 2 and 3 are cleared and their
            // visibility becomes Collapsed. With more than four placed, this loop does nothing,
            // and the setters ignore indexes above 3.
            while (index < AppLandingTopMasterPageBar.MaxProfileCount)
            {
                UpdateSignedInGamer(index, null);

                index++;
            }
        }

        /// <summary>
        /// Fills or clears one slot. For a gamer signed in to Live, the tag is queued on the
        /// dispatcher at once and the picture arrives later through GamerProfileIsReady. For anyone
        /// else, the tag and image are both cleared on the dispatcher.
        /// </summary>
        private void UpdateSignedInGamer(int index, ISignedInGamer gamer)
        {
            if ((gamer != null) && gamer.IsSignedInToLive)
            {
                // The slot index travels with the request in GamerAsyncState, so the callback
                // knows which slot to update.
                gamer.BeginGetProfile(GamerProfileIsReady, new GamerAsyncState(index, gamer));
                this.Dispatcher.BeginInvoke(() => this.SetGamerTag(index, gamer.Gamertag));
            }
            else
            {
                // Gamer is not signed in, so remove the values
                this.Dispatcher.BeginInvoke(() =>
                {
                    this.SetGamerTag(index, string.Empty);
                    this.SetGamerImage(index, null);
                });
            }
        }

        /// <summary>
        /// Callback for BeginGetProfile; it does nothing when the state is not a GamerAsyncState or
        /// holds no gamer.
        /// </summary>
        private void GamerProfileIsReady(IAsyncResult ar)
        {
            var gamerAsynState = ar.AsyncState as GamerAsyncState;
            if (gamerAsynState != null)
            {
                var gamer = gamerAsynState.Gamer;
                if (gamer != null)
                {
                    // Completes the request started in UpdateSignedInGamer, using the same
                    // IAsyncResult.
                    var profile = gamer.EndGetProfile(ar);
                    var gamerPicStream = profile.GetGamerPicture();
                    // The profile callback can run off the UI thread, so the bitmap is created
                    // and assigned on the dispatcher; the picture and the profile are closed there
                    // once the picture is read.
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        var bitmap = new BitmapImage();
                        bitmap.CreateOptions = BitmapCreateOptions.BackgroundCreation;
                        bitmap.SetSource(gamerPicStream);
                        gamerPicStream.Dispose();
                        profile.Dispose();
                        // The index captured when the request started picks the slot;
                        // SetGamerImage ignores indexes above 3.
                        this.SetGamerImage(gamerAsynState.Index, bitmap);
                    });
                }
            }
        }

        private void SetGamerTag(int index, string gamerTag)
        {
            if (index == 0)
            {
                this.GamerTag0 = gamerTag;
            }
        }

        /// <summary>
        /// Sets the picture for slots 0 to 3, and for slots 1 to 3 also sets visibility from the
        /// new value; any other index reaches the default case and changes nothing.
        /// </summary>
        private void SetGamerImage(int index, BitmapImage image)
        {
            switch (index)
            {
                case 0:
                    this.GamerImage0 = image;
                    break;

                case 1:
                    this.GamerImage1 = image;
                    this.GamerImage1Visibility = this.GamerImage1 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;

                case 2:
                    this.GamerImage2 = image;
                    this.GamerImage2Visibility = this.GamerImage2 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;

                case 3:
                    this.GamerImage3 = image;
                    this.GamerImage3Visibility = this.GamerImage3 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Authenticated users decide which gamers GamerUpdateHelper places and in what order, so a
        /// new authentication rebuilds the slots.
        /// </summary>
        private void OnUserAuthenticated(UserAuthenticatedMessage msg)
        {
            this.GamerUpdateHelper();
        }

        private void TopMasterPageBar_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus is routed, so it also fires when a child gains focus. The check passes only
            // when the bar itself holds focus, and focus then moves to the back button.
            if ((this.nuiBack != null) && (FocusManager.GetFocusedElement() == this))
            {
                this.nuiBack.Focus();
            }
        }

        public override void OnApplyTemplate()
        {
            // as yields null when the part is missing or of another type, and the GotFocus handler
            // checks for that null.
            this.nuiBack = this.GetTemplateChild("NuiBack") as NuiBackButton;

            base.OnApplyTemplate();
        }

        #region Public properties

        public string Title
        {
            get { return this.GetValue(AppLandingTopMasterPageBar.TitleProperty) as string; }
            set { this.SetValue(AppLandingTopMasterPageBar.TitleProperty, value); }
        }

        public string Subtitle
        {
            get { return this.GetValue(AppLandingTopMasterPageBar.SubtitleProperty) as string; }
            set { this.SetValue(AppLandingTopMasterPageBar.SubtitleProperty, value); }
        }

        public string GamerTag0
        {
            get { return this.GetValue(AppLandingTopMasterPageBar.GamerTag0Property) as string; }
            set { this.SetValue(AppLandingTopMasterPageBar.GamerTag0Property, value); }
        }

        public BitmapImage GamerImage0
        {
            get { return this.GetValue(AppLandingTopMasterPageBar.GamerImage0Property) as BitmapImage; }
            set { this.SetValue(AppLandingTopMasterPageBar.GamerImage0Property, value); }
        }

        public BitmapImage GamerImage1
        {
            get { return this.GetValue(AppLandingTopMasterPageBar.GamerImage1Property) as BitmapImage; }
            set { this.SetValue(AppLandingTopMasterPageBar.GamerImage1Property, value); }
        }

        public BitmapImage GamerImage2
        {
            get { return this.GetValue(AppLandingTopMasterPageBar.GamerImage2Property) as BitmapImage; }
            set { this.SetValue(AppLandingTopMasterPageBar.GamerImage2Property, value); }
        }

        public BitmapImage GamerImage3
        {
            get { return this.GetValue(AppLandingTopMasterPageBar.GamerImage3Property) as BitmapImage; }
            set { this.SetValue(AppLandingTopMasterPageBar.GamerImage3Property, value); }
        }

        public Visibility GamerImage2Visibility
        {
            get { return (Visibility)this.GetValue(AppLandingTopMasterPageBar.GamerImage2VisibilityProperty); }
            private set { this.SetValue(AppLandingTopMasterPageBar.GamerImage2VisibilityProperty, value); }
        }

        public Visibility GamerImage3Visibility
        {
            get { return (Visibility)this.GetValue(AppLandingTopMasterPageBar.GamerImage3VisibilityProperty); }
            private set { this.SetValue(AppLandingTopMasterPageBar.GamerImage3VisibilityProperty, value); }
        }

        public Visibility GamerImage1Visibility
        {
            get { return (Visibility)this.GetValue(AppLandingTopMasterPageBar.GamerImage1VisibilityProperty); }
            private set { this.SetValue(AppLandingTopMasterPageBar.GamerImage1VisibilityProperty, value); }
        }

        #endregion
    }
}
