/*
 * Search item view model whose command clears the stored search history through a repository
 * resolved from IoC.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using ZalsaTia.Services.Interfaces;


namespace ALTEVEL.Xbox.UI.AESearch
{
    public class ClearSearchHistoryItemViewModel : AESearchItemViewModel
    {
        public System.Windows.Input.ICommand ClearSearchHistoryCommand
        {
            get
            {
                // A new RelayCommand is created on each get, and the repository is resolved when
                // the command runs, not when it is built.
                return new RelayCommand(() =>
                {
                    // The repository clears the history and then sends SearchHistoryClearedMessage.
                    IoC.Get<IAlnebexSearchHistoryDataRepository>().ClearSearchHistory();
                });
            }
        }
    }
}
