namespace ZalsaTia.Controls.Parental
{
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using System;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;


    /// <summary>
    /// Implements a control that displays an image if it is not blocked.
    /// </summary>
    public class AlnebexParentalControlledImage : Control
    {
        private const string ObfuscateState = "ObfuscateState";
        private const string VisibleState = "VisibleState";

        /// <summary>
        /// Set after the first failure and never cleared, so each control instance gets only one
        /// retry in its lifetime.
        /// </summary>
        private bool IsReRequestedImage = false;

        /// <summary>
        /// True after Unloaded cleared the bitmap's UriSource. Loaded uses it to reload the image.
        /// </summary>
        private bool NulledUriSource;

        public const string BlockedImageUri = "/Images/ObfuscatedThumbnail.png";
        public const string MissingImageUri = "/Images/MissingImageThumbnail.png";

        /// <summary>
        /// Initializes a new instance of the <see cref="AlnebexParentalControlledImage"/> class.
        /// </summary>
        public AlnebexParentalControlledImage() 
        {
            this.DefaultStyleKey = typeof(AlnebexParentalControlledImage);

            this.Loaded += new RoutedEventHandler(AlnebexParentalControlledImage_Loaded);
            this.Unloaded += new RoutedEventHandler(AlnebexParentalControlledImage_Unloaded);
        }

        // Handles a case where memory-cached images might be available if their corresponding original BitmapImage objects is created again (using the same URI).
        // It's the OpenThreadAsync that actually is problematic, and cannot be disabled except in this one case, where we change URI's in mid-stream of navigation.
        void AlnebexParentalControlledImage_Loaded(object sender, RoutedEventArgs e)
        {
            BitmapImage img = (this.ThumbnailSource as BitmapImage);
            // If the control comes back after being unloaded, the bitmap was emptied, so the image
            // is requested again from Thumbnail.
            if (img != null && NulledUriSource && this.Thumbnail != null)
            {
                ThumbnailPropertyChanged(this, new DependencyPropertyChangedEventArgs());
            }
            // Release the listeners of the previous asynchronous image load.
            HookupOffthreadImageListeners(img, false);
        }

        // Releases the BitmapImage when it is no longer used, to reduce the number of memory-cached textures.
        void AlnebexParentalControlledImage_Unloaded(object sender, RoutedEventArgs e)
        {
            BitmapImage img = (this.ThumbnailSource as BitmapImage);
            if (img != null)
            {
                // When the control is unloaded, zero out the source uri to allow garbage collection
                // of the underlying bits. This mitigates crashes in degraded memory conditions.
                img.UriSource = null;
                NulledUriSource = true;
            }
            // Unsubscribe the event handlers as the object is about to be released.
            HookupOffthreadImageListeners(img, false);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            SetState();

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Handler for Blocked Changed event. This method is called from the attached 
        /// property implementation in the <see cref="ParentalControlProperties"/> class.
        /// </summary>
        /// <param name="d">The item that has changed.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnIsBlockedPropertyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Ignores a change to null, because SelectImageToLoad reads IsBlocked.Value and cannot
            // load with no decision.
            if (e.NewValue != e.OldValue && e.NewValue != null)
            {
                ((AlnebexParentalControlledImage)d).LoadNewImage();
                ((AlnebexParentalControlledImage)d).SetState();
            }
        }

        /// <summary>
        /// Changes the state in accordance with <see cref="IsBlocked"/> property.
        /// </summary>
        private void SetState()
        {
            if (this.IsBlocked != null)
            {
                string newState = VisibleState;

                if (this.IsBlocked.Value)
                {
                    newState = ObfuscateState;
                }
                // The state change is posted to the dispatcher because this method is also reached
                // from image load callbacks.
                global::Microsoft.Xbox.Samples.Video.Common.Helpers.DispatcherHelper.BeginInvoke(() =>
                {
                    VisualStateManager.GoToState(this, newState, true);
                });
            }
        }

        #region IsBlocked dependency property implementation

