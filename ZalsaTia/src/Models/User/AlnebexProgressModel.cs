/*
 * Holds a video's id together with its total duration and playback position. All three are plain
 * read-write properties over backing fields, with no validation or change notification.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;

namespace ZalsaTia.Models.User
{
    public class AlnebexProgressModel : CoreModel
    {
        public AlnebexProgressModel() : base() {}

        private TimeSpan _duration;       
        public TimeSpan Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        private TimeSpan _progress;        
        public TimeSpan Progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        private string _videoId;
        public string Id
        {
            get { return _videoId; }
            set { _videoId = value; }
        }


    }
}
