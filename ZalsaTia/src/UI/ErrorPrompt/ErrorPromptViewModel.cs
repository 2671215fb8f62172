/*
 * Drives the error page. OnDataSet copies the header, title, message and optional retry action
 * from ErrorData, and picks one of three visual states that decide which buttons the page offers.
 * Retry runs the stored action, or navigates back when there is none. Exit asks the app to shut
 * down, and Go Home navigates to the VOD landing page. Until the user picks Retry, the Back button
 * exits the app. Leaving the page clears the navigation service's error message.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ZalsaTia.Models;
using ZalsaTia.Models.Show;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.UI.SharedItemViews.Show;
using GalaSoft.MvvmLight.Command;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;


namespace ZalsaTia.UI.ErrorPrompt
{
    public class ErrorPromptViewModel : AlnebexCoreViewModel
    {        
        /// <summary>
        /// Values written to CurrentVisualStateName by SetButtonState, one for each ErrorOptions
        /// case.
        /// </summary>
        public const string ExitButtonOnlyStateName = "ExitOnly";
        public const string ExitOrGoHomeStateName = "GoHomeOrExit";
        public const string RetryOrExitStateName = "RetryOrExit";

        /// <summary>
        /// Starts true, so Back exits the application; RetryLastView sets it to false, after which
        /// the base class's back action applies.
        /// </summary>
        private bool isExitAppOnBack = true;

        [Inject]
        public INavigationService NavigationService
        {
            get;
            set;
        }

        public override BackAction BackActionValue
        {
            get
            {
                if (this.isExitAppOnBack)
                {
                    return BackAction.Exit;
                }
                else
                {
                    return base.BackActionValue;
                }
            }
        }

        public override void OnDataSet()
        {
            // If Data is not ErrorData, nothing is copied and the visual state is left as it was.
            var errorData = this.Data as ErrorData;

            if (errorData != null)
            {                
                this.ErrorHeader = errorData.Header;
                this.ErrorTitle = errorData.Title;
                this.ErrorMessage = errorData.Message;

                this.RetryAction = errorData.ActionOnRetry;

                this.SetButtonState(errorData.ErrorOptionsProvided);
            }
        }

        private void SetButtonState(ErrorOptions availableOptions)
        {
            switch (availableOptions)
            {
                case ErrorOptions.ExitApplication:
                    base.CurrentVisualStateName = ExitButtonOnlyStateName;
                    break;

                case ErrorOptions.ApplicationHomeOrExitApplication:
                    base.CurrentVisualStateName = ExitOrGoHomeStateName;
                    break;

                case ErrorOptions.RetryOrExitApplication:
                // Any ErrorOptions value not matched above also shows Retry and Exit.
                default:
                    base.CurrentVisualStateName = RetryOrExitStateName;
                    break;
            }
        }

        /// <summary>
        /// Message header
        /// </summary>
        public string ErrorHeader
        {
            // Plain auto-property with no change notification; OnDataSet fills it.
            get;
            set;
        }

        /// <summary>
        /// Error prompt title
        /// </summary>
        public string ErrorTitle 
        { 
            get;
            set; 
        }

        /// <summary>
        /// Error prompt message
        /// </summary>
        public string ErrorMessage 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Method to re-execute the last service request if the user
        /// selects retry
        /// </summary>
        private Action RetryAction
        {
            get;
            set;
        }

        /// <summary>
        /// XAML Binding for the retry command
        /// </summary>
        public ICommand RetryCommand
        {
            get
            {
                // Each read builds a new RelayCommand over RetryLastView.
                return new RelayCommand(this.RetryLastView);
            }
        }

        /// <summary>
        /// Runs the retry action, or goes back to the last view if there is none
        /// </summary>
        public void RetryLastView()
        {
            // Cleared before the retry runs, so Back no longer exits the app from this point on.
            this.isExitAppOnBack = false;

            // With no retry action, the user is sent back to the previous page instead.
            if (this.RetryAction == null)
            {
                base.MessengerInstance.Send<NavigateBackMessage>(new NavigateBackMessage());
            }
            else
            {
                this.RetryAction();
            }
        }

        /// <summary>
        /// XAML Binding for the Exit command
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // Shutdown is requested through the messenger rather than done here.
                        base.MessengerInstance.Send<ApplicationShutdownMessage>(new ApplicationShutdownMessage());
                    });
            }
        }

        /// <summary>
        /// XAML binding for the goto home command
        /// </summary>
        public ICommand GoHomeCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        // Navigates to the VOD landing page, not back through the page history.
                        base.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.VodLandingPage));
                    });
            }
        }

        public override NavigationItemType LegendType
        {
            get
            {
                // Requests no navigation legend for the error page.
                return NavigationItemType.None;
            }
        }

        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            // Clears the error message held by the navigation service once the user leaves this
            // page.
            this.NavigationService.ClearErrorMessage();
        }

        public Visibility GamerVisibility
        {
            get
            {
                // Always Collapsed on this page.
                return Visibility.Collapsed;
            }
        }        
    }
}
