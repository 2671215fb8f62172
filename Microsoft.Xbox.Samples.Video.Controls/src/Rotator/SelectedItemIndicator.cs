using GalaSoft.MvvmLight;

namespace Microsoft.Xbox.Samples.Video.Controls.Rotator
{
    /// <summary>
    /// One dot of the rotator's position indicator: whether its item is the one shown.
    /// </summary>
    public class SelectedItemIndicator : ObservableObject
    {
        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set { Set(ref isSelected, value); }
        }
    }
}
