/*
 * Shows one item of ItemsSource at a time through the templated TransitioningContentControl,
 * advancing automatically every five seconds and letting the left thumbstick step through items
 * while the control has focus. Changes to ItemsSource and ItemTemplate both lead to
 * InitializeAnimation, which builds AllStates with one SelectedItemIndicator per item. Each later
 * SelectedIndex write clears those indicators and marks the matching one. The rotation timer is
 * created on the first ItemsSource change that is not skipped, and is then started and stopped by
 * Loaded, Unloaded and focus. Focus, mouse and Kinect modality events share the FocusBorder
 * visibility, and most display work waits until OnApplyTemplate has found the template parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Input;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Controls.Vui;

namespace Microsoft.Xbox.Samples.Video.Controls.Rotator
{
    [TemplatePart(Name = "EmptyMessageTextBlock", Type = typeof(TextBlock))]
    [TemplatePart(Name = "FocusBorder", Type = typeof(Border))]
    [TemplatePart(Name = "TransitionControl", Type = typeof(TransitioningContentControl))]
    public class ItemsControlRotator : Control, IVuiElementHost, IDoNotRegister
    {
        public static readonly DependencyProperty EmptyMessageTextProperty =
            DependencyProperty.Register("EmptyMessageText", typeof(string), typeof(ItemsControlRotator), new PropertyMetadata(null));

        public static readonly DependencyProperty EmptyMessageKeyProperty =
            DependencyProperty.Register("EmptyMessageKey", typeof(string), typeof(ItemsControlRotator), new PropertyMetadata(null));

        /// <summary>
        /// A non-null new template triggers InitializeAnimation; the template is copied into the
        /// transition control only in OnApplyTemplate.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(ItemsControlRotator), new PropertyMetadata(null, OnItemTemplatePropertyChanged));

        /// <summary>
        /// Typed as IList so the code can read Count and compare old and new lengths in the change
        /// callback.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IList), typeof(ItemsControlRotator), new PropertyMetadata(null, OnItemsSourcePropertyChanged));

        /// <summary>
        /// Holds one SelectedItemIndicator per item, in item order, and is replaced wholesale by
        /// InitializeAnimation.
        /// </summary>
        public static readonly DependencyProperty AllStatesProperty =
            DependencyProperty.Register("AllStates", typeof(IList), typeof(ItemsControlRotator), new PropertyMetadata(null));

        /// <summary>
        /// These strings must match the TemplatePart names declared on the class, or the lookups in
        /// OnApplyTemplate return null.
        /// </summary>
        private const string TransitionControlName = "TransitionControl";
        private const string EmptyMessageTextBlockName = "EmptyMessageTextBlock";
        private const string FocusBorderName = "FocusBorder";

        /// <summary>
        /// Protected so derived rotators can drive the displayed item themselves.
        /// </summary>
        protected TransitioningContentControl transitioningContentControl;

        private TextBlock emptyMessageTextBlock;
        private Border focusBorder;
        private bool hasMouseOver;
        /// <summary>
        /// Index into AllStates, kept in step with the item the transition control is showing.
        /// </summary>
        private int _selectedIndex;
        private bool thumbStickDirectionHeld;
        /// <summary>
        /// Tick count of the first immediate step of a thumbstick hold; the 500 ms delay before
        /// repeating is measured from here.
        /// </summary>
        private long ticksWhenHeldStarted;
        /// <summary>
        /// Zero means no repeat has fired yet in the current hold, which selects the 500 ms branch
        /// instead of the 200 ms one.
        /// </summary>
        private long ticksWhenLastHeldIncrement;
        private bool _hasFocus;
        /// <summary>
        /// Starts true so the very first tilt past the dead zone steps at once.
        /// </summary>
        private bool thumbStickReset = true;

        public ItemsControlRotator()
        {
            DefaultStyleKey = typeof(ItemsControlRotator);

            GotFocus += ItemsRotator_GotFocus;
            LostFocus += ItemsRotator_LostFocus;
            Loaded += ItemsControlRotator_Loaded;
            Unloaded += ItemsControlRotator_Unloaded;
            // Hooked in the constructor, unlike the thumbstick handler, because it is a virtual
            // hook for derived rotators and does nothing here.
            GamePadButtonDown += ItemsControlRotator_GamePadButtonDown;
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            // Setting this does not move the displayed item; it only updates the indicators. For
            // example, with three items, setting 2 clears all three and marks the third.
            set
            {
                _selectedIndex = value;
                SetSelectedStateItem();
            }
        }

        public string EmptyMessageText
        {
            get { return (string)GetValue(EmptyMessageTextProperty); }
            set { SetValue(EmptyMessageTextProperty, value); }
        }

        public string EmptyMessageKey
        {
            get { return (string)GetValue(EmptyMessageKeyProperty); }
            set { SetValue(EmptyMessageKeyProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return GetValue(ItemTemplateProperty) as DataTemplate; }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public IList ItemsSource
        {
            get { return GetValue(ItemsSourceProperty) as IList; }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public IList AllStates
        {
            get { return GetValue(AllStatesProperty) as IList; }
            set { SetValue(AllStatesProperty, value); }
        }

        public bool HasFocus
        {
            get
            {
                return _hasFocus;
            }

            set
            {
                _hasFocus = value;

                // The timer pauses while focused so the item the user is on does not rotate away;
                // it is null until an ItemsSource is set.
                if (RotationTimer != null)
                {
                    if (_hasFocus)
                    {
                        RotationTimer.Stop();
                    }
                    else
                    {
                        RotationTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Null until an ItemsSource change creates it outside the designer; every user checks for
        /// null.
        /// </summary>
        private DispatcherTimer RotationTimer { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            emptyMessageTextBlock = GetTemplateChild(EmptyMessageTextBlockName) as TextBlock;
            focusBorder = GetTemplateChild(FocusBorderName) as Border;
            transitioningContentControl = GetTemplateChild(TransitionControlName) as TransitioningContentControl;

            if (emptyMessageTextBlock != null)
            {
                // A null ItemsSource collapses the message; it appears only for a real list with
                // zero items.
                emptyMessageTextBlock.Visibility = ItemsSource != null && ItemsSource.Count == 0
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }

            if (transitioningContentControl != null)
            {
                transitioningContentControl.ContentTemplate = ItemTemplate;
                // The handler removes itself after its first call, so only the first population is
                // seen.
                transitioningContentControl.ContentPopulated += TransitioningContentControl_ContentPopulated;
            }
        }

        /// <summary>
        /// Empty virtual hook that derived rotators can override to react to gamepad buttons.
        /// </summary>
        public virtual void ItemsControlRotator_GamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
        }

        public virtual bool IsElementVuiActive(DependencyObject element, IList<DependencyObject> parentPath, int iHost)
        {
            // Assumes the template has been applied; a null transitioning control here throws.
            var selectedContent = transitioningContentControl.GetSelectedContent();

            // Voice input counts as active whenever the transition control currently has selected
            // content.
            return selectedContent != null;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            SetBorderVisibility(Visibility.Visible);
            hasMouseOver = true;
        }

        /// <summary>
        /// Unlike OnMouseLeave, this hides the border even while the control has focus.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            SetBorderVisibility(Visibility.Collapsed);
            hasMouseOver = false;
        }

        /// <summary>
        /// Border stays visible on leave while focused, since focus also shows it.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            if (!HasFocus)
            {
                SetBorderVisibility(Visibility.Collapsed);
            }

            hasMouseOver = false;
        }

        /// <summary>
        /// Template part may be absent; the call is then ignored.
        /// </summary>
        protected void SetBorderVisibility(Visibility visibility)
        {
            if (focusBorder != null)
            {
                focusBorder.Visibility = visibility;
            }
        }

        protected virtual void ItemsRotator_GotFocus(object sender, RoutedEventArgs e)
        {
            // Setting HasFocus stops the rotation timer before focus is handed on.
            HasFocus = true;
            SetBorderVisibility(Visibility.Visible);

            if (transitioningContentControl != null)
            {
                var selectedContent = transitioningContentControl.GetSelectedContent();

                if (selectedContent != null)
                {
                    // Focus is passed down to the displayed item so gamepad input acts on it
                    // rather than on the rotator.
                    GamePadFocusManager.FocusOn(selectedContent);
                }
            }
        }

        protected virtual void ItemsRotator_LostFocus(object sender, RoutedEventArgs e)
        {
            // Clearing HasFocus restarts the timer if it already exists.
            HasFocus = false;
            SetBorderVisibility(Visibility.Collapsed);
        }

        private static void OnItemTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rotator = d as ItemsControlRotator;
            var template = e.NewValue as DataTemplate;

            // A null template is ignored; the current AllStates and selection are kept.
            if (rotator != null && template != null)
            {
                rotator.InitializeAnimation();
            }
        }

        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A new list with the same count as the old one is treated as unchanged: no reset, no
            // empty-message update, and the timer already exists.
            if (e.OldValue != null && e.NewValue != null && ((IList)e.OldValue).Count == ((IList)e.NewValue).Count)
            {
                return;
            }

            // Example: replacing a 3-item list with a 5-item list passes the guard above, rebuilds
            // AllStates and resets SelectedIndex to 0; a null to list change also passes.
            var source = d as ItemsControlRotator;
            var newItems = e.NewValue as IList;

            if (source != null && newItems != null)
            {
                source.InitializeAnimation();

                // Before the template is applied this part is null; OnApplyTemplate sets the
                // visibility later instead.
                if (source.emptyMessageTextBlock != null)
                {
                    source.emptyMessageTextBlock.Visibility = source.ItemsSource != null && source.ItemsSource.Count == 0
                        ? Visibility.Visible
                        : Visibility.Collapsed;
                }
            }

            // source is used without a null check; this callback is only registered on
            // ItemsControlRotator so the cast always succeeds.
            if (!DesignerProperties.IsInDesignTool && source.RotationTimer == null)
            {
                // The timer is created once per control and captured, so later ItemsSource changes
                // reuse it.
                source.RotationTimer = DispatcherTimerHelper.RepeatEvery(TimeSpan.FromSeconds(5), () =>
                {
                    // Checked on each tick, since focus, source and template can change after the
                    // timer is created.
                    if (source.transitioningContentControl == null || source.HasFocus || source.ItemsSource == null)
                    {
                        return;
                    }

                    // Rotation pauses while voice input is actively listening, so the item does
                    // not change under the speaker.
                    if (VuiBar.Current != null && VuiBar.Current.IsActiveListening)
                    {
                        return;
                    }

                    // Skip rotation while the control is detached from the visual tree or hosted
                    // under a different root, e.g. a popup.
                    var topParent = GetTopParent(source);
                    var rootVisual = Application.Current.RootVisual;

                    if (topParent != rootVisual)
                    {
                        return;
                    }

                    // TransformToVisual throws ArgumentException when the two elements share no
                    // tree; that tick is simply skipped.
                    try
                    {
                        // x is the control's left edge in root coordinates.
                        var x = source.TransformToVisual(rootVisual).Transform(new Point(0, 0)).X;

                        // Only rotate while the control is on screen
                        if (x >= 0 && x < rootVisual.RenderSize.Width)
                        {
                            // IncrementDisplayItemBy returns the new index, and assigning it
                            // updates the selected indicator to match.
                            source.SelectedIndex = source.transitioningContentControl.IncrementDisplayItemBy(1);
                        }
                    }
                    catch (ArgumentException)
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Returns null when the element has no parent at all.
        /// </summary>
        private static UIElement GetTopParent(UIElement element)
        {
            // Example: for element, parent A, then root R with no parent, the loop moves to A,
            // then R, and returns R.
            UIElement topParent = null;

            while (element != null)
            {
                var parent = VisualTreeHelper.GetParent(element) as UIElement;

                if (parent == null)
                {
                    break;
                }

                element = parent;
                topParent = parent;
            }

            return topParent;
        }

        /// <summary>
        /// Stepping happens only for the left stick, while focused, with a template applied, a
        /// source set and no active voice listening. A hold steps once at once, again after 500 ms,
        /// then every 200 ms.
        /// </summary>
        private void ItemsControlRotator_GamePadThumbStickMoved(object sender, GamePadThumbStickMovedEventArgs e)
        {
            if (transitioningContentControl != null && e.Side == GamePadSide.Left && HasFocus && (VuiBar.Current == null || !VuiBar.Current.IsActiveListening) && ItemsSource != null)
            {
                // Only horizontal deflection is used; vertical movement is ignored.
                var magnitude = Math.Abs(e.XPosition);

                // Dead zone: only tilts past half the stick range count.
                if (magnitude > 0.5)
                {
                    // Example: a hold starting at t=0 steps at 0; a move at 300 ms does nothing;
                    // at 520 ms it steps and records that time; at 650 ms nothing; at 720 ms it
                    // steps again.
                    var now = DateTime.Now.Ticks;
                    var sinceHeldStarted = new TimeSpan(now - ticksWhenHeldStarted);
                    var sinceLastIncrement = new TimeSpan(now - ticksWhenLastHeldIncrement);
                    // magnitude / XPosition is +1 or -1, e.g. XPosition -0.8 gives 0.8 / -0.8 =
                    // -1, one item back.
                    var direction = (int)Math.Round(magnitude / e.XPosition, 0);

                    // First push after release moves one item immediately.
                    if (thumbStickReset)
                    {
                        SelectedIndex = transitioningContentControl.IncrementDisplayItemBy(direction);
                        // Focus is taken after each step so later stick events still pass the
                        // HasFocus check.
                        Focus();
                        thumbStickReset = false;
                        ticksWhenHeldStarted = now;
                        thumbStickDirectionHeld = true;
                    }
                    else if (thumbStickDirectionHeld && ticksWhenLastHeldIncrement == 0 && sinceHeldStarted.TotalMilliseconds >= 500)
                    {
                        ticksWhenLastHeldIncrement = now;
                        SelectedIndex = transitioningContentControl.IncrementDisplayItemBy(direction);
                        Focus();
                    }
                    else if (thumbStickDirectionHeld && ticksWhenLastHeldIncrement != 0 && sinceLastIncrement.TotalMilliseconds >= 200)
                    {
                        ticksWhenLastHeldIncrement = now;
                        SelectedIndex = transitioningContentControl.IncrementDisplayItemBy(direction);
                        Focus();
                    }
                }
                else
                {
                    // Releasing into the dead zone rearms the immediate single step.
                    ResetThumbStickState();
                }
            }
            else if (e.Side == GamePadSide.Left)
            {
                // Losing focus or starting voice listening drops any hold so a repeat cannot fire
                // on return.
                if (!HasFocus || (VuiBar.Current != null && VuiBar.Current.IsActiveListening))
                {
                    ResetThumbStickState();
                }
            }
        }

        /// <summary>
        /// Returns the hold state to its starting values, so the next tilt steps at once and a new
        /// hold restarts the 500 ms delay.
        /// </summary>
        private void ResetThumbStickState()
        {
            thumbStickReset = true;
            thumbStickDirectionHeld = false;
            ticksWhenHeldStarted = 0;
            ticksWhenLastHeldIncrement = 0;
        }

        private void Kinect_InputModalityChanged(object sender, InputModalityChangedEventArgs e)
        {
            // Only entering Kinect mode is handled; leaving it leaves the border as it was.
            if (Kinect.CurrentInputModality == InputModality.Kinect)
            {
                if (hasMouseOver || HasFocus)
                {
                    SetBorderVisibility(Visibility.Visible);
                    // Treated as hovered so the border stays up while in gesture mode.
                    hasMouseOver = true;
                }
                else
                {
                    // Without hover or focus the border is hidden on entering gesture mode.
                    SetBorderVisibility(Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// Handles only the first population, re-running focus so the newly created content gets
        /// the gamepad focus.
        /// </summary>
        private void TransitioningContentControl_ContentPopulated(object sender, RoutedEventArgs e)
        {
            if (HasFocus)
            {
                ItemsRotator_GotFocus(this, new RoutedEventArgs());
            }

            transitioningContentControl.ContentPopulated -= TransitioningContentControl_ContentPopulated;
        }

        /// <summary>
        /// Each hook here is undone in Unloaded, so a reload does not add a second handler.
        /// </summary>
        private void ItemsControlRotator_Loaded(object sender, RoutedEventArgs e)
        {
            // Hooked on Loaded and unhooked on Unloaded to pair with the static Kinect event and
            // the shared timer.
            GamePadThumbStickMoved += ItemsControlRotator_GamePadThumbStickMoved;

            if (RotationTimer != null)
            {
                // Starts the timer even if the control already has focus; the HasFocus guard in
                // the tick still prevents rotation.
                RotationTimer.Start();
            }

            Kinect.InputModalityChanged += Kinect_InputModalityChanged;
        }

        private void ItemsControlRotator_Unloaded(object sender, RoutedEventArgs e)
        {
            GamePadThumbStickMoved -= ItemsControlRotator_GamePadThumbStickMoved;

            if (RotationTimer != null)
            {
                RotationTimer.Stop();
            }

            // The static Kinect event would otherwise keep reacting for an unloaded control.
            Kinect.InputModalityChanged -= Kinect_InputModalityChanged;
        }

        /// <summary>
        /// Needs both a source and a template; whichever arrives last triggers the reset.
        /// </summary>
        private void InitializeAnimation()
        {
            // With no source or no template there is nothing to display, and the existing
            // AllStates is left as it was.
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            // One indicator per item; AllStates index matches the item index and is rebuilt on
            // each reset.
            AllStates = ItemsSource.Cast<object>().Select(item => new SelectedItemIndicator()).ToList();
            // Resets to the first item; for an empty source AllStates is empty and
            // SetSelectedStateItem returns early.
            SelectedIndex = 0;

            if (AllStates.Count > 0)
            {
                ((SelectedItemIndicator)AllStates[0]).IsSelected = true;
            }
        }

        private void SetSelectedStateItem()
        {
            // Before InitializeAnimation, or for an empty list, there are no indicators to update.
            if (AllStates == null || AllStates.Count == 0)
            {
                return;
            }

            // Every indicator is cleared first, so at most one stays selected afterwards.
            foreach (SelectedItemIndicator state in AllStates)
            {
                state.IsSelected = false;
            }

            // SelectedIndex must be within AllStates; a value out of range throws here.
            var selectedState = AllStates[SelectedIndex] as SelectedItemIndicator;

            if (selectedState != null)
            {
                selectedState.IsSelected = true;
            }
        }
    }
}
