/*
 * A master page control that adds right-side title and subtitle text, gamertag and NUI top bar
 * visibility, and a back-exit flag as dependency properties, so XAML styles and bindings can set
 * them. Each CLR property only wraps GetValue and SetValue on its registered field. The two
 * visibility properties have private CLR setters, but their public registered fields still let
 * other code call SetValue on them.
 */
namespace ZalsaTia.Controls.MasterPage
{
    using Microsoft.Xbox.Samples.Video.Controls.MasterPage;
    using System.Windows;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Services;
    using XControls = Microsoft.Xbox.Controls;

    public class AlnebexMasterPage : MasterPage
    {
        #region Local Variables

        /// <summary>
        /// Defaults to null. The getter reads it with "as string", so any stored value that is not
        /// a string also reads back as null.
        /// </summary>
        public static readonly DependencyProperty PageRightTitleProperty =
            DependencyProperty.Register("PageRightTitle", typeof(string), typeof(AlnebexMasterPage), new PropertyMetadata(null));
        
        public static readonly DependencyProperty PageRightSubtitleProperty =
            DependencyProperty.Register("PageRightSubtitle", typeof(string), typeof(AlnebexMasterPage), new PropertyMetadata(null));
        
        /// <summary>
        /// Starts Collapsed, so the gamertag stays hidden until something sets this property.
        /// </summary>
        public static readonly DependencyProperty GamertagVisibilityProperty =
            DependencyProperty.Register("GamertagVisibility", typeof(Visibility), typeof(AlnebexMasterPage), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Unlike the gamertag, the NUI top bar starts Visible.
        /// </summary>
        public static readonly DependencyProperty NuiTopBarVisibilityProperty =
            DependencyProperty.Register("NuiTopBarVisibility", typeof(Visibility), typeof(AlnebexMasterPage), new PropertyMetadata(Visibility.Visible));
        
        /// <summary>
        /// Defaults to false. The class itself never reads this flag, so any behaviour tied to it
        /// lies in templates or callers.
        /// </summary>
        public static readonly DependencyProperty ExitByBackProperty =
            DependencyProperty.Register("ExitByBack", typeof(bool), typeof(AlnebexMasterPage), new PropertyMetadata(false));
        
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the page right title.
        /// </summary>
        public string PageRightTitle
        {
            get { return GetValue(PageRightTitleProperty) as string; }
            set { SetValue(PageRightTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the page right subtitle.
        /// </summary>
        public string PageRightSubtitle
        {
            get { return GetValue(PageRightSubtitleProperty) as string; }
            set { SetValue(PageRightSubtitleProperty, value); }
        }

        /// <summary>
        /// Gets the visibility of the gamertag.
        /// </summary>
        public Visibility GamertagVisibility
        {
            // Unboxes the stored value. This is valid because the property was registered as
            // Visibility with a Visibility default.
            get { return (Visibility)GetValue(GamertagVisibilityProperty); }
            private set { SetValue(GamertagVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the nui top bar visibility.
        /// </summary>
        public Visibility NuiTopBarVisibility
        {
            get { return (Visibility)GetValue(NuiTopBarVisibilityProperty); }
            private set { SetValue(NuiTopBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether exit the masterpage automatically.
        /// </summary>
        public bool ExitByBack
        {
            get { return (bool)GetValue(ExitByBackProperty); }
            set { SetValue(ExitByBackProperty, value); }
        }

        #endregion

        public AlnebexMasterPage()
            :base()
        {
            // Setting the key to this type makes the framework apply the default style keyed on
            // AlnebexMasterPage rather than the base MasterPage style.
            this.DefaultStyleKey = typeof(AlnebexMasterPage);
        }
    }
}
