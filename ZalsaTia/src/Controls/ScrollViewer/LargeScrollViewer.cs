/*
 * A templated control that shows a list of strings as a stack of wrapping text blocks inside a
 * scroll viewer taken from its template. OnApplyTemplate finds the two named parts and then runs
 * the same rebuild that replacing TextBlocks triggers, so the text appears whichever of the two
 * happens first. Focus given to the control is handed on to the inner scroll viewer.
 */
namespace ZalsaTia.Controls.ScrollViewer
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.Xbox.Controls;

    public class LargeScrollViewer : Control
    {
        public static DependencyProperty TextBlocksProperty = DependencyProperty.Register(
            "TextBlocks",
            typeof(List<string>),
            typeof(LargeScrollViewer),
            new PropertyMetadata(TextBlocksPropertyChanged));
 
        /// <summary>
        /// Both parts are filled only by OnApplyTemplate, and each stays null if the template has
        /// no part of that name and type.
        /// </summary>
        public StackPanel textBlockContainer;
        public NuiScrollViewer nuiScrollViewer;

        public LargeScrollViewer()
        {
            this.DefaultStyleKey = typeof(LargeScrollViewer);
            this.GotFocus += OnGotFocus;
        }

        /// <summary>
        /// Relies on nuiScrollViewer having been found by OnApplyTemplate.
        /// </summary>
        private void OnGotFocus(object sender, EventArgs e)
        {
            this.nuiScrollViewer.Focus();
        }

        /// <summary>
        /// Rebuilds every block when the list is replaced, and again when the template is applied;
        /// a null list leaves the old blocks in place.
        /// </summary>
        public static void TextBlocksPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var largeScrollViewer = sender as LargeScrollViewer;
            if (largeScrollViewer != null)
            {
                // The container comes from OnApplyTemplate; a list set before that is shown once
                // the template is applied.
                if (largeScrollViewer.TextBlocks != null && largeScrollViewer.textBlockContainer != null)
                {
                    // Clearing first matters because the rebuild runs on each list replacement and
                    // again on template application. Without it, each run would append another
                    // copy of the blocks.
                    largeScrollViewer.textBlockContainer.Children.Clear();
                    foreach (string blockText in largeScrollViewer.TextBlocks)
                    {
                        var tb = new TextBlock { Text = blockText };
                        tb.TextWrapping = TextWrapping.Wrap;
                        tb.Style = Application.Current.Resources["LargeScrollViewerBodyStyle"] as Style;
                        largeScrollViewer.textBlockContainer.Children.Add(tb);
                    }
                }
            }
        }

        /// <summary>
        /// The change callback fires only when a different list is set, so adding to the list
        /// already set does not rebuild the blocks.
        /// </summary>
        public List<string> TextBlocks
        {
            get { return (List<string>)this.GetValue(TextBlocksProperty); }
            set { this.SetValue(TextBlocksProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            this.textBlockContainer = this.GetTemplateChild("TextBlockContainer") as StackPanel;
            this.nuiScrollViewer = this.GetTemplateChild("NuiScrollViewer") as NuiScrollViewer;
            // Empty event args are enough, because the handler reads TextBlocks from the control
            // rather than from the args.
            TextBlocksPropertyChanged(this, new DependencyPropertyChangedEventArgs());
            base.OnApplyTemplate();
        }
    }
}
