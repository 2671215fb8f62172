/*
 * Steps to a neighbouring episode in a media list by Id, and formats durations and image URIs for
 * display. Both list methods find the index of the first item whose Id equals the episode's and
 * read one slot away from it. They return null at a list end, when nothing matches, or when the
 * neighbour is not an EpisodeModel.
 */
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalsaTia.Helpers
{
    public static class AlnebexMediaHelper
    {
        /// <summary>
        /// Reads the slot before the match: a match at index 3 returns videoList[2], and a match at
        /// index 0 returns null.
        /// </summary>
        public static EpisodeModel GetNextVideoFromList(EpisodeModel program, List<MediaContentModel> videoList)
        {
            EpisodeModel newProgram = null;
            List<MediaContentModel> found = videoList.Where(model => model.Id == program.Id).ToList();
            if (found != null && found.Count() > 0)
            {
                int currentPos = videoList.IndexOf(found.First());

                if (currentPos > 0)
                {
                    newProgram = videoList[currentPos - 1] as EpisodeModel;
                }
            }

            return newProgram;
        }

        /// <summary>
        /// Reads the slot after the match: in a five-item list, a match at index 4 returns null.
        /// </summary>
        public static EpisodeModel GetPreviousVideoFromList(EpisodeModel program, List<MediaContentModel> videoList)
        {
            EpisodeModel newProgram = null;
            List<MediaContentModel> found = videoList.Where(model => model.Id == program.Id).ToList();
            if (found != null && found.Count() > 0)
            {
                int currentPos = videoList.IndexOf(found.First());

                if (currentPos < videoList.Count - 1)
                {
                    newProgram = videoList[currentPos + 1] as EpisodeModel;
                }
            }

            return newProgram;
        }

        public static string DurationToString(TimeSpan duration)
        {
            string theDuration;
            // Hours fold into minutes because TotalMinutes is truncated: 1 h 5 m 3 s gives 65 and
            // 3, while 45 s falls to the seconds-only format with 45.
            int minutes = (int)duration.TotalMinutes;
            if (minutes > 0)
            {
                theDuration = Localization.Format("DurationMinutesAndSeconds", (int)duration.TotalMinutes, duration.Seconds);
            }
            else
            {
                theDuration = Localization.Format("DurationSecondsOnly", duration.Seconds);
            }

            return theDuration;
        }

        public static Uri GetImageUri(string uriString, bool useFallbackWhenMissing = true)
        {
            if (!String.IsNullOrEmpty(uriString))
            {
                // This constructor needs an absolute URI and throws UriFormatException on a
                // relative or malformed string.
                return new Uri(uriString);
            }

            if (useFallbackWhenMissing)
            {
                return new Uri("/Images/MissingImageThumbnail.png", UriKind.Relative);
            }
            return null;
        }
    }
}
