// Stand-in for the video framework's NavigationService (Microsoft.Xbox.Samples.Video.Services.Navigation): shows the app's pages in the root frame as the navigation messages ask, keeps the back stack and answers the B button.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.UI;

namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    /// <summary>
    /// Receives NavigateTo, NavigateBack, NavigateBackThenTo, NavigateToError and
    /// ApplicationShutdown messages from any thread and carries them out on the UI dispatcher, in
    /// the first Frame of Application.RootVisual. A page "/Assembly;component/Path/View.xaml" is
    /// the x:Class of that XAML (a page that is not there fails before the current one is left); a
    /// new view is made on each visit (going back too) and handed its data. Leaving a page sends
    /// NavigatingMessage, then calls its view model's OnNavigatedFrom (a page left for good gets
    /// DisposeView first and DisposeModel after); the new page's view model gets OnNavigatedTo
    /// once the page is shown. The error page opens for a NavigateToErrorMessage unless one is
    /// shown already (until ClearErrorMessage). B on the root frame does what the page's
    /// BackActionValue says.
    /// </summary>
    public class NavigationService : INavigationService, IAppServiceEarlyStart, ISingleton
    {
        private static readonly Uri ErrorPage = new Uri("/ZalsaTia;component/UI/ErrorPrompt/ErrorPromptView.xaml", UriKind.Relative);

        private readonly Stack<KeyValuePair<Uri, object>> backStack = new Stack<KeyValuePair<Uri, object>>();
        private KeyValuePair<Uri, object> current;
        private ErrorData errorShown;
        private Frame hookedFrame;

        public void StartService()
        {
            Messenger.Default.Register<NavigateToMessage>(this, m => OnUiThread(() => NavigateTo(m.PageUri, m.Data)));
            Messenger.Default.Register<NavigateBackMessage>(this, m => OnUiThread(() => GoBack(m.Steps)));
            Messenger.Default.Register<NavigateBackThenToMessage>(this, m => OnUiThread(() => NavigateBackThenTo(m.PageUri, m.Data, m.Steps)));
            Messenger.Default.Register<NavigateToErrorMessage>(this, m => OnUiThread(() => ShowError(m.ErrorData)));
            Messenger.Default.Register<ApplicationShutdownMessage>(this, m => OnUiThread(Shutdown));
        }

        public void StopService()
        {
            Messenger.Default.Unregister(this);
        }

        public void ClearErrorMessage()
        {
            errorShown = null;
        }

        /// <summary>
        /// The frame pages are shown in: the root visual or the first frame inside it.
        /// </summary>
        private static Frame RootFrame
        {
            get
            {
                Frame frame = FindFrame(Application.Current == null ? null : Application.Current.RootVisual);
                if (frame == null)
                {
                    throw new InvalidOperationException("The app shows no frame to navigate in.");
                }

                return frame;
            }
        }

        private static Frame FindFrame(DependencyObject element)
        {
            if (element == null || element is Frame)
            {
                return (Frame)element;
            }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Frame frame = FindFrame(VisualTreeHelper.GetChild(element, i));
                if (frame != null)
                {
                    return frame;
                }
            }

            return null;
        }

        private static void OnUiThread(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// The view type of a page: the x:Class of its XAML, an embedded resource of its assembly.
        /// </summary>
        private static Type ViewType(Uri page)
        {
            string[] parts = page.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            Assembly assembly = Assembly.Load(new AssemblyName(parts[0]));
            using (Stream xaml = assembly.GetManifestResourceStream(parts[1]))
            {
                if (xaml == null)
                {
                    throw new InvalidOperationException("No page at " + page);
                }

                return assembly.GetType((string)XDocument.Load(xaml).Root.Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml")), true);
            }
        }

        private static CoreViewModel ViewModelOf(Frame frame)
        {
            var view = frame.Content as CoreView;
            return view == null ? null : view.ViewModel;
        }

        private void NavigateTo(Uri page, object data)
        {
            Type viewType = ViewType(page);
            if (RootFrame.Content != null)
            {
                Leave(false);
                backStack.Push(current);
            }

            Show(viewType, page, data);
        }

        /// <summary>
        /// Leaves the current page for good, drops steps - 1 pages of the back stack and shows the page.
        /// </summary>
        private void NavigateBackThenTo(Uri page, object data, int steps)
        {
            Type viewType = ViewType(page);
            if (RootFrame.Content != null)
            {
                Leave(true);
            }

            for (int i = 1; i < steps && backStack.Count > 0; i++)
            {
                backStack.Pop();
            }

            Show(viewType, page, data);
        }

        private void GoBack(int steps)
        {
            if (backStack.Count == 0)
            {
                return;
            }

            Leave(true);
            KeyValuePair<Uri, object> page = backStack.Pop();
            for (int i = 1; i < steps && backStack.Count > 0; i++)
            {
                page = backStack.Pop();
            }

            Show(ViewType(page.Key), page.Key, page.Value);
        }

        /// <summary>
        /// Makes the page's view, hands it the data, shows it and tells its view model.
        /// </summary>
        private void Show(Type viewType, Uri page, object data)
        {
            Frame frame = RootFrame;
            var view = (FrameworkElement)Activator.CreateInstance(viewType);
            var coreView = view as CoreView;
            if (coreView != null)
            {
                coreView.Data = data;
            }

            current = new KeyValuePair<Uri, object>(page, data);
            frame.Content = view;
            CoreViewModel viewModel = ViewModelOf(frame);
            if (viewModel != null)
            {
                viewModel.OnNavigatedTo();
            }

            if (frame != hookedFrame)
            {
                frame.GamePadButtonDown += OnGamePadButtonDown;
                hookedFrame = frame;
            }
        }

        private void Leave(bool forGood)
        {
            Frame frame = RootFrame;
            Messenger.Default.Send(new NavigatingMessage());
            var disposable = frame.Content as IDisposableView;
            if (forGood && disposable != null)
            {
                disposable.DisposeView();
            }

            CoreViewModel viewModel = ViewModelOf(frame);
            if (viewModel != null)
            {
                viewModel.OnNavigatedFrom();
                if (forGood)
                {
                    viewModel.DisposeModel();
                }
            }
        }

        /// <summary>
        /// Opens the error page with the error, unless one is already shown.
        /// </summary>
        private void ShowError(ErrorData error)
        {
            if (errorShown == null)
            {
                errorShown = error;
                NavigateTo(ErrorPage, error);
            }
        }

        private void Shutdown()
        {
            Frame frame = RootFrame;
            if (frame.Content != null)
            {
                Leave(true);
                frame.Content = null;
            }

            backStack.Clear();
        }

        private void OnGamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            CoreViewModel viewModel = ViewModelOf((Frame)sender);
            if (e.Button != GamePadButton.B || viewModel == null)
            {
                return;
            }

            e.Handled = true;
            switch (viewModel.BackActionValue)
            {
                case BackAction.Custom:
                    if (viewModel.CustomBackAction != null)
                    {
                        viewModel.CustomBackAction();
                    }

                    break;
                case BackAction.Exit:
                case BackAction.ExitApplication:
                case BackAction.HideApplication:
                    Messenger.Default.Send(new ApplicationShutdownMessage());
                    break;
                case BackAction.None:
                case BackAction.Disable:
                    break;
                default:
                    GoBack(1);
                    break;
            }
        }
    }
}
