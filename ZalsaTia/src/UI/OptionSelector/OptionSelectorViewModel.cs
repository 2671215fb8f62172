/*
 * View model for a selector page that shows up to nine options taken from an OptionSelectorData.
 * When data is set, it copies the title and option list and fills the nine option slot properties
 * from the list. It then picks a visual state named after the option count, capped at nine.
 * Choosing an option passes it to the data's callback and then navigates back, while the back
 * command only navigates back.
 */
namespace ZalsaTia.UI.OptionSelector
{
    using System.Collections.Generic;
    using System.Windows.Input;

    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.Navigation;

    using ZalsaTia.Models;

    using GalaSoft.MvvmLight.Command;

    public class OptionSelectorViewModel : AlnebexCoreViewModel
    {
        public string Title { get; set; }
        /// <summary>
        /// Kept so the option command can reach the callback of the data that was set last.
        /// </summary>
        private OptionSelectorData _optionSelectorData;

        private IList<LabelValueItem> itemsSource;

        private string optionTitle;

        private LabelValueItem optionOneItem;

        private LabelValueItem optionTwoItem;

        private LabelValueItem optionThreeItem;

        private LabelValueItem optionFourItem;

        private LabelValueItem optionFiveItem;

        private LabelValueItem optionSixItem;

        private LabelValueItem optionSevenItem;

        private LabelValueItem optionEightItem;

        private LabelValueItem optionNineItem;

        public override void OnDataSet()
        {
            base.OnDataSet();
            // If Data is not an OptionSelectorData, OptionTitle and the option list keep their
            // earlier values, and the slots and state are rebuilt from them.
            this._optionSelectorData = this.Data as OptionSelectorData;

            if (_optionSelectorData != null)
            {
                this.OptionTitle = _optionSelectorData.Title;
                this.itemsSource = _optionSelectorData.Options;
            }
            // Title is cleared on every data set, whatever the data holds.
            this.Title = "";
            // Slots are filled before the state is chosen, so the slot properties already hold
            // their items when the state name changes.
            UpdateItemsSourceBindings();
            UpdateVisualState();
        }

        /// <summary>
        /// Indexed by option count, with entry 0 for no options and entry 9 for nine. The order
        /// here must follow the count.
        /// </summary>
        private readonly string[] visualStateNames = new[]
        {
            VisualStateNames.NoOptionsState,
            VisualStateNames.OneOptionState,
            VisualStateNames.TwoOptionsState,
            VisualStateNames.ThreeOptionsState,
            VisualStateNames.FourOptionsState,
            VisualStateNames.FiveOptionsState,
            VisualStateNames.SixOptionsState,
            VisualStateNames.SevenOptionsState,
            VisualStateNames.EightOptionsState,
            VisualStateNames.NineOptionsState
        };

        private void UpdateVisualState()
        {
            const int maximumNumberOfItemsSupported = 9;
            // A null list gives 0 and NoOptionsState. Twelve options give Min(12, 9) = 9 and
            // NineOptionsState, which keeps the index inside the ten entries.
            int itemsCount = (this.itemsSource == null) ? 0 : System.Math.Min(this.itemsSource.Count, maximumNumberOfItemsSupported);
            this.CurrentVisualStateName = this.visualStateNames[itemsCount];
        }

        /// <summary>
        /// Each slot takes the list item at its position. Items after the ninth are ignored, and a
        /// null list changes nothing.
        /// </summary>
        private void UpdateItemsSourceBindings()
        {
            if (this.itemsSource == null)
            {
                return;
            }

            // Slots past Count are not cleared. If a five-item list follows an eight-item one,
            // slots six to eight still hold items from the earlier list.
            if (this.itemsSource.Count >= 1)
            {
                this.OptionOneItem = this.itemsSource[0];
            }

            if (this.itemsSource.Count >= 2)
            {
                this.OptionTwoItem = this.itemsSource[1];
            }

            if (this.itemsSource.Count >= 3)
            {
                this.OptionThreeItem = this.itemsSource[2];
            }

            if (this.itemsSource.Count >= 4)
            {
                this.OptionFourItem = this.itemsSource[3];
            }

            if (this.itemsSource.Count >= 5)
            {
                this.OptionFiveItem = this.itemsSource[4];
            }

            if (this.itemsSource.Count >= 6)
            {
                this.OptionSixItem = this.itemsSource[5];
            }

            if (this.itemsSource.Count >= 7)
            {
                this.OptionSevenItem = this.itemsSource[6];
            }

            if (this.itemsSource.Count >= 8)
            {
                this.OptionEightItem = this.itemsSource[7];
            }

            if (this.itemsSource.Count >= 9)
            {
                this.OptionNineItem = this.itemsSource[8];
            }
        }

