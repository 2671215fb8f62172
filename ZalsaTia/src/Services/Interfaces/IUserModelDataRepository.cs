using ZalsaTia.Services.Models.User;

namespace ZalsaTia.Services.Interfaces
{
    /// <summary>
    /// Holds the user model of the profile that owns the app.
    /// </summary>
    public interface IUserModelDataRepository
    {
        AlnebexUserModel ApplicationOwnerUserModel { get; set; }
    }
}