        /// <summary>
        /// Gets or sets property signalling whether the content is blocked or is ready to be shown. 
        /// </summary>
        public bool? IsBlocked
        {
            get { return (bool?)GetValue(IsBlockedProperty); }
            set { SetValue(IsBlockedProperty, value); }
        }

        /// <summary>
        /// <c>DependencyProperty</c> implementation for the <see cref="IsBlocked"/> property.
        /// </summary>
        public static readonly DependencyProperty IsBlockedProperty =
            DependencyProperty.Register(
                "IsBlocked",
                typeof(bool?),
                typeof(AlnebexParentalControlledImage),
                new PropertyMetadata(null, OnIsBlockedPropertyPropertyChanged));

        #endregion

        #region Image Load/Overlay Implementation

        #region DependencyProperty Thumbnail

        /// <summary>
        /// Gets or sets image URI to be loaded 
        /// </summary>
        public Uri Thumbnail
        {
            get { return (Uri)GetValue(ThumbnailProperty); }
            set { SetValue(ThumbnailProperty, value); }
        }

        /// <summary>
		/// URI of the Image to be displayed.
        /// </summary>
        public static DependencyProperty ThumbnailProperty =
            DependencyProperty.Register("Thumbnail"
            , typeof(Uri)
            , typeof(AlnebexParentalControlledImage)
            ,
                new PropertyMetadata(
                    new PropertyChangedCallback(ThumbnailPropertyChanged)));

        #endregion

        #region DependencyProperty ThumnailSource

        /// <summary>
        /// Gets or sets actual image source to be displayed.
        /// </summary>
        public ImageSource ThumbnailSource
        {
            get { return (ImageSource)GetValue(ThumbnailSourceProperty); }
            set { SetValue(ThumbnailSourceProperty, value); }
        }

        /// <summary>
		/// Image Source that is to be displayed
        /// </summary>
        public static DependencyProperty ThumbnailSourceProperty =
            DependencyProperty.Register("ThumbnailSource",
                typeof(ImageSource),
                typeof(AlnebexParentalControlledImage),
                    new PropertyMetadata(null));

        #endregion

        #region DependencyProperty Stretch

