using System.Collections.Generic;
using ZalsaTia.Services.Models.User;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Map of XUID's to Alnebex User Models
    /// </summary>
    public class XuidToAlnebexUserModelMap : List<AlnebexUserModel>
    {
    }
}
