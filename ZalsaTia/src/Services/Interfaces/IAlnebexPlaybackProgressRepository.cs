using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;

namespace ZalsaTia.Services.Interfaces
{
    /// <summary>
    /// Provides read-only access to yellow bar progress percentages.  
    /// These percentages are stored using the Xbox title storage service.
    /// Valid percentages are floating point values that range from 0 to 1.  
    /// </summary>
    public interface IAlnebexPlaybackProgressRepository : IPlaybackProgressDataRepository
    {
        /// <summary>
        /// Returns the stored fraction for this program, from 0 to 1, as the class summary states.
        /// </summary>
        double GetProgressPercentage(ProgramModel program);
    }
}
