// Stand-in for the video framework's IPlaybackProgressDataRepository (Microsoft.Xbox.Samples.Video.Services): where the player keeps how far each program was watched.
using System;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// The application owner's playback position and completion of each program.
    /// </summary>
    public interface IPlaybackProgressDataRepository
    {
        void SetProgress(ProgramModel program, TimeSpan position);

        void RemoveProgress(ProgramModel program);

        TimeSpan GetProgress(ProgramModel program);

        void SetCompleted(ProgramModel program);

        void RemoveCompleted(ProgramModel program);

        bool GetCompleted(ProgramModel program);
    }
}
