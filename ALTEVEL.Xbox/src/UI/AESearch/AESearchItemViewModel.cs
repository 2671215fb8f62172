/*
 * View model for a search entry point. It holds the query text, its visibility and a voice label,
 * and exposes a command that navigates to the search page carrying the current query.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using System.Windows;
using System.Windows.Input;
using ALTEVEL.Xbox.Models;

namespace ALTEVEL.Xbox.UI.AESearch
{
    public class AESearchItemViewModel : AECoreViewModel
    {
        private string searchQuery;
        /// <summary>
        /// Public backing field. Writing it directly skips the change notification that the
        /// SearchVisibility setter raises.
        /// </summary>
        public Visibility searchVisibility;
        private string searchVUI;

        public string SearchQuery
        {
            get { return searchQuery; }
            set
            {
                searchQuery = value;
                RaisePropertyChanged("SearchQuery");
            }
        }

        public Visibility SearchVisibility
        {
            get { return searchVisibility; }
            set
            {
                searchVisibility = value;
                // Unlike the other two setters, this notification is raised through BeginInvoke
                // instead of directly.
                BeginInvoke(
                    () =>
                        RaisePropertyChanged("SearchVisibility")
                    );
            }
        }

        public string SearchVUI
        {
            get { return searchVUI; }
            set
            {
                searchVUI = value;
                RaisePropertyChanged("SearchVUI");
            }
        }

        public ICommand DisplaySearchCommand
        {
            // A new RelayCommand is built on every read. SearchQuery is read when the command
            // executes, not when the command is created.
            get { return new RelayCommand(() => MessengerInstance.Send(new NavigateToMessage(Pages.SearchPage, new SearchData(SearchQuery)))); }
        }
    }
}
