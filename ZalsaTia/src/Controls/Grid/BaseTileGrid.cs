/*
 * Shows the first items of a list as fixed tile slots in the control template, and lets a "more"
 * tile take the last slot when the list holds more items than there are tiles. Changes to the
 * items, the templates or the custom item all lead to AttemptToBuildGridUi. That method sets each
 * tile's visual state, copies list entries into the Item0 to Item9 properties that the tiles bind
 * to, and shows or hides the custom tile. OnApplyTemplate caches the tile parts, hooks their
 * events and then runs the same rebuild. Separately, a gamepad focus index is saved on navigation
 * away and used to move focus back onto a child tile when the grid itself receives focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Services.Messages;

using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Controls.Grid
    {
    // The template may define more tile parts than the subclass uses; only btn0 to
    // btn(maximumItems - 1), btnMore and btnCustom are looked up.
    [TemplatePart(Name = "btn0", Type = typeof(Control))]
    [TemplatePart(Name = "btn1", Type = typeof(Control))]
    [TemplatePart(Name = "btn2", Type = typeof(Control))]
    [TemplatePart(Name = "btn3", Type = typeof(Control))]
    [TemplatePart(Name = "btn4", Type = typeof(Control))]
    [TemplatePart(Name = "btn5", Type = typeof(Control))]
    [TemplatePart(Name = "btn6", Type = typeof(Control))]
    [TemplatePart(Name = "btn7", Type = typeof(Control))]
    [TemplatePart(Name = "btn8", Type = typeof(Control))]
    [TemplatePart(Name = "btn9", Type = typeof(Control))]
    [TemplatePart(Name = "btnMore", Type = typeof(Control))]
    [TemplatePart(Name = "btnCustom", Type = typeof(Control))]

    [TemplateVisualState(Name = "Button0Visible", GroupName = "Button0States")]
    [TemplateVisualState(Name = "Button0NotVisible", GroupName = "Button0States")]
    [TemplateVisualState(Name = "Button1Visible", GroupName = "Button1States")]
    [TemplateVisualState(Name = "Button1NotVisible", GroupName = "Button1States")]
    [TemplateVisualState(Name = "Button2Visible", GroupName = "Button2States")]
    [TemplateVisualState(Name = "Button2NotVisible", GroupName = "Button2States")]
    [TemplateVisualState(Name = "Button3Visible", GroupName = "Button3States")]
    [TemplateVisualState(Name = "Button3NotVisible", GroupName = "Button3States")]
    [TemplateVisualState(Name = "Button4Visible", GroupName = "Button4States")]
    [TemplateVisualState(Name = "Button4NotVisible", GroupName = "Button4States")]
    [TemplateVisualState(Name = "Button5Visible", GroupName = "Button5States")]
    [TemplateVisualState(Name = "Button5NotVisible", GroupName = "Button5States")]
    [TemplateVisualState(Name = "Button6Visible", GroupName = "Button6States")]
    [TemplateVisualState(Name = "Button6NotVisible", GroupName = "Button6States")]
    [TemplateVisualState(Name = "Button7Visible", GroupName = "Button7States")]
    [TemplateVisualState(Name = "Button7NotVisible", GroupName = "Button7States")]
    [TemplateVisualState(Name = "Button8Visible", GroupName = "Button8States")]
    [TemplateVisualState(Name = "Button8NotVisible", GroupName = "Button8States")]
    [TemplateVisualState(Name = "Button9Visible", GroupName = "Button9States")]
    [TemplateVisualState(Name = "Button9NotVisible", GroupName = "Button9States")]
    [TemplateVisualState(Name = "MoreButtonVisible", GroupName = "MoreButtonStates")]
    [TemplateVisualState(Name = "MoreButtonNotVisible", GroupName = "MoreButtonStates")]
    public class BaseTileGrid : Control, IFocusable, IDoNotRegister
        {
        #region MVVM Bindings

        // When this command is null, OnMoreButtonAction sends a navigation message instead. There
        // is no change callback, so setting it does not rebuild the grid.
        public static readonly DependencyProperty MoreButtonCommandProperty =
            DependencyProperty.Register("MoreButtonCommand", typeof(ICommand), typeof(BaseTileGrid), new PropertyMetadata(null));
            
        // Declared as IList because the grid indexes into it and reads Count. Only replacing the
        // list reference fires the callback; adding or removing entries in the same list does not
        // rebuild the tiles.
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IList), typeof(BaseTileGrid), new PropertyMetadata(null, OnItemsSourcePropertyChanged));
            
        // The grid never reads this value itself; the control template uses it. The callback only
        // triggers a rebuild.
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(BaseTileGrid), new PropertyMetadata(null, OnItemTemplatePropertyChanged));

        // Shares the ItemTemplate callback, so changing either template rebuilds the grid in the
        // same way.
        public static readonly DependencyProperty LargeItemTemplateProperty =
            DependencyProperty.Register("LargeItemTemplate", typeof(DataTemplate), typeof(BaseTileGrid), new PropertyMetadata(null, OnItemTemplatePropertyChanged));

        // A null value collapses btnCustom; a non-null value makes it visible and is copied into
        // CustomItem.
        public static readonly DependencyProperty CustomItemSourceProperty =
            DependencyProperty.Register("CustomItemSource", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null, OnCustomItemSourcePropertyChanged));

        public static readonly DependencyProperty CustomItemTemplateProperty =
            DependencyProperty.Register("CustomItemTemplate", typeof(DataTemplate), typeof(BaseTileGrid), new PropertyMetadata(null, OnCustomItemTemplatePropertyChanged));

        // Written by UpdateItemsSourceBindings as an invariant-culture number string. It has no
        // callback and is meant for the template to display.
        public static readonly DependencyProperty ItemsCountTextProperty =
            DependencyProperty.Register("ItemsCountText", typeof(string), typeof(BaseTileGrid), new PropertyMetadata(null));

        // Item0 to Item9 are the per-tile values that the template binds to, and only
        // UpdateItemsSourceBindings sets them. When the list shrinks, slots past the new count
        // keep their old item, and the tile is hidden through its NotVisible state instead.
        public static readonly DependencyProperty Item0Property =
            DependencyProperty.Register("Item0", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item1Property =
            DependencyProperty.Register("Item1", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item2Property =
            DependencyProperty.Register("Item2", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item3Property =
            DependencyProperty.Register("Item3", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item4Property =
            DependencyProperty.Register("Item4", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item5Property =
            DependencyProperty.Register("Item5", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item6Property =
            DependencyProperty.Register("Item6", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item7Property =
            DependencyProperty.Register("Item7", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item8Property =
            DependencyProperty.Register("Item8", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty Item9Property =
            DependencyProperty.Register("Item9", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        // Mirror of CustomItemSource that the custom tile binds to. It is only updated while
        // ItemsSource is non-null.
        public static readonly DependencyProperty CustomItemProperty =
            DependencyProperty.Register("CustomItem", typeof(object), typeof(BaseTileGrid), new PropertyMetadata(null));

        // This default text stays in place until either the title or OverflowPageTitleKey is set.
        public static readonly DependencyProperty OverflowPageTitleProperty =
            DependencyProperty.Register("OverflowPageTitle", typeof(string), typeof(BaseTileGrid), new PropertyMetadata("Set overflow title"));

        // Setting a key resolves it through Localization and overwrites OverflowPageTitle.
        public static readonly DependencyProperty OverflowPageTitleKeyProperty =
            DependencyProperty.Register("OverflowPageTitleKey", typeof(string), typeof(BaseTileGrid), new PropertyMetadata(null, OverflowPageTitleKeyPropertyChanged));
        #endregion

        #region Private member variables
        
        // Fixed at construction. It bounds both visual-state loops and picks which btnN part
        // counts as the last tile.
        private int maximumItems;

        // Used only in OnApplyTemplate, to hand focus on from the grid to the first tile.
        Control button0;
        // The tile whose slot the more button takes over when there is overflow.
        Control lastButton;
        // Typed as ButtonBase so that Click can be hooked. A btnMore part of another type is read
        // as null, and more clicks and focus redirection then do nothing.
        ButtonBase moreButton;
        // Only its Visibility is changed, based on whether CustomItemSource is null.
        Control customButton;

        #endregion

        #region Constructors

        // maximumItems is the number of visible tiles, from 1 to 10, since only Item0 to Item9 and
        // btn0 to btn9 exist.
        public BaseTileGrid(int maximumItems)
            {
            // Stored before any template is applied, so OnApplyTemplate and the rebuild always see
            // the final tile count.
            this.maximumItems = maximumItems;

            // Keys the default style on the base type, so every subclass uses the BaseTileGrid
            // style instead of one of its own.
            DefaultStyleKey = typeof(BaseTileGrid);

            // The messenger registration is made on Loaded, not in the constructor, so a grid that
            // is unloaded and loaded again registers anew each time.
            Loaded += BaseTileGrid_Loaded;
            // GotFocus is a routed event, so it also fires when a child tile gets focus. The
            // handler filters that case.
            GotFocus += BaseTileGrid_GotFocus;
            }

        private void BaseTileGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
            {
            // Registration is undone in OnNavigatingMessage, so the focus index is saved once per
            // load, on the first navigation away.
            Messenger.Default.Register<NavigatingMessage>(this, true, OnNavigatingMessage);
            }

        private void OnNavigatingMessage(NavigatingMessage navigatingMessage)
            {
            // Unregistering first means one navigation saves the focus only once; the next Loaded
            // registers again.
            Messenger.Default.Unregister<NavigatingMessage>(this, OnNavigatingMessage);
            SaveFocusIndex();
            }

        // The check lets focus moving between child tiles pass without interference.
        private void BaseTileGrid_GotFocus(object sender, RoutedEventArgs e)
            {
            // If this control has gotten focus directly, try to pass the focus
            // to the most relevant child control instead...
            if (FocusManager.GetFocusedElement() == (this) || !this.ContainsFocus())
                {
                // Only runs when the grid itself holds focus or no descendant does, so focus is
                // redirected once instead of looping between tiles.
                SetFocusOnChildControl();
                }
            }

        // Stores the position keyed on this control. If no child holds focus, nothing is stored
        // and any earlier index stays in place.
        private void SaveFocusIndex()
            {
            // The index counts every ContentControl child in tree order, which must be the same
            // order SetFocusOnChildControl uses to restore it.
            var allButtons = this.FindChildrenOfType<ContentControl>().ToList();
            // The first match wins, so a nested ContentControl that also contains focus cannot
            // overwrite the outer tile's index.
            for (var i = 0; i < allButtons.Count; i++)
                {
                if (allButtons[i].ContainsFocus())
                    {
                    // For example, if the third tile holds focus, index 2 is saved and later
                    // restored to the third ContentControl.
                    GamePadFocusManager.SetFocusIndex(this, i);
                    return;
                    }
                }
            }

        private void SetFocusOnChildControl()
            {
                // Clamped at 0 so a missing saved index, reported as a negative value, falls back
                // to the first tile.
                int focusIndex = Math.Max(0, GamePadFocusManager.GetFocusIndex(this));

            // The list is captured now, before the deferred callback runs, so the callback indexes
            // the children that existed at this moment.
            List<ContentControl> contentControls = this.FindChildrenOfType<ContentControl>().ToList();

            // callback to set focus is needed to let the control finish loading
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(() =>
            {
                    // Checked again at the end of the queue because the children may have changed
                    // or focus may have left the grid in the meantime.
                    if (contentControls.Count > focusIndex && this.ContainsFocus())
                        {
                        // With a saved index of 5 but only 4 children, the count check skips this
                        // call and focus stays where it is.
                        GamePadFocusManager.FocusOn(contentControls[focusIndex]);
                        }
                });
            }
            
        /// <summary>
        /// Applies template (finds all control tiles as template parts for future use)
        /// </summary>
        public override void OnApplyTemplate()
            {
            // The base call must come first so the template is applied and GetTemplateChild can
            // find the parts.
            base.OnApplyTemplate();

            // If the grid itself has focus when its template appears, focus goes straight to the
            // first tile.
            button0 = GetTemplateChild("btn0") as Control;
            if (button0 != null && FocusManager.GetFocusedElement() == this)
                {
                button0.Focus();
                }

            // For example, with maximumItems 4 this looks up btn3, the tile the more button
            // replaces when there is overflow.
            lastButton = GetTemplateChild("btn" + Convert.ToString(maximumItems - 1)) as Control;
            // A template without that part leaves lastButton null, and focus is then never
            // redirected to the more button.
            if (lastButton != null)
                {
                lastButton.GotFocus += LastButtonGotFocus;
                }

            // Click is the only event hooked here; MoreButtonClick checks again for overflow
            // before acting.
            moreButton = GetTemplateChild("btnMore") as ButtonBase;
            if (moreButton != null)
                {
                // The handler is added each time a template is applied.
                moreButton.Click += MoreButtonClick;
                }

            // Only the visibility of this part is managed; its content comes through the
            // CustomItem binding.
            customButton = GetTemplateChild("btnCustom") as Control;

            // Rebuilt here because the property change callbacks may have run before the template
            // parts existed.
            AttemptToBuildGridUi();
            }

        private void MoreButtonClick(object sender, RoutedEventArgs e)
            {
            // Defensive coding
            if (!ShouldMoreButtonBeVisible || moreButton == null)
                {
                return;
                }

            // Routed through a virtual method so that subclasses can replace the action.
            OnMoreButtonAction();
            }

        /// <summary>
        /// The command to perform on more button click
        /// </summary>
        public ICommand MoreButtonCommand
            {
            // The cast means a bound value that is not an ICommand throws when read.
            get { return (ICommand)GetValue(MoreButtonCommandProperty); }
            set { SetValue(MoreButtonCommandProperty, value); }
            }

        /// <summary>
        /// Called when more button is clicked, can be overridden by the more button is none is provided
        /// </summary>
        protected virtual void OnMoreButtonAction()
            {
            // With no command bound, the whole ItemsSource goes to the overflow page under
            // OverflowPageTitle.
            ICommand command = MoreButtonCommand;

            // For example, a list of 12 items in a 4-tile grid sends all 12 to the overflow page,
            // not just the 8 hidden ones.
            if (command == null)
                {
                // No handler is defined, try using the ListMessage system to send navigation requests to a
                // new MoreOverflow page
                Messenger.Default.Send(
                    new NavigateToMessage(
                        Pages.MoreOverflowPage,
                        new ZalsaTia.Models.LongListPageData
                            {
                            MoreOverflowTitle = OverflowPageTitle,
                            List = ItemsSource
                            }));
                }
            else
                {
                // The command always receives a null parameter, and CanExecute is not consulted
                // here.
                command.Execute(null);
                }
            }

        // When there is overflow the last tile is hidden, so focus that lands on it is sent on to
        // the more button.
        private void LastButtonGotFocus(object sender, RoutedEventArgs e)
            {
            // Defensive coding
            if (!ShouldMoreButtonBeVisible || moreButton == null)
                {
                return;
                }

            // Moves focus on at once, so a gamepad move onto the hidden last slot lands on the
            // more button.
            moreButton.Focus();
            }

        public IList ItemsSource
            {
            // Reads through "as", so an unset value comes back as null, which the other methods
            // treat as an empty grid.
            get { return GetValue(ItemsSourceProperty) as IList; }
            set { SetValue(ItemsSourceProperty, value); }
            }

        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            // The static callback only gets the DependencyObject, so it casts back to reach this
            // instance.
            BaseTileGrid control = d as BaseTileGrid;

            if (control != null)
                {
                // Rebuilds on every reference change, including a change to null, which hides all
                // tiles.
                control.AttemptToBuildGridUi();
                }
            }
        #endregion
        
        #region Methods
        // Exposed for the template; a new value only triggers a rebuild.
        public DataTemplate ItemTemplate
            {
            get { return GetValue(ItemTemplateProperty) as DataTemplate; }
            set { SetValue(ItemTemplateProperty, value); }
            }

        private static void OnItemTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            BaseTileGrid control = d as BaseTileGrid;

            if (control != null)
                {
                control.AttemptToBuildGridUi();
                }
            }

        // Has no getter use inside the grid; the template decides which tile gets the large
        // template.
        public DataTemplate LargeItemTemplate
            {
            get { return GetValue(LargeItemTemplateProperty) as DataTemplate; }
            set { SetValue(LargeItemTemplateProperty, value); }
            }

        // Changes here drive both the custom tile's visibility and the CustomItem copy.
        public object CustomItemSource
            {
            get { return GetValue(CustomItemSourceProperty); }
            set { SetValue(CustomItemSourceProperty, value); }
            }

        // The callback runs on every change, so clearing the value collapses btnCustom on the next
        // rebuild.
        private static void OnCustomItemSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            BaseTileGrid control = d as BaseTileGrid;

            if (control != null)
                {
                control.AttemptToBuildGridUi();
                }
            }

        // Like the item templates, it is consumed by the template; the change only triggers a
        // rebuild.
        public DataTemplate CustomItemTemplate
            {
            get { return GetValue(CustomItemTemplateProperty) as DataTemplate; }
            set { SetValue(CustomItemTemplateProperty, value); }
            }

        private static void OnCustomItemTemplatePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            BaseTileGrid control = d as BaseTileGrid;

            if (control != null)
                {
                control.AttemptToBuildGridUi();
                }
            }

        // With a null ItemsSource every tile becomes NotVisible and the more button is hidden.
        // With 2 items in a 4-tile grid, the states are Button0 and Button1 Visible, Button2 and
        // Button3 NotVisible, and MoreButtonNotVisible.
        private void UpdateVisualState()
            {
            // Declared outside the loop so that the second loop starts from where the first one
            // stopped.
            int i = 0;

            if (ItemsSource != null)
                {
                // Stops at maximumItems, so items beyond it never get a tile; for example 7 items
                // in a 4-tile grid show btn0 to btn3.
                for (; i < ItemsSource.Count && i < maximumItems; i++)
                    {
                    VisualStateManager.GoToState(this, string.Format(CultureInfo.InvariantCulture, "Button{0}Visible", i), false);
                    }
                }

            // Covers the slots left over, for example j = 2 and 3 when only 2 items exist in a
            // 4-tile grid.
            for (int j = i; j < maximumItems; j++)
                {
                VisualStateManager.GoToState(this, string.Format(CultureInfo.InvariantCulture, "Button{0}NotVisible", j), false);
                }

            // Reads the same virtual property as the click and focus handlers, so a subclass
            // override changes all three together.
            if (ShouldMoreButtonBeVisible)
                {
                // Runs after the loop above, so with overflow the last tile is hidden again and
                // the more button takes its slot: 7 items in a 4-tile grid show 3 tiles plus more.
                VisualStateManager.GoToState(this, string.Format(CultureInfo.InvariantCulture, "Button{0}NotVisible", maximumItems - 1), false);
                VisualStateManager.GoToState(this, "MoreButtonVisible", false);
                }
            else
                {
                // Set explicitly on every rebuild, so a grid whose list shrinks back to
                // maximumItems or fewer hides the more button again.
                VisualStateManager.GoToState(this, "MoreButtonNotVisible", false);
                }
            }

        // Runs from every property callback and from OnApplyTemplate. Before the template exists,
        // the visual-state calls and GetTemplateChild lookups find nothing, and the rebuild in
        // OnApplyTemplate repeats the work.
        private void AttemptToBuildGridUi()
            {
            // Visual states come first so the hide and show decisions use the current list before
            // the item slots are rewritten.
            UpdateVisualState();
            UpdateItemsSourceBindings();

            // This depends only on CustomItemSource, not on ItemsSource, so the custom tile can
            // show while the item list is null.
            Visibility customButtonVisible = CustomItemSource == null ? Visibility.Collapsed : Visibility.Visible;

            // Compared first so an unchanged visibility is not set again on each rebuild.
            if (customButton != null && customButton.Visibility != customButtonVisible)
                {
                customButton.Visibility = customButtonVisible;
                }

            // The handler is removed before it is added, so a rebuild never attaches it twice.
            Control firstButton0 = GetTemplateChild("btn0") as Control;
            if (firstButton0 != null)
                {
                firstButton0.Loaded -= FirstButton_Loaded;
                firstButton0.Loaded += FirstButton_Loaded;
                }
            }

        // Catches the case where the first tile loads after the grid already holds focus and the
        // focus request made on GotFocus had nothing to land on.
        private void FirstButton_Loaded(object sender, System.Windows.RoutedEventArgs e)
            {
            Control firstButton0 = (Control)sender;

            // Restores focus only when the grid or this tile holds it, so a tile loading elsewhere
            // on the page does not take focus.
            if (FocusManager.GetFocusedElement() == (this) || firstButton0.ContainsFocus())
                {
                SetFocusOnChildControl();
                }
            }

        // Copies list entries into slot properties because the template binds to fixed names, not
        // to an index.
        private void UpdateItemsSourceBindings()
            {
            // An early return leaves the Item slots, CustomItem and ItemsCountText at their last
            // values.
            if (ItemsSource == null)
                {
                return;
                }

            // Setting only on change avoids rebinding tiles that still show the same item. A null
            // entry in ItemsSource throws here.
            if (ItemsSource.Count > 0 && !ItemsSource[0].Equals(Item0))
                {
                // Slots are filled up to 10 whatever maximumItems is; a 4-tile grid with 7 items
                // sets Item0 to Item6.
                Item0 = ItemsSource[0];
                }

            if (ItemsSource.Count > 1 && !ItemsSource[1].Equals(Item1))
                {
                Item1 = ItemsSource[1];
                }

            if (ItemsSource.Count > 2 && !ItemsSource[2].Equals(Item2))
                {
                Item2 = ItemsSource[2];
                }

            if (ItemsSource.Count > 3 && !ItemsSource[3].Equals(Item3))
                {
                Item3 = ItemsSource[3];
                }

            if (ItemsSource.Count > 4 && !ItemsSource[4].Equals(Item4))
                {
                Item4 = ItemsSource[4];
                }

            if (ItemsSource.Count > 5 && !ItemsSource[5].Equals(Item5))
                {
                Item5 = ItemsSource[5];
                }

            if (ItemsSource.Count > 6 && !ItemsSource[6].Equals(Item6))
                {
                Item6 = ItemsSource[6];
                }

            if (ItemsSource.Count > 7 && !ItemsSource[7].Equals(Item7))
                {
                Item7 = ItemsSource[7];
                }

            if (ItemsSource.Count > 8 && !ItemsSource[8].Equals(Item8))
                {
                Item8 = ItemsSource[8];
                }

            if (ItemsSource.Count > 9 && !ItemsSource[9].Equals(Item9))
                {
                Item9 = ItemsSource[9];
                }

            // It sits after the early return, so a CustomItemSource is only copied while
            // ItemsSource is non-null.
            if (CustomItemSource != null && !CustomItemSource.Equals(CustomItem))
                {
                CustomItem = CustomItemSource;
                }

            // The full count, including items beyond the visible tiles.
            ItemsCountText = ItemsSource.Count.ToString(CultureInfo.InvariantCulture);
            }

        #endregion

        #region Properties

        // Holds the total list size as text, for example "12" for 12 items, even when only 3 tiles
        // plus more are shown.
        public string ItemsCountText
            {
            get { return GetValue(ItemsCountTextProperty) as string; }
            set { SetValue(ItemsCountTextProperty, value); }
            }

        // The slot for the first tile. Bindings in the template receive the list entry itself.
        public object Item0
            {
            get { return GetValue(Item0Property); }
            set { SetValue(Item0Property, value); }
            }

        public object Item1
            {
            get { return GetValue(Item1Property); }
            set { SetValue(Item1Property, value); }
            }

        public object Item2
            {
            get { return GetValue(Item2Property); }
            set { SetValue(Item2Property, value); }
            }

        public object Item3
            {
            get { return GetValue(Item3Property); }
            set { SetValue(Item3Property, value); }
            }

        public object Item4
            {
            get { return GetValue(Item4Property); }
            set { SetValue(Item4Property, value); }
            }

        public object Item5
            {
            get { return GetValue(Item5Property); }
            set { SetValue(Item5Property, value); }
            }

        public object Item6
            {
            get { return GetValue(Item6Property); }
            set { SetValue(Item6Property, value); }
            }

        public object Item7
            {
            get { return GetValue(Item7Property); }
            set { SetValue(Item7Property, value); }
            }

        public object Item8
            {
            get { return GetValue(Item8Property); }
            set { SetValue(Item8Property, value); }
            }

        public object Item9
            {
            get { return GetValue(Item9Property); }
            set { SetValue(Item9Property, value); }
            }

        // Set from CustomItemSource only when the two differ by Equals.
        public object CustomItem
            {
            get { return GetValue(CustomItemProperty); }
            set { SetValue(CustomItemProperty, value); }
            }

        // Virtual, so a subclass can change when overflow applies; the visual states, the click
        // guard and the focus redirection all read it.
        protected virtual bool ShouldMoreButtonBeVisible
            {
            get
                {
                // Only true when the count is strictly greater than the tile count: 4 items in a
                // 4-tile grid show all 4 tiles and no more button.
                return ItemsSource == null ? false : ItemsSource.Count > maximumItems;
                }
            }

        // Used as the title when the default more action navigates to the overflow page.
        public string OverflowPageTitle
            {
            get { return GetValue(OverflowPageTitleProperty) as string; }
            set { SetValue(OverflowPageTitleProperty, value); }
            }

        // The cast means a non-string value throws when read.
        public string OverflowPageTitleKey
            {
            get { return (string)GetValue(OverflowPageTitleKeyProperty); }
            set { SetValue(OverflowPageTitleKeyProperty, value); }
            }

        private static void OverflowPageTitleKeyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
            BaseTileGrid tileGrid = d as BaseTileGrid;

            // A key cleared to null is still passed to the lookup, and OverflowPageTitle takes
            // whatever that returns.
            if (tileGrid != null)
                {
                // The resolved text replaces any OverflowPageTitle set directly, so setting the
                // key afterwards always wins.
                tileGrid.OverflowPageTitle = Localization.GetByLocalizationKey(e.NewValue as string);
                }
            }
        #endregion


        #region IFocusable Methods

        // Explicit implementation, so callers holding IFocusable reach the framework Focus and get
        // back whether focus was moved.
        bool IFocusable.Focus()
            {
            return this.Focus();
            }

        #endregion

        }
    }
