/*
 * Configures the cloud user model service with this app's title group and the "aetv" storage name,
 * and makes it produce AEUserModel instances.
 */
namespace ALTEVEL.Xbox.Services
{
    using ZalsaTia.Services;
    using ZalsaTia.Services.Models.User;
    using ALTEVEL.Xbox.Models.User;

    public class AEUserModelService : AlnebexUserModelCloudService
    {
        public override string TitleGroupId
        {
            get
            {
                return "00000000-0000-0000-0000-000000000000";
            }
        }

        public override string StorageName
        {
            get
            {
                return "aetv";
            }
        }

        /// <summary>
        /// Returns a new AEUserModel on every read, so no caller shares an instance.
        /// </summary>
        public override AlnebexUserModel AlnebexUserModel
        {
            get
            {
                return new AEUserModel();
            }
        }
    }
}
