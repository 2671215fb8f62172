// Stand-in for the Xbox 360 console's smaller Microsoft.Xbox.Controls: NuiScrollViewer, TransitioningContentControl, Legend (the controller legend), GridFocusHelper and IVuiElementHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Controls
{
    /// <summary>
    /// A scroll viewer the Kinect cursor can scroll.
    /// </summary>
    public class NuiScrollViewer : ContentControl
    {
    }

    /// <summary>
    /// Shows one item of ItemsSource at a time through ContentTemplate; IncrementDisplayItemBy
    /// moves (round) to another and returns its index.
    /// </summary>
    public class TransitioningContentControl : ContentControl
    {
        private readonly ContentPresenter presenter = new ContentPresenter();
        private int index = -1;

        public TransitioningContentControl()
        {
            this.Content = this.presenter;
        }

        public event RoutedEventHandler ContentPopulated;

        public IList ItemsSource { get; set; }

        public ContentPresenter GetSelectedContent()
        {
            return this.presenter.Content == null ? null : this.presenter;
        }

        public int IncrementDisplayItemBy(int count)
        {
            if (this.ItemsSource == null || this.ItemsSource.Count == 0)
            {
                return 0;
            }

            int n = this.ItemsSource.Count;
            this.index = (((this.index < 0 ? 0 : this.index + count) % n) + n) % n;
            this.presenter.ContentTemplate = this.ContentTemplate;
            this.presenter.Content = this.ItemsSource[this.index];
            if (this.ContentPopulated != null)
            {
                this.ContentPopulated(this, new RoutedEventArgs());
            }

            return this.index;
        }
    }

    /// <summary>
    /// The controller legend: the text shown for the Y button, kept on the element given.
    /// </summary>
    public static class Legend
    {
        public static readonly DependencyProperty YButtonTextProperty = DependencyProperty.RegisterAttached(
            "YButtonText", typeof(string), typeof(Legend), null);

        public static string GetYButtonText(UIElement element)
        {
            return element == null ? null : (string)element.GetValue(YButtonTextProperty);
        }

        /// <summary>
        /// Nothing happens when there is no element (no root visual yet).
        /// </summary>
        public static void SetYButtonText(UIElement element, string value)
        {
            if (element != null)
            {
                element.SetValue(YButtonTextProperty, value);
            }
        }
    }

    /// <summary>
    /// Moves the focus between the buttons of a grid (with no layout, nothing to do here).
    /// </summary>
    public class GridFocusHelper
    {
        public GridFocusHelper(Grid grid)
        {
            this.Grid = grid;
        }

        public Grid Grid { get; private set; }
    }

    /// <summary>
    /// A control that tells the voice bar whether an element inside it takes voice commands.
    /// </summary>
    public interface IVuiElementHost
    {
        bool IsElementVuiActive(DependencyObject element, IList<DependencyObject> parentPath, int iHost);
    }
}
