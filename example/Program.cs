// The example host: does the console's part and no more. It creates the App, raises Startup and
// prints what the app loads, the pages it opens and the errors it reports, until "quit" or the end
// of standard input.
using System;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using ALTEVEL.Xbox;
using ALTEVEL.Xbox.Services;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Messenger.Default.Register<NavigateToMessage>(typeof(Program), OnNavigateTo);
            Messenger.Default.Register<NavigateToErrorMessage>(typeof(Program), m =>
                Console.WriteLine("error: {0} - {1}", m.ErrorData.Title, m.ErrorData.Message));

            var app = new App();
            app.Start();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
        }

        static void OnNavigateTo(NavigateToMessage message)
        {
            var settings = (AEServerSettings)IoC.Get<IServerSettings>();
            var config = settings.Configuration;
            Console.WriteLine("config: featured {0}", config.FeatureFeedURL);
            Console.WriteLine("config: shows {0}", config.ShowFeedUrl);
            Console.WriteLine("config: topics {0}", config.TopicsFeedUrl);
            Console.WriteLine("config: just added {0}", config.JustAddedFeedUrl);
            Console.WriteLine("config: titles {0}", config.TitleFeedURL);
            Console.WriteLine("config: search {0}", config.SearchEndPoint);
            Console.WriteLine("providers: {0}", string.Join(", ", settings.MvpdDataList.Keys));
            Console.WriteLine("page: {0}", message.PageUri);
        }
    }
}
