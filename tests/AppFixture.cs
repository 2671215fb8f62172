using System;
using System.IO;
using System.Threading.Tasks;
using ALTEVEL.Xbox;
using ALTEVEL.Xbox.Services;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Xunit;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Models.User;

namespace Tests
{
    /// <summary>
    /// The stand-in feed server on a free port and the App started against it, once for every test
    /// of the "App" collection (the IoC container and the feed cache are static, as on the console).
    /// </summary>
    public class AppFixture : IDisposable
    {
        public FeedServer.FeedServer Server { get; private set; }
        public App App { get; private set; }
        public NavigateToMessage FirstNavigation { get; private set; }

        public AppFixture()
        {
            Server = new FeedServer.FeedServer(0, Path.Combine(AppContext.BaseDirectory, "data"));
            Server.Start();
            Environment.SetEnvironmentVariable("AE_CONFIG_URL", Server.BaseUrl + "config.json");
            Environment.SetEnvironmentVariable("XBOX_SERVICE_ENDPOINT", Server.BaseUrl + "activeservices");
            Environment.SetEnvironmentVariable("XBOX_PARENTAL_MAX_RATING", "TV-PG");

            var navigated = new TaskCompletionSource<NavigateToMessage>();
            Messenger.Default.Register<NavigateToMessage>(this, m => navigated.TrySetResult(m));
            App = new App();
            App.Start();
            FirstNavigation = Wait(navigated.Task);
            Messenger.Default.Unregister<NavigateToMessage>(this);
        }

        public static T Wait<T>(Task<T> task)
        {
            Assert.True(task.Wait(TimeSpan.FromSeconds(20)), "no answer in time");
            return task.Result;
        }

        /// <summary>
        /// Calls a feed method with its two callbacks and returns what the success callback got.
        /// </summary>
        public static T Call<T>(Action<Action<T>, Action<Exception>> feed)
        {
            var answer = new TaskCompletionSource<T>();
            feed(r => answer.TrySetResult(r), e => answer.TrySetException(e));
            return Wait(answer.Task);
        }

        /// <summary>
        /// The catalog's video with that platform id, as a deep link finds it.
        /// </summary>
        public static AlnebexVideoModel Episode(string platformId)
        {
            return (AlnebexVideoModel)Call<MediaContentModel>((ok, err) => IoC.Get<IProgramDataProvider>().GetDeepLinkedProgram(platformId, "Video", ok, err));
        }

        /// <summary>
        /// The owner's user model as the title storage holds it.
        /// </summary>
        public static AlnebexUserModel StoredUserModel()
        {
            var owner = IoC.Get<ISignedInGamersProvider>().ApplicationOwnerUser;
            return Call<AlnebexUserModel>((ok, err) => new AEUserModelService().LoadUserModel(owner, null, ok));
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
