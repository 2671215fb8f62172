// Stand-in for the console's social-network link post (a link shared to the profile's social network): each post is recorded in SocialNetworkLinkPost.Posts, written as a line to the host's output and completes at once; nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Raised when a post has completed.
    /// </summary>
    public class SocialNetworkPostCompletedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A link with its title, caption, description and picture, to post for a profile.
    /// </summary>
    public class SocialNetworkLinkPost
    {
        private static readonly List<SocialNetworkLinkPost> posts = new List<SocialNetworkLinkPost>();

        public SocialNetworkLinkPost(Uri link, string title, string caption, string description, Uri picture)
        {
            this.Link = link;
            this.Title = title;
            this.Caption = caption;
            this.Description = description;
            this.Picture = picture;
        }

        /// <summary>
        /// Every post made so far, oldest first.
        /// </summary>
        public static IList<SocialNetworkLinkPost> Posts
        {
            get { lock (posts) { return posts.ToArray(); } }
        }

        public event EventHandler<SocialNetworkPostCompletedEventArgs> Completed;

        public Uri Link { get; private set; }

        public string Title { get; private set; }

        public string Caption { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// The picture shown with the link; null when none is shown.
        /// </summary>
        public Uri Picture { get; private set; }

        /// <summary>
        /// The gamertag of the profile that posted; null until posted.
        /// </summary>
        public string Gamertag { get; private set; }

        /// <summary>
        /// The Kinect tracking id of the user who posted, or 0.
        /// </summary>
        public int TrackingId { get; private set; }

        public void PostAsync(SignedInGamer gamer)
        {
            this.PostAsync(gamer, 0);
        }

        /// <summary>
        /// Records the post for the profile, writes it to the output and raises Completed.
        /// </summary>
        public void PostAsync(SignedInGamer gamer, int trackingId)
        {
            this.Gamertag = gamer.Gamertag;
            this.TrackingId = trackingId;
            lock (posts)
            {
                posts.Add(this);
            }

            Console.Out.WriteLine("social: " + this.Gamertag + " posted \"" + this.Title + "\" " + this.Link);

            EventHandler<SocialNetworkPostCompletedEventArgs> handler = this.Completed;
            if (handler != null)
            {
                handler(this, new SocialNetworkPostCompletedEventArgs());
            }
        }
    }
}
