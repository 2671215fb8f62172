/*
 * Content control that picks a view for whatever item view model is placed in it. When content
 * changes, it tests the content against seven item view-model types in a fixed order. It then uses
 * the template for the matching view type, which a subclass supplies. Templates are generated from
 * XAML text and kept in a static cache shared by every instance and subclass, so each view type is
 * parsed once. The control stays disabled while it holds no content. When it takes focus itself,
 * it hands gamepad focus to its first child control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using System.Windows.Markup;
using System.Windows.Input;
using System.ComponentModel;

namespace ZalsaTia.UI.SharedItemViews
{
    public abstract class VideoDataTemplateSelector : ContentControl
    {
        /// <summary>
        /// Keyed by view type, not by view-model type, so several view models that map to one view
        /// share a single template; being static, entries live as long as the type.
        /// </summary>
        private static readonly Dictionary<Type, DataTemplate> dataTemplateCache = new Dictionary<Type, DataTemplate>();

        /// <summary>
        /// Each subclass returns the view type to show for the matching item view model; one view
        /// type may serve several of these properties.
        /// </summary>
        protected abstract Type TopicVideoItemViewType { get; }
        protected abstract Type TopicItemViewType { get; }
        protected abstract Type ShowItemViewType { get; }
        protected abstract Type EpisodeItemViewType { get; }
        protected abstract Type ClipItemViewType { get; }
        protected abstract Type FeaturedItemViewType { get; }
        protected abstract Type BookmarkItemViewType { get; }

        #region Constructor

        protected VideoDataTemplateSelector()
        {
            // Control should disabled until content is set.
            IsEnabled = false;

            // Set focus.
            GotFocus += (VideoDataTemplateSelector_GotFocus);
        }

        #endregion Constructor

        #region Protected methods

        /// <summary>
        /// Tests run in order and the first match wins; because a match also accepts derived types,
        /// a view model deriving from an earlier-listed type gets that earlier template, and
        /// content matching none is left with a null template.
        /// </summary>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            // Enable or disable the control.
            IsEnabled = (newContent != null);

            // Set ContentTemplate according to content type.
            this.ContentTemplate = null;
            if (IsItemOfType(newContent, typeof(ZalsaTia.UI.SharedItemViews.Video.EpisodeItemViewModel)))
            {
                this.ContentTemplate = GetDataTemplate(this.EpisodeItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(ZalsaTia.UI.SharedItemViews.Video.ClipItemViewModel)))
            {
                this.ContentTemplate = GetDataTemplate(this.ClipItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(ZalsaTia.UI.SharedItemViews.Show.ShowItemViewModel)))
            {
                this.ContentTemplate = GetDataTemplate(this.ShowItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(ZalsaTia.UI.SharedItemViews.Topic.TopicItemViewModel)))
            {
                this.ContentTemplate = GetDataTemplate(this.TopicItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(ZalsaTia.UI.SharedItemViews.Video.TopicVideoItemViewModel)))
            {
                this.ContentTemplate = GetDataTemplate(this.TopicVideoItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(ZalsaTia.UI.SharedItemViews.Featured.FeaturedItemViewModel)))
            {
                this.ContentTemplate = GetDataTemplate(this.FeaturedItemViewType);
            }
            else if (IsItemOfType(newContent, typeof(ZalsaTia.UI.SharedItemViews.Bookmark.BookmarkItemViewModel)))
            {
                this.ContentTemplate = GetDataTemplate(this.BookmarkItemViewType);
            }

            // The template is already chosen when the base handler runs for the new content.
            base.OnContentChanged(oldContent, newContent);
        }

        /// <summary>
        /// True when the content's runtime type is expectedType or derives from or implements it;
        /// null content never matches.
        /// </summary>
        protected bool IsItemOfType(object content, Type expectedType)
        {
            if (content == null)
	            return false;

            if (expectedType.IsAssignableFrom(content.GetType()))
            {
                return true;
            }

            // In design environments, required types may be in a different assembly.
            // Compare names instead of types directly.
            if (DesignerProperties.IsInDesignTool && content.GetType().Name == expectedType.Name)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the template only on the first request for a view type; later calls with the
        /// same type return that same DataTemplate instance.
        /// </summary>
        public static DataTemplate GetDataTemplate(Type viewType)
        {
            DataTemplate dataTemplate = null;

            // Check the cache to see if we have a suitable DataTemplate for this model type.
            // Models can belong to many different different assemblies, so we have
            // to evaluate the actual types here, without relying on 'is' or typeof.
            if (!dataTemplateCache.TryGetValue(viewType, out dataTemplate))
            {
                // Create a new datatemplate from the given viewtype and cache it.
                dataTemplateCache[viewType] = dataTemplate = GetNewDataTemplate(viewType);
            }

            return dataTemplate;
        }

        static protected DataTemplate GetNewDataTemplate(Type viewType)
        {
            // Keeps only the simple assembly name, the text before the first comma, e.g.
            // "Foo.Views, Version=..., Culture=neutral" gives "Foo.Views", which is the form the
            // clr-namespace mapping expects.
            string viewAssemblyName = viewType.Assembly.FullName.Split(new[] { ',' })[0];

            // The XAML maps a prefix to the view's namespace and assembly and holds a single
            // element of the view type whose ViewModel is bound to the item itself; if the view
            // type cannot be built from XAML this way, the load fails here.
            DataTemplate dataTemplate = (DataTemplate)XamlReader.Load(@"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
                                xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
                                xmlns:SharedItemViews=""clr-namespace:" + viewType.Namespace + @";assembly=" + viewAssemblyName + @""">
                    <SharedItemViews:" + viewType.Name + @" ViewModel=""{Binding}"" />
                </DataTemplate>");

            return dataTemplate;
        }

        #endregion Protected methods


        #region Event Handlers
        /// <summary>
        /// Since GotFocus is routed, this checks that the control itself, not a descendant, holds
        /// focus, then moves gamepad focus to the first child Control in the visual tree; with no
        /// such child nothing happens.
        /// </summary>
        void VideoDataTemplateSelector_GotFocus(object sender, RoutedEventArgs e)
        {
            Control control = VisualTreeQueryHelper.FindFirstChild<Control>(this);
            if (control != null && FocusManager.GetFocusedElement() == this)
            {
                GamePadFocusManager.FocusOn(control);
            }
        }
        #endregion Event Handlers
    }
}