        /// <summary>
        /// A new command is built on each get. The callback receives whatever item the view passes,
        /// before the back navigation is sent. Navigation happens even when there is no data or no
        /// callback.
        /// </summary>
        public ICommand OptionButtonClicked
        {
            get
            {
                return new RelayCommand<LabelValueItem>(
                    selectedOption =>
                        {
                            if (this._optionSelectorData != null && this._optionSelectorData.NotificationCallback != null)
                            {
                                this._optionSelectorData.NotificationCallback(selectedOption);
                            }
                            this.MessengerInstance.Send(new NavigateBackMessage());
                        });
            }
        }

        /// <summary>
        /// Navigates back without calling the data's callback.
        /// </summary>
        public ICommand BackButtonClicked
        {
            get { return new RelayCommand(() => this.MessengerInstance.Send(new NavigateBackMessage())); }
        }

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.Back; }
        }

        /// <summary>
        /// These setters raise PropertyChanged on every set, even when the value is unchanged.
        /// </summary>
        public string OptionTitle
        {
            get
            {
                return this.optionTitle;
            }

            set
            {
                this.optionTitle = value;
                this.RaisePropertyChanged("OptionTitle");
            }
        }

        /// <summary>
        /// The nine slot properties differ only in which list position feeds them; this one takes
        /// the first.
        /// </summary>
        public LabelValueItem OptionOneItem
        {
            get
            {
                return this.optionOneItem;
            }

            set
            {
                this.optionOneItem = value;
                this.RaisePropertyChanged("OptionOneItem");
            }
        }

        public LabelValueItem OptionTwoItem
        {
            get
            {
                return this.optionTwoItem;
            }

            set
            {
                this.optionTwoItem = value;
                this.RaisePropertyChanged("OptionTwoItem");
            }
        }

        public LabelValueItem OptionThreeItem
        {
            get
            {
                return this.optionThreeItem;
            }

            set
            {
                this.optionThreeItem = value;
                this.RaisePropertyChanged("OptionThreeItem");
            }
        }

        public LabelValueItem OptionFourItem
        {
            get
            {
                return this.optionFourItem;
            }

            set
            {
                this.optionFourItem = value;
                this.RaisePropertyChanged("OptionFourItem");
            }
        }

        public LabelValueItem OptionFiveItem
        {
            get
            {
                return this.optionFiveItem;
            }

            set
            {
                this.optionFiveItem = value;
                this.RaisePropertyChanged("OptionFiveItem");
            }
        }

        public LabelValueItem OptionSixItem
        {
            get
            {
                return this.optionSixItem;
            }

            set
            {
                this.optionSixItem = value;
                this.RaisePropertyChanged("OptionSixItem");
            }
        }

        public LabelValueItem OptionSevenItem
        {
            get
            {
                return this.optionSevenItem;
            }

            set
            {
                this.optionSevenItem = value;
                this.RaisePropertyChanged("OptionSevenItem");
            }
        }

        public LabelValueItem OptionEightItem
        {
            get
            {
                return this.optionEightItem;
            }

            set
            {
                this.optionEightItem = value;
                this.RaisePropertyChanged("OptionEightItem");
            }
        }

        public LabelValueItem OptionNineItem
        {
            get
            {
                return this.optionNineItem;
            }

            set
            {
                this.optionNineItem = value;
                this.RaisePropertyChanged("OptionNineItem");
            }
        }

        /// <summary>
        /// The text of each constant equals its name, and these strings are the values
        /// CurrentVisualStateName is set to.
        /// </summary>
        private static class VisualStateNames
        {
            public const string NoOptionsState = "NoOptionsState";
            public const string OneOptionState = "OneOptionState";
            public const string TwoOptionsState = "TwoOptionsState";
            public const string ThreeOptionsState = "ThreeOptionsState";
            public const string FourOptionsState = "FourOptionsState";
            public const string FiveOptionsState = "FiveOptionsState";
            public const string SixOptionsState = "SixOptionsState";
            public const string SevenOptionsState = "SevenOptionsState";
            public const string EightOptionsState = "EightOptionsState";
            public const string NineOptionsState = "NineOptionsState";
        }
    }
}
