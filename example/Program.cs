// The example host: does the console's part and no more. It creates the App, raises Startup (with
// the deep link given as its argument), runs the UI dispatcher on its main thread and takes the
// user's input as lines on standard input, one at a time on that thread:
//   screen            the current page, its visual state, its view model's public properties and its list
//   press <Name>      presses the named element of the current page (a pivot item, by name or header, is selected)
//   do <path>         runs the command at that property path of the current view model
//   set <path> <text> types the text into that property of the current view model
//   back              the B button;  wait <seconds>  lets timers run;  quit
// It prints the config, the user model loaded, the pages the app opens, its errors and what its work throws; the
// Omniture stand-in prints the analytics hits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Controls.MasterPage;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.UI;
using ALTEVEL.Xbox;
using ALTEVEL.Xbox.Services;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Set by the quit command, by the app's shutdown message and, through the dispatcher, when
        /// standard input ends. Main's loop stops on it, and the reader thread checks it after each
        /// finished line, so no input after a quit is run.
        /// </summary>
        static bool quit;
        /// <summary>
        /// Makes the config and provider list print once, at the first navigation message, rather
        /// than on every page change.
        /// </summary>
        static bool configShown;

        public static void Main(string[] args)
        {
            // Registered before the App is created, so messages the app sends during Start already
            // reach these handlers.
            Messenger.Default.Register<NavigateToMessage>(typeof(Program), OnNavigateTo);
            Messenger.Default.Register<NavigateToErrorMessage>(typeof(Program), m =>
                Console.WriteLine("error: {0} - {1}", m.ErrorData.Title, m.ErrorData.Message));
            Messenger.Default.Register<ZalsaTia.Services.Messages.UserModelLoadedMessage>(typeof(Program), m =>
            {
                // The message itself is not read: the loaded model is fetched from the repository,
                // which must therefore be resolvable through IoC when this message arrives.
                var user = IoC.Get<ZalsaTia.Services.Interfaces.IUserModelDataRepository>().ApplicationOwnerUserModel;
                Console.WriteLine("user model: {0}, {1} bookmarks, {2} searches", user.GamerTag, user.ProgramBookmarks.Count, user.SearchHistoryList.Count);
            });
            Messenger.Default.Register<ApplicationShutdownMessage>(typeof(Program), m =>
            {
                Console.WriteLine("app: shut down");
                quit = true;
            });

            var app = new App();
            // Only the first argument is used, as the deep link. With no arguments, Start gets
            // null rather than an empty dictionary.
            app.Start(args.Length > 0 ? new Dictionary<string, string> { { App.DeepLinkParameter, args[0] } } : null);

            // A background thread, so a reader still blocked in ReadLine does not keep the process
            // alive once Main returns.
            var reader = new Thread(() => ReadInput(app)) { IsBackground = true };
            reader.Start();
            while (!quit)
            {
                try
                {
                    // Pumps the UI dispatcher on this thread until quit is set. The one-day limit
                    // only bounds each call, and the outer loop calls again if it returns early.
                    Dispatcher.Current.RunUntil(() => quit, TimeSpan.FromDays(1));
                }
                catch (Exception e)
                {
                    // An exception from queued work leaves RunUntil; it is printed and the loop
                    // resumes, so one failing callback does not end the host. This also catches
                    // failures in Execute that happen before its own try, such as the casts of
                    // RootVisual and ContentFrame.
                    Console.WriteLine("exception: {0}: {1}", e.GetType().Name, e.Message);
                }
            }
        }

        /// <summary>
        /// Hands each line to the UI thread and waits for it to be done before reading the next.
        /// </summary>
        static void ReadInput(App app)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // One event per line: the reader waits on it, so the next line is read only after
                // this one has finished on the UI thread and commands never overlap. A wait
                // command therefore also holds back input.
                var done = new ManualResetEventSlim();
                string command = line.Trim();
                Dispatcher.Current.BeginInvoke(() =>
                {
                    try
                    {
                        Execute(app, command);
                    }
                    finally
                    {
                        // Set in finally so the reader is released even when Execute throws;
                        // without it the reader would wait forever.
                        done.Set();
                    }
                });
                done.Wait();
                if (quit)
                {
                    return;
                }
            }

            // End of input ends the host. quit is set through the dispatcher so that it changes on
            // the thread that runs Main's loop.
            Dispatcher.Current.BeginInvoke(() => quit = true);
        }

        static void Execute(App app, string line)
        {
            // Splits into at most three words, the last keeping its inner spaces: "set Query hello
            // world" gives "set", "Query" and "hello world".
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }

            var master = (FrameworkElement)app.RootVisual;
            var frame = (Frame)master.FindName("ContentFrame");
            // Null when the frame shows something other than a CoreView. The screen command
            // reports that case; the other commands then fail and are reported by the catch below.
            var page = frame.Content as CoreView;
            try
            {
                switch (words[0])
                {
                    case "screen":
                        Screen(master, page);
                        break;
                    case "press":
                        // A two-word name is rebuilt from the second and third words, so a pivot
                        // header containing a space can be pressed. A press with no name fails on
                        // words[1] and is reported below.
                        Press(page, words.Length > 2 ? words[1] + " " + words[2] : words[1]);
                        break;
                    case "do":
                        // Commands run with a null parameter. One whose CanExecute is false is
                        // skipped without a message.
                        var command = Resolve(page, words[1]) as ICommand;
                        if (command == null)
                        {
                            Console.WriteLine("no command at {0}", words[1]);
                        }
                        else if (command.CanExecute(null))
                        {
                            command.Execute(null);
                        }

                        break;
                    case "set":
                        int dot = words[1].LastIndexOf('.');
                        // With a dot, the owner is the object at the path before it:
                        // "Search.Query" sets Query on what Resolve gives for "Search". Without a
                        // dot, the owner is the page's or the selected tab's view model.
                        object owner = dot < 0 ? ViewModelFor(page, words[1]) : Resolve(page, words[1].Substring(0, dot));
                        PropertyInfo property = owner.GetType().GetProperty(words[1].Substring(dot + 1));
                        // The text is converted to the property's type, and a missing text becomes
                        // an empty string. An unknown property or a text that will not convert
                        // ends in the catch below.
                        property.SetValue(owner, Convert.ChangeType(words.Length > 2 ? words[2] : string.Empty, property.PropertyType), null);
                        break;
                    case "back":
                        // B goes to the focused element when focus is inside the content frame, so
                        // that control sees it first; otherwise it is raised on the frame itself.
                        var focused = FocusManager.GetFocusedElement() as UIElement;
                        (IsInside(focused, frame) ? focused : frame).RaiseGamePadButtonDown(GamePadButton.B);
                        break;
                    case "wait":
                        // Runs the dispatcher for that many seconds so timers and queued work
                        // advance. The reader is still waiting on this line, so no input is taken
                        // meanwhile.
                        Dispatcher.Current.Run(TimeSpan.FromSeconds(double.Parse(words[1])));
                        break;
                    case "quit":
                        quit = true;
                        break;
                    default:
                        Console.WriteLine("commands: screen, press <Name>, do <path>, set <path> <text>, back, wait <seconds>, quit");
                        break;
                }
            }
            catch (Exception e)
            {
                // Reflection calls wrap the target's exception, so the inner message is printed
                // when there is one.
                Console.WriteLine("{0} failed: {1}", line, e.InnerException != null ? e.InnerException.Message : e.Message);
            }
        }

        static void Screen(FrameworkElement master, CoreView page)
        {
            var topBar = master.FindName("TopBar") as AppLandingTopMasterPageBar;
            // A missing top bar prints an empty gamertag instead of failing.
            Console.WriteLine("gamertag: {0}", topBar == null ? null : topBar.GamerTag0);
            if (page == null)
            {
                Console.WriteLine("page: none");
                return;
            }

            Console.WriteLine("page: {0}", page.GetType().Name);
            Console.WriteLine("state: {0}", string.Join(", ", VisualStateManager.GetCurrentStates(page).Values));
            Print(page.ViewModel, "  ");
            // The first PagedList met in a depth-first walk of the page's visual tree.
            var list = Find<ItemsControl>(page, l => l is ZalsaTia.Controls.List.PagedList);
            if (list != null)
            {
                Console.WriteLine("list: {0} [{1}]", list.Items.Count, string.Join("; ", list.Items.Cast<object>().Select(Title)));
            }

            Pivot pivot = Find<Pivot>(page, p => true);
            if (pivot != null)
            {
                // Marks the selected tab with "*" and shows each tab by its header, or by its name
                // when it has none, e.g. "*Episodes | Clips".
                Console.WriteLine("tabs: {0}", string.Join(" | ", pivot.Items.Cast<FrameworkElement>().Select(i =>
                    (i == pivot.SelectedItem ? "*" : string.Empty) + (i is PivotItem && ((PivotItem)i).Header != null ? ((PivotItem)i).Header : i.Name))));
                // Printed only when the selected tab's content is itself a CoreView.
                CoreViewModel tab = SelectedTabViewModel(page);
                if (tab != null)
                {
                    Console.WriteLine("tab:");
                    Print(tab, "  ");
                }
            }
        }

        /// <summary>
        /// The view model's own public properties (not MVVM Light's, not its services), lists as a count
        /// and titles, an item or option as its title, label or query.
        /// </summary>
        static void Print(object viewModel, string indent)
        {
            if (viewModel == null)
            {
                return;
            }

            Console.WriteLine("{0}{1}", indent, viewModel.GetType().Name);
            // Leaves out indexers, members declared by MVVM Light's base classes and properties
            // marked Inject (also when inherited). Sorting by name keeps the output in the same
            // order every time.
            foreach (PropertyInfo property in viewModel.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(ViewModelBase) && p.DeclaringType != typeof(ObservableObject) && !p.IsDefined(typeof(InjectAttribute), true))
                .OrderBy(p => p.Name))
            {
                object value;
                try
                {
                    value = property.GetValue(viewModel, null);
                }
                catch (Exception e)
                {
                    // A getter that throws shows as its exception's type in parentheses, unwrapped
                    // from reflection's wrapper, so one failing property does not stop the
                    // listing.
                    value = "(" + (e.InnerException ?? e).GetType().Name + ")";
                }

                var list = value as IEnumerable;
                // Strings are enumerable too and are kept whole. Any other sequence is enumerated
                // in full and shown as a count and titles, e.g. "3 [A; B; C]".
                if (list != null && !(value is string))
                {
                    List<object> items = list.Cast<object>().ToList();
                    value = items.Count + " [" + string.Join("; ", items.Select(Title)) + "]";
                }
                else if (value is ICommand)
                {
                    value = "(command)";
                }
                else if (value != null)
                {
                    value = Title(value);
                }

                Console.WriteLine("{0}  {1} = {2}", indent, property.Name, value);
            }
        }

        static string Title(object item)
        {
            // Looks for Title, then Label, then SearchQuery. An item with none of these prints its
            // own ToString, an item whose title is null prints its type name, and a null item
            // prints "null".
            PropertyInfo title = item == null ? null : item.GetType().GetProperty("Title") ?? item.GetType().GetProperty("Label") ?? item.GetType().GetProperty("SearchQuery");
            object value = title == null ? item : title.GetValue(item, null);
            return value == null ? (item == null ? "null" : item.GetType().Name) : value.ToString();
        }

        static void Press(CoreView page, string name)
        {
            // A tab by its name or header, else the named element of the selected tab, else of the page.
            Pivot pivot = Find<Pivot>(page, p => true);
            // The header is compared with name.Equals, so only a string header equal to the name
            // matches; other tabs can still be reached by their Name.
            FrameworkElement element = pivot == null ? null : pivot.Items.OfType<PivotItem>().FirstOrDefault(i => i.Name == name || name.Equals(i.Header));
            var selected = pivot == null ? null : pivot.SelectedItem as PivotItem;
            // The selected tab is searched before the whole page, so an element in that tab wins
            // over a same-named one elsewhere.
            element = element ?? (selected == null ? null : Find<FrameworkElement>(selected, e => e.Name == name)) ?? Find<FrameworkElement>(page, e => e.Name == name);
            var pivotItem = element as PivotItem;
            var control = element as Control;
            // A tab is selected through its visual parent, which must be the Pivot. A found
            // element that is not a Control is reported as if it were missing.
            if (pivotItem != null)
            {
                ((Pivot)VisualTreeHelper.GetParent(pivotItem)).SelectedItem = pivotItem;
            }
            else if (control != null)
            {
                // Focus comes first, so the A press is handled with the control focused.
                control.Focus();
                control.RaiseGamePadButtonDown(GamePadButton.A);
            }
            else
            {
                Console.WriteLine("no {0} to press", name);
            }
        }

        /// <summary>
        /// A property path ("A.B[2].C") from the page's view model, or from the selected tab's when
        /// the page's has no such first property.
        /// </summary>
        static object Resolve(CoreView page, string path)
        {
            // For example, "Items[2].Title" starts from the view model chosen by "Items", reads
            // Items, takes its element at 0-based index 2, then reads Title from it. An unknown
            // name gives a null PropertyInfo and fails there; callers report the error.
            object value = ViewModelFor(page, path);
            foreach (string part in path.Split('.'))
            {
                string name = part.Split('[')[0];
                value = value.GetType().GetProperty(name).GetValue(value, null);
                if (part.Contains("["))
                {
                    // The index is the text between '[' and the trailing ']'. Only one index per
                    // segment is read.
                    int index = int.Parse(part.Substring(part.IndexOf('[') + 1).TrimEnd(']'));
                    value = ((IEnumerable)value).Cast<object>().ElementAt(index);
                }
            }

            return value;
        }

        static object ViewModelFor(CoreView page, string path)
        {
            // Only the first name of the path, before any '.' or '[', decides which view model to
            // start from.
            string first = path.Split('.', '[')[0];
            CoreViewModel viewModel = page.ViewModel;
            // The page's view model is used when it has that property or when there is no tab view
            // model; only otherwise is the selected tab's used.
            return viewModel.GetType().GetProperty(first) == null && SelectedTabViewModel(page) != null ? SelectedTabViewModel(page) : viewModel;
        }

        static CoreViewModel SelectedTabViewModel(CoreView page)
        {
            Pivot pivot = Find<Pivot>(page, p => true);
            var item = pivot == null ? null : pivot.SelectedItem as PivotItem;
            var view = item == null ? null : item.Content as CoreView;
            return view == null ? null : view.ViewModel;
        }

        static T Find<T>(DependencyObject root, Func<T, bool> match) where T : DependencyObject
        {
            // Depth-first, with each child tested before its descendants, so the first match in
            // document order wins; a null root gives null. Only elements already in the visual
            // tree can be found.
            for (int i = 0; root != null && i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                var found = child as T;
                if (found != null && match(found))
                {
                    return found;
                }

                found = Find(child, match);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        static bool IsInside(DependencyObject element, DependencyObject ancestor)
        {
            // The element itself counts, so the frame is inside itself; a null element is never
            // inside anything.
            for (; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (element == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        static void OnNavigateTo(NavigateToMessage message)
        {
            if (!configShown)
            {
                configShown = true;
                // Assumes the registered IServerSettings is an AEServerSettings; the cast throws
                // otherwise.
                var settings = (AEServerSettings)IoC.Get<IServerSettings>();
                var config = settings.Configuration;
                Console.WriteLine("config: featured {0}", config.FeatureFeedURL);
                Console.WriteLine("config: shows {0}", config.ShowFeedUrl);
                Console.WriteLine("config: topics {0}", config.TopicsFeedUrl);
                Console.WriteLine("config: just added {0}", config.JustAddedFeedUrl);
                Console.WriteLine("config: titles {0}", config.TitleFeedURL);
                Console.WriteLine("config: search {0}", config.SearchEndPoint);
                Console.WriteLine("providers: {0}", string.Join(", ", settings.MvpdDataList.Keys));
            }

            Console.WriteLine("page: {0}", message.PageUri);
        }
    }
}
