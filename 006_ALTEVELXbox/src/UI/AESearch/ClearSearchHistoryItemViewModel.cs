using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services.Messages;


namespace ALTEVEL.Xbox.UI.AESearch
{
    /// <summary>
    /// Search result item that clears the stored search history.
    /// </summary>
    public class ClearSearchHistoryItemViewModel : AESearchItemViewModel
    {
        public System.Windows.Input.ICommand ClearSearchHistoryCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The clearing is done by whichever receiver handles this message; this item
                    // only broadcasts it.
                    Messenger.Default.Send(new ClearSearchHistoryMessage());
                });
            }
        }
    }
}
