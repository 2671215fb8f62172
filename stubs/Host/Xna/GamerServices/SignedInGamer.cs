// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.SignedInGamer: the profile signed in on the console, read from XBOX_GAMERTAG, XBOX_XUID, XBOX_SIGNED_IN_LIVE, XBOX_PARENTAL_MAX_RATING and XBOX_PARENTAL_PASSCODE.
using System;
using System.Collections.Generic;
using Microsoft.Xbox.Services;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A profile signed in on the console. There is one, in the first controller slot; it has no
    /// premium membership unless a test gives it one.
    /// </summary>
    public class SignedInGamer
    {
        private static List<SignedInGamer> signedInGamers;

        private readonly int maxTelevisionRatingLevel;

        private SignedInGamer(string gamertag, long xuid, bool isSignedInToLive, int maxTelevisionRatingLevel)
        {
            this.Gamertag = gamertag;
            this.Xuid = xuid;
            this.IsSignedInToLive = isSignedInToLive;
            this.PlayerIndex = PlayerIndex.One;
            this.maxTelevisionRatingLevel = maxTelevisionRatingLevel;
        }

        /// <summary>
        /// The profiles signed in, read from the environment on first use: XBOX_GAMERTAG (default
        /// "Player1"), XBOX_XUID (default 2533274790395904), XBOX_SIGNED_IN_LIVE (default true) and
        /// XBOX_PARENTAL_MAX_RATING (a TV rating such as "TV-PG"; default none, so nothing is limited).
        /// </summary>
        public static IList<SignedInGamer> SignedInGamers
        {
            get
            {
                if (signedInGamers == null)
                {
                    long xuid;
                    bool isSignedInToLive;
                    string maxRating = Environment.GetEnvironmentVariable("XBOX_PARENTAL_MAX_RATING");
                    int maxRatingIndex = string.IsNullOrEmpty(maxRating) ? -1 : Array.IndexOf(ContentRating.TelevisionRatingNames, maxRating.Trim().ToUpperInvariant());

                    signedInGamers = new List<SignedInGamer>
                    {
                        new SignedInGamer(
                            ReadSetting("XBOX_GAMERTAG") ?? "Player1",
                            long.TryParse(ReadSetting("XBOX_XUID"), out xuid) ? xuid : 2533274790395904,
                            bool.TryParse(ReadSetting("XBOX_SIGNED_IN_LIVE"), out isSignedInToLive) ? isSignedInToLive : true,
                            maxRatingIndex < 0 ? int.MaxValue : maxRatingIndex * 2)
                    };
                }

                return signedInGamers;
            }
        }

        public string Gamertag { get; private set; }

        public long Xuid { get; private set; }

        public bool IsSignedInToLive { get; private set; }

        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>
        /// Whether the profile's membership includes premium video; false unless a test sets it.
        /// </summary>
        public bool HasPremiumVideoAccess { get; set; }

        /// <summary>
        /// Whether the family settings let the parent's pass code unlock content above the limit:
        /// XBOX_PARENTAL_PASSCODE (default true), read on each call.
        /// </summary>
        public static bool PasscodeUnlocksContent
        {
            get
            {
                bool unlocks;
                return bool.TryParse(ReadSetting("XBOX_PARENTAL_PASSCODE"), out unlocks) ? unlocks : true;
            }
        }

        /// <summary>
        /// The highest rating of that type (a RatingType as an int) the profile's family settings
        /// allow; only television is limited, by XBOX_PARENTAL_MAX_RATING.
        /// </summary>
        public ContentRating GetRating(int ratingType)
        {
            int level = (RatingType)ratingType == RatingType.Television ? this.maxTelevisionRatingLevel : int.MaxValue;
            return new ContentRating((RatingType)ratingType, 0, level);
        }

        /// <summary>
        /// Reads the profile (its gamer picture) in the background; the callback gets the result
        /// to hand to EndGetProfile.
        /// </summary>
        public IAsyncResult BeginGetProfile(AsyncCallback callback, object asyncState)
        {
            var task = System.Threading.Tasks.Task.Factory.StartNew(s => new GamerProfile(), asyncState);
            task.ContinueWith(t => callback(t));
            return task;
        }

        public GamerProfile EndGetProfile(IAsyncResult result)
        {
            return ((System.Threading.Tasks.Task<GamerProfile>)result).Result;
        }

        private static string ReadSetting(string variable)
        {
            string value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? null : value.Trim();
        }
    }
}