        /// <summary>
        /// Gets/Sets the <c>Stretch</c> of the image element inside control.
        /// </summary>
        public Stretch Stretch
        {
            get { return (Stretch)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        /// <summary>
		/// Dependency Property implementation for the <c>Stretch</c> property of image element.
        /// </summary>
        public static DependencyProperty StretchProperty =
            DependencyProperty.Register(
            "Stretch",
            typeof(Stretch),
            typeof(AlnebexParentalControlledImage),
                new PropertyMetadata(Stretch.Uniform));

        #endregion

        #region Image Event Handlers

        /// <summary>
        /// Event handler to handle changes in the <c>Thumbnail</c> dependency
        ///  property of the object to which the event handler is attached to.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void ThumbnailPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            AlnebexParentalControlledImage self = sender as AlnebexParentalControlledImage;
            if (self != null)
            {
                self.LoadNewImage();
            }
        }

        /// <summary>
        /// Loads new image to be displayed.
        /// </summary>
        private void LoadNewImage()
        {
            // LoadNewImage is a no-op until both inputs are known, so a Thumbnail set before
            // IsBlocked waits for the IsBlocked change to load it.
            if (this.IsBlocked != null && this.Thumbnail != null)
            {
                // Request the image
                this.RequestImage(this.Thumbnail);
                NulledUriSource = false;
            }
        }

        // This and IsReRequestedImage are used to handle a situation where the Image won't load due to a network error. In this case
        // we retry after 6s. If that fails again, we just give up with a missing image
        private static void ReRequestImage(AlnebexParentalControlledImage image, Uri imageUri)
        {
            image.RequestImage(imageUri);
        }

        // avoid adding reentrancy stuff as long as IsReRequestedImage works!
        private void RequestImage(Uri imageToLoad)
        {
            // Create the bitmapimage
            BitmapImage image = SelectImageToLoad(imageToLoad);
            // BackgroundCreation decodes off the UI thread. ImageOpened or ImageFailed then
            // reports the result.
            image.CreateOptions = BitmapCreateOptions.BackgroundCreation;

            // Hook up the newly created bitmap image to the necessary result events.
            HookupOffthreadImageListeners(image, true);

            BitmapImage oldImage = this.ThumbnailSource as BitmapImage;
            // A previous bitmap still loading is released first, so its late result cannot retry
            // or replace the new image.
            HookupOffthreadImageListeners(oldImage, false);
            // The previous bitmap's source is dropped so its decoded bits can be collected before
            // the new one is set.
            if (oldImage != null && oldImage.UriSource != null)
            {
                oldImage.UriSource = null;
            }

            // Finally, set the ImageSource property, which is the actual ImageSource the image element
            // would render..
            ThumbnailSource = image;
        }

        private BitmapImage SelectImageToLoad(Uri imageToLoad)
        {

            // This instance is always replaced by one of the two branches below.
            BitmapImage image = new BitmapImage();

            // IsBlocked must be non-null here. Both callers of LoadNewImage check it first.
            if (!this.IsBlocked.Value)
            {
                // Not blocked by parental controls
                image = new BitmapImage(imageToLoad);
            }
            else
            {
                // Blocked by parental controls load the blocked image
                // Double check the XAPs are being sent correctly
                image = new BitmapImage(new Uri(BlockedImageUri, UriKind.Relative));
            }

            return image;
        }

        /// <summary>
        /// Subscribes or un-subscribes event handlers for OpenThreadAsync image load results. 
        /// </summary>
        /// <param name="image">Created image used to fetch images async.</param>
        /// <param name="hook">Indicates whether to subscribe or unsubscribe.</param>
        private void HookupOffthreadImageListeners(BitmapImage image, bool hook)
        {
            if (image == null)
            {
                return;
            }

            if (hook)
            {
                // Handlers are removed again when the load result arrives and on Loaded and
                // Unloaded, so a finished bitmap does not keep a reference to this control.
                image.ImageFailed += new EventHandler<ExceptionRoutedEventArgs>(
                    offthreadImage_ImageFailed);
                image.ImageOpened += new EventHandler<RoutedEventArgs>(
                    offthreadImage_ImageOpened);
            }
            else
            {
                image.ImageFailed -= new EventHandler<ExceptionRoutedEventArgs>(
                    offthreadImage_ImageFailed);
                image.ImageOpened -= new EventHandler<RoutedEventArgs>(
                    offthreadImage_ImageOpened);
            }
        }

        /// <summary>
        /// Once OpenThreadAsync succeeds, sets the desired ImageSource and the 
        /// display state.
        /// </summary>
        /// <param name="sender">BitmapImage fetching the source.</param>
        /// <param name="e">RoutedEventArgs</param>
        private void offthreadImage_ImageOpened(object sender, RoutedEventArgs e)
        {
            HookupOffthreadImageListeners(sender as BitmapImage, false);
            SetState();
        }

        /// <summary>
        /// Toggles the display to show static image, if OpenThreadAsync fails.
        /// </summary>
        /// <param name="sender">BitmapImage fetching the source.</param>
        /// <param name="e">ExceptionRoutedEventArgs</param>
        private void offthreadImage_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            HookupOffthreadImageListeners(sender as BitmapImage, false);
            // The first failure schedules a retry after 6 seconds. The retry reads Thumbnail at
            // that time, so it picks up a URI changed in the meantime.
            if (!IsReRequestedImage)
            {
                // Retry the Image URI later to handle network errors.
                Microsoft.Xbox.Samples.Video.Common.Helpers.DispatcherTimerHelper.On(TimeSpan.FromSeconds(6), () => ReRequestImage(this, Thumbnail));
            }
            else
            {
                // The image could not be fetched again, so show the missing image placeholder.
                BitmapImage image = new BitmapImage(new Uri(MissingImageUri, UriKind.Relative));
                ThumbnailSource = image;
            }

            // Set after both branches, so a second failure shows the missing image placeholder.
            IsReRequestedImage = true;
        }

        #endregion

        #endregion
    }
}
