// Stand-in for the video framework's authenticated-user repository (Microsoft.Xbox.Samples.Video.Services.Authentication): records each UserAuthenticatedMessage's user and forgets the user on XboxLiveUserSignedOutMessage.
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using ZalsaTia.Services;

namespace Microsoft.Xbox.Samples.Video.Services.Authentication
{
    /// <summary>
    /// The users authenticated while the service runs, newest last; one instance for the app,
    /// started with the app.
    /// </summary>
    public class AuthenticatedUserRepository : IAuthenticatedUserRepository, IAppServiceEarlyStart, ISingleton
    {
        private readonly List<AuthenticatedUserProperties> users = new List<AuthenticatedUserProperties>();

        public void StartService()
        {
            Messenger.Default.Register<UserAuthenticatedMessage>(this, OnUserAuthenticated);
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, OnUserSignedOut);
        }

        public void StopService()
        {
            Messenger.Default.Unregister<UserAuthenticatedMessage>(this, OnUserAuthenticated);
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, OnUserSignedOut);
        }

        public long CurrentlyAuthenticatedUserXuid
        {
            get
            {
                lock (users)
                {
                    return users.Count == 0 ? 0 : users[users.Count - 1].XboxLiveId;
                }
            }
        }

        public IEnumerable<long> AuthenticatedUserXuids()
        {
            lock (users)
            {
                return users.Select(u => u.XboxLiveId).ToList();
            }
        }

        public IAuthenticatedUser AuthenticatedUser
        {
            get
            {
                lock (users)
                {
                    return users.Count == 0 ? new AuthenticatedUserProperties { Properties = new Dictionary<string, object>() } : users[users.Count - 1];
                }
            }
        }

        public IList<AuthenticatedUserProperties> AuthenticatedUsersList
        {
            get
            {
                lock (users)
                {
                    return users.ToList();
                }
            }
        }

        public AuthenticatedUserProperties GetAuthenticatedUserByXuid(long xuid)
        {
            lock (users)
            {
                return users.FirstOrDefault(u => u.XboxLiveId == xuid);
            }
        }

        public AuthenticatedUserProperties GetAuthenticatedUserByGamerTag(string gamerTag)
        {
            lock (users)
            {
                return users.FirstOrDefault(u => u.GamerTag == gamerTag);
            }
        }

        /// <summary>
        /// A user authenticated again replaces the earlier record.
        /// </summary>
        private void OnUserAuthenticated(UserAuthenticatedMessage message)
        {
            lock (users)
            {
                users.RemoveAll(u => u.XboxLiveId == message.XboxLiveId);
                users.Add(new AuthenticatedUserProperties
                {
                    XboxLiveId = message.XboxLiveId,
                    AppToken = message.AppToken,
                    GamerTag = message.GamerTag,
                    PlayerIndex = message.PlayerIndex,
                    Properties = message.Properties
                });
            }
        }

        private void OnUserSignedOut(XboxLiveUserSignedOutMessage message)
        {
            lock (users)
            {
                users.RemoveAll(u => u.GamerTag == message.GamerTag);
            }
        }
    }
}
