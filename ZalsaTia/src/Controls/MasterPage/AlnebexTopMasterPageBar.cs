/*
 * Shows the signed-in Xbox Live gamers and a provider logo in a top page bar, through dependency
 * properties that the control's template binds to. While the control is loaded it listens on the
 * default messenger for sign-in, sign-out and user-authenticated messages, and each of these, as
 * well as loading itself, rebuilds all four profile slots from the provider's gamer list, app
 * owner first. A gamer signed in to Live gets a gamertag and an asynchronous profile fetch whose
 * picture reaches its slot later, and every other slot is cleared. Slot and logo updates made from
 * handlers and callbacks are queued on the UI dispatcher, since dependency properties must be set
 * on the UI thread.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xna.Framework.GamerServices;

namespace ZalsaTia.Controls.MasterPage
{
    public class AlnebexTopMasterPageBar : Microsoft.Xbox.Samples.Video.Controls.MasterPage.TopMasterPageBar
    {
        /// <summary>
        /// Number of profile slots, indexes 0 to 3; GamerUpdateHelper clears every slot below this
        /// count that no signed-in gamer filled.
        /// </summary>
        private const int MaxProfileCount = 4;

        #region Public Dependency Property
        /// <summary>
        /// The default logo is read from the application resource ApplicationLogo when this class's
        /// static fields are initialized; if that resource is missing or is not a BitmapImage, the
        /// default is null.
        /// </summary>
        public static readonly DependencyProperty LogoImageProperty = DependencyProperty.Register("LogoImage",
            typeof (ImageSource), typeof (AlnebexTopMasterPageBar),
            new PropertyMetadata(Application.Current.Resources["ApplicationLogo"] as BitmapImage));

        /// <summary>
        /// Stays null until an authenticated user with a logo URL is found by OnApplyTemplate or
        /// OnUserAuthenticated, which set it through UpdateMVPDLogo.
        /// </summary>
        public static readonly DependencyProperty MVPDLogoUrlProperty = DependencyProperty.Register("MVPDLogoUrl",
            typeof(string), typeof(AlnebexTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty PageRightTitleProperty =
           DependencyProperty.Register("PageRightTitle",
            typeof(string), typeof(AlnebexTopMasterPageBar),
            new PropertyMetadata(null));

        public static readonly DependencyProperty PageRightSubtitleProperty =
            DependencyProperty.Register("PageRightSubtitle",
            typeof(string), typeof(AlnebexTopMasterPageBar),
            new PropertyMetadata(null));

        /// <summary>
        /// Only slot 0 has a gamertag property, so SetGamerTag has no effect for indexes 1 to 3.
        /// </summary>
        public static readonly DependencyProperty GamerTag0Property = DependencyProperty.Register(
            "GamerTag0", typeof (string), typeof (AlnebexTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Picture slots 0 to 3 are filled in the order the provider lists gamers; slot 0 has no
        /// visibility property, unlike slots 1 to 3.
        /// </summary>
        public static readonly DependencyProperty GamerImage0Property = DependencyProperty.Register(
            "GamerImage0", typeof(BitmapImage), typeof(AlnebexTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty GamerImage1Property = DependencyProperty.Register(
            "GamerImage1", typeof(BitmapImage), typeof(AlnebexTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty GamerImage2Property = DependencyProperty.Register(
            "GamerImage2", typeof(BitmapImage), typeof(AlnebexTopMasterPageBar), new PropertyMetadata(null));

        public static readonly DependencyProperty GamerImage3Property = DependencyProperty.Register(
            "GamerImage3", typeof(BitmapImage), typeof(AlnebexTopMasterPageBar), new PropertyMetadata(null));

        /// <summary>
        /// Visibility properties of the empty slots 1 to 3 start collapsed, as SetGamerImage leaves
        /// a slot with no picture.
        /// </summary>
        public static readonly DependencyProperty GamerImage2VisibilityProperty = DependencyProperty.Register(
            "GamerImage2Visibility", typeof (Visibility), typeof (AlnebexTopMasterPageBar),
            new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty GamerImage3VisibilityProperty = DependencyProperty.Register(
            "GamerImage3Visibility", typeof(Visibility), typeof(AlnebexTopMasterPageBar),
            new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty GamerImage1VisibilityProperty = DependencyProperty.Register(
            "GamerImage1Visibility", typeof(Visibility), typeof(AlnebexTopMasterPageBar),
            new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty GamertagVisibilityProperty = DependencyProperty.Register(
            "GamertagVisibility", typeof(Visibility), typeof(AlnebexTopMasterPageBar),
            new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty NuiTopBarVisibilityProperty = DependencyProperty.Register(
            "NuiTopBarVisibility", typeof(Visibility), typeof(AlnebexTopMasterPageBar),
            new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty ExitByBackProperty = DependencyProperty.Register(
            "ExitByBack", typeof(bool), typeof(AlnebexTopMasterPageBar),
            new PropertyMetadata(false));
  
        #endregion
        #region Settings
        /// <summary>
        /// The signed in Gamers Data provider.
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }
        #endregion

        /// <summary>
        /// Handlers are attached before the designer check, so Loaded registers the messenger
        /// handlers in the designer as well as at run time.
        /// </summary>
        public AlnebexTopMasterPageBar()
        {
            this.Loaded += OnAlnebexTopPageBarLoaded;
            this.Unloaded += OnAlnebexTopPageBarUnloaded;

            // Makes the control look up the default style keyed by this class rather than the base
            // bar's.
            DefaultStyleKey = typeof(AlnebexTopMasterPageBar);
            // In the designer, slot 0 gets a sample picture and nothing is injected; at run time
            // IoC.Buildup fills the [Inject] properties, so SignedInGamersProvider is set before
            // Loaded calls GamerUpdateHelper.
            if (DesignerProperties.IsInDesignTool)
            {
                InitializeDesignTimeIcons();
            }
            else
            {
                IoC.Buildup(this);
            }
        }

        /// <summary>
        /// Called when [top page bar unloaded].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs" /> instance containing the event data.</param>
        protected void OnAlnebexTopPageBarUnloaded(object sender, RoutedEventArgs e)
        {
            // Removes the same three handlers that Loaded registers, so an unloaded bar stops
            // reacting to messages; if the bar is loaded again, Loaded registers them anew.
            MessengerInstance.Unregister<XboxLiveUserSignedInMessage>(this, GamerSignInSignOutHandler);
            MessengerInstance.Unregister<XboxLiveUserSignedOutMessage>(this, GamerSignInSignOutHandler);
            MessengerInstance.Unregister<UserAuthenticatedMessage>(this, OnUserAuthenticated);
        }

        protected void OnAlnebexTopPageBarLoaded(object sender, RoutedEventArgs e)
        {
            // The true argument also delivers messages whose types derive from these message
            // types, and sign-in and sign-out share one handler because both lead to a full
            // rebuild.
            MessengerInstance.Register<XboxLiveUserSignedInMessage>(this, true, GamerSignInSignOutHandler);
            MessengerInstance.Register<XboxLiveUserSignedOutMessage>(this, true, GamerSignInSignOutHandler);
            MessengerInstance.Register<UserAuthenticatedMessage>(this, OnUserAuthenticated);
            if (!DesignerProperties.IsInDesignTool)
            {
                // Fills the slots at once rather than waiting for the first message; skipped in
                // the designer, where the provider is not injected.
                GamerSignInSignOutHandler(null);
            }
        }

        /// <summary>
        /// Always the process-wide default messenger, so registration, removal and any sender of
        /// these messages use one instance.
        /// </summary>
        public GalaSoft.MvvmLight.Messaging.IMessenger MessengerInstance
        {
            get { return Messenger.Default; }
        }

        private void InitializeDesignTimeIcons()
        {
            // Sample picture for design time, loaded from a resource path in a controls assembly
            // into slot 0.
            SetGamerImage(0, new BitmapImage
            {
                UriSource = new Uri("/Microsoft.Xbox.Sample.Controls;component/MasterPage/user.jpg", UriKind.Relative)
            });
        }

        #region Gamer Update
        /// <summary>
        /// Called when [sign in sign out message received].
        /// </summary>
        /// <param name="msg">The message.</param>
        private void GamerSignInSignOutHandler(MessageBase msg)
        {
            // The message content is ignored: any sign-in or sign-out rebuilds every slot from the
            // provider's current list.
            GamerUpdateHelper();
        }

        /// <summary>
        /// Helper function to start the gamer update.
        /// </summary>
        private void GamerUpdateHelper()
        {
            // Slots follow the provider's order; for example, with two gamers, slots 0 and 1 get
            // them and the loop below clears slots 2 and 3.
            int index = 0;
            var gamers = SignedInGamersProvider.SignedInGamersAppOwnerFirst;
            if(gamers != null)
            {
                // Each gamer takes the next index; with more than four gamers, indexes from 4 up
                // match no case in the setters, so those gamers change nothing on screen, though
                // their profiles are still requested.
                foreach (var gamer in gamers)
                {
                    this.UpdateSignedInGamer(index, gamer);
                    ++index;
                }
            }

            // Clears the leftover slots so that a gamer who has signed out does not stay on
            // screen; a null gamer takes the clearing branch of UpdateSignedInGamer.
            while (index < MaxProfileCount)
            {
                this.UpdateSignedInGamer(index, null);
                ++index;
            }
        }

        /// <summary>
        /// Update the user interface for a gamer.
        /// </summary>
        /// <param name="index">The profile index.</param>
        /// <param name="gamer">The gamer.</param>
        private void UpdateSignedInGamer(int index, ISignedInGamer gamer)
        {
            // A gamer who is present but not signed in to Live is handled like an empty slot.
            if (gamer != null && gamer.IsSignedInToLive)
            {
                // The slot index travels in the async state, because GamerProfileIsReady has no
                // other way to know which slot the finished profile belongs to.
                gamer.BeginGetProfile(GamerProfileIsReady, new GamerAsyncState(index, gamer));
                // The gamertag is queued on the dispatcher separately from the profile fetch, so
                // it does not wait for the picture.
                this.Dispatcher.BeginInvoke(() => this.SetGamerTag(index, gamer.Gamertag));
            }
            else
            {
                // Clearing empties the tag, which is shown only for slot 0, and nulls the picture,
                // which for slots 1 to 3 also collapses that slot.
                this.Dispatcher.BeginInvoke(
                    () =>
                    {
                        this.SetGamerTag(index, string.Empty);
                        this.SetGamerImage(index, null);
                    });
            }
        }

        /// <summary>
        /// Handles the IAsyncResult callback from BeginGetProfile().
        /// </summary>
        /// <param name="ar">The result of the operation.</param>
        private void GamerProfileIsReady(IAsyncResult ar)
        {
            // A result without a GamerAsyncState or without a gamer is dropped, and the slot keeps
            // what it showed before.
            GamerAsyncState gamerAsynState = ar.AsyncState as GamerAsyncState;
            if (gamerAsynState != null)
            {
                ISignedInGamer gamer = gamerAsynState.Gamer;
                if (gamer != null)
                {
                    // EndGetProfile completes the fetch on the callback's thread; any exception it
                    // throws is not caught here.
                    GamerProfile gamerProfile = gamer.EndGetProfile(ar);

                    // The picture is read on the UI thread, so the profile is disposed there, once
                    // the bitmap has read its stream.
                    this.Dispatcher.BeginInvoke(
                        () =>
                        {
                            try
                            {
                                Stream stream = gamerProfile.GetGamerPicture();
                                var bitmapImage = new BitmapImage();
                                // BackgroundCreation lets the bitmap be decoded off the UI thread,
                                // while SetSource still reads the stream before the finally block
                                // disposes the profile.
                                bitmapImage.CreateOptions = BitmapCreateOptions.BackgroundCreation;
                                bitmapImage.SetSource(stream);
                                this.SetGamerImage(gamerAsynState.Index, bitmapImage);
                            }
                            finally
                            {
                                // The profile is disposed even when reading the picture throws;
                                // the exception then still propagates out of the dispatched
                                // action.
                                if (gamerProfile != null)
                                {
                                    gamerProfile.Dispose();
                                }
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Sets the name of the gamer tag for the corresponding profile scale.
        /// </summary>
        /// <param name="index">The profile index.</param>
        /// <param name="gamerTag">The gamerTag.</param>
        private void SetGamerTag(int index, string gamerTag)
        {
            // Only index 0 has a gamertag property, so calls for any other index do nothing.
            switch (index)
            {
                case 0:
                    GamerTag0 = gamerTag;
                    break;
            }
        }

        /// <summary>
        /// Sets the image for corresponding profile scale.
        /// </summary>
        /// <param name="index">The profile index.</param>
        /// <param name="image">The image.</param>
        private void SetGamerImage(int index, BitmapImage image)
        {
            // Slot 0 is set without any visibility change; slots 1 to 3 are visible only while
            // they hold a picture, so SetGamerImage(2, null) collapses slot 2. Indexes outside 0
            // to 3 do nothing.
            switch (index)
            {
                case 0:
                    GamerImage0 = image;
                    break;
                case 1:
                    GamerImage1 = image;
                    GamerImage1Visibility = GamerImage1 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;
                case 2:
                    GamerImage2 = image;
                    GamerImage2Visibility = GamerImage2 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;
                case 3:
                    GamerImage3 = image;
                    GamerImage3Visibility = GamerImage3 == null ? Visibility.Collapsed : Visibility.Visible;
                    break;
            }
        }
        #endregion

        private void OnUserAuthenticated(UserAuthenticatedMessage msg)
        {
            // Rebuilds the slots as a sign-in would, then refreshes the logo for the user who has
            // just authenticated.
            GamerUpdateHelper();
            // The provider logo is read again, as in OnApplyTemplate, for the user who has just
            // authenticated.
            var authenticatedUserRepository = IoC.Get<IAuthenticatedUserRepository>();
            // A missing repository, user or URL leaves the logo already shown unchanged.
            if (authenticatedUserRepository != null && authenticatedUserRepository.AuthenticatedUser != null &&
                authenticatedUserRepository.AuthenticatedUser.MvpdLogoUrl != null)
            {
                UpdateMVPDLogo(authenticatedUserRepository.AuthenticatedUser.MvpdLogoUrl);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Reading the logo here lets a user who authenticated before this bar existed get a
            // logo without waiting for a new message.
            var authenticatedUserRepository = IoC.Get<IAuthenticatedUserRepository>();
            if (authenticatedUserRepository != null && authenticatedUserRepository.AuthenticatedUser != null &&
                authenticatedUserRepository.AuthenticatedUser.MvpdLogoUrl != null)
            {
                UpdateMVPDLogo(authenticatedUserRepository.AuthenticatedUser.MvpdLogoUrl);
            }
        }

        private void UpdateMVPDLogo(string url)
        {
            // Queued on the dispatcher so the dependency property is set on the UI thread,
            // whichever thread calls this method.
            this.Dispatcher.BeginInvoke(() => MVPDLogoUrl = url);
        }

        /// <summary>
        /// CLR wrappers over the registered dependency properties; XAML bindings read and write the
        /// properties directly, not through these accessors.
        /// </summary>
        public ImageSource LogoImage
        {
            get
            {
                return GetValue(LogoImageProperty) as ImageSource;
            }
            set
            {
                SetValue(LogoImageProperty, value);
            }
        }

        public string MVPDLogoUrl
        {
            get
            {
                return GetValue(MVPDLogoUrlProperty) as string;
            }
            set
            {
                SetValue(MVPDLogoUrlProperty, value);
            }
        }

        public string PageRightTitle
        {
            get
            {
                return GetValue(PageRightTitleProperty) as string;
            }
            set
            {
                SetValue(PageRightTitleProperty, value);
            }
        }

        public string PageRightSubtitle
        {
            get
            {
                return GetValue(PageRightSubtitleProperty) as string;
            }
            set
            {
                SetValue(PageRightSubtitleProperty, value);
            }
        }

        public string GamerTag0
        {
            get
            {
                return GetValue(GamerTag0Property) as string;
            }
            set
            {
                SetValue(GamerTag0Property, value);
            }
        }

        public BitmapImage GamerImage0
        {
            get
            {
                return GetValue(GamerImage0Property) as BitmapImage;
            }
            set
            {
                SetValue(GamerImage0Property, value);
            }
        }


        public BitmapImage GamerImage1
        {
            get
            {
                return GetValue(GamerImage1Property) as BitmapImage;
            }
            set
            {
                SetValue(GamerImage1Property, value);
            }
        }

        public BitmapImage GamerImage2
        {
            get
            {
                return GetValue(GamerImage2Property) as BitmapImage;
            }
            set
            {
                SetValue(GamerImage2Property, value);
            }
        }

        public BitmapImage GamerImage3
        {
            get
            {
                return GetValue(GamerImage3Property) as BitmapImage;
            }
            set
            {
                SetValue(GamerImage3Property, value);
            }
        }

        /// <summary>
        /// Outside code can only read the slot visibilities; SetGamerImage sets them from whether
        /// the slot holds a picture.
        /// </summary>
        public Visibility GamerImage2Visibility
        {
            get
            {
                return (Visibility)GetValue(GamerImage2VisibilityProperty);
            }
            private set
            {
                SetValue(GamerImage2VisibilityProperty, value);
            }
        }

        public Visibility GamerImage3Visibility
        {
            get
            {
                return (Visibility)GetValue(GamerImage3VisibilityProperty);
            }
            private set
            {
                SetValue(GamerImage3VisibilityProperty, value);
            }
        }

        public Visibility GamerImage1Visibility
        {
            get
            {
                return (Visibility)GetValue(GamerImage1VisibilityProperty);
            }
            private set
            {
                SetValue(GamerImage1VisibilityProperty, value);
            }
        }

        public Visibility GamertagVisibility
        {
            get
            {
                return (Visibility)GetValue(GamertagVisibilityProperty);
            }
            private set
            {
                SetValue(GamertagVisibilityProperty, value);
            }
        }

        public Visibility NuiTopBarVisibility
        {
            get
            {
                return (Visibility)GetValue(NuiTopBarVisibilityProperty);
            }
            private set
            {
                SetValue(NuiTopBarVisibilityProperty, value);
            }
        }

        public bool ExitByBack
        {
            get
            {
                return (bool)GetValue(ExitByBackProperty);
            }
            set
            {
                SetValue(ExitByBackProperty, value);
            }
        }        
    }
}
