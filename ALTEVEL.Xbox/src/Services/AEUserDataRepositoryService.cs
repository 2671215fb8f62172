/*
 * Specializes the shared user data repository for this app. It supplies AEUserModel instances and
 * saves through a lazily created AEUserModelService, but only for gamers found by tag. It loads a
 * model by gamer tag and stamps the gamer's Xuid and tag onto the loaded model before handing it
 * on and rebuilding bookmarks.
 */
namespace ALTEVEL.Xbox.Services
{
    using System;
    using ZalsaTia.Services;
    using ZalsaTia.Services.Models.User;
    using ALTEVEL.Xbox.Models.User;
    using Microsoft.Xbox.Samples.Video.Services;

    public class AEUserDataRepositoryService : AlnebexUserDataRepositoryService, IUserSettingsDataRepository
    {
        private AEUserModelService userModelService;

        /// <summary>
        /// Created on first read and reused afterwards, so every save and load goes through one
        /// service instance.
        /// </summary>
        protected override AlnebexUserModelService UserModelService
        {
            get
            {
                if (this.userModelService == null)
                {
                    this.userModelService = new AEUserModelService();
                }

                return this.userModelService;
            }
        }

        /// <summary>
        /// Usage data always reads as off and the setter discards values, so this setting cannot be
        /// turned on here.
        /// </summary>
        public bool SendUsageData
        {
            get { return false; }
            set { }
        }

        public bool PromptedUserForUsageData
        {
            get { return true; }
            set { }
        }

        protected override void SaveUserModel(AlnebexUserModel userModel)
        {
            // Only ALTEVEL models are saved. Null models and other model types are skipped without
            // saving anything.
            if (userModel != null && userModel is AEUserModel)
            {
                var gamer = this.SignedInGamersProvider.GetSignedInGamer(userModel.GamerTag);

                // When the lookup by gamer tag returns null, nothing is saved.
                if (gamer != null)
                {
                    this.UserModelService.SaveUserModel(gamer, userModel, null);
                }
            }
        }

        protected override void AddNewUserModel(long xuid, string gamerTag)
        {
            var userModel = new AEUserModel()
            {
                Xuid = xuid,
                GamerTag = gamerTag,
            };
            this.UserModels.Add(userModel);
        }

        protected override AlnebexUserModel CreateNewAlnebexUserModel()
        {
            return new AEUserModel();
        }

        /// <summary>
        /// Expects userProperties.GamerTag to name a gamer the lookup finds, as its result is used
        /// without a null check. The Xuid is set on the gamer before loading, and the callback
        /// copies the tag and Xuid onto the loaded model, then invokes onModelLoaded before
        /// InitBookmarkDictionary runs.
        /// </summary>
        protected override void LoadUserModel(AuthenticatedUserProperties userProperties, AlnebexUserModel defaultUserModel, Action<AlnebexUserModel> onModelLoaded)
        {
            var gamer = this.SignedInGamersProvider.GetSignedInGamer(userProperties.GamerTag);
            gamer.Xuid = userProperties.XboxLiveId;
            this.UserModelService.LoadUserModel(gamer, defaultUserModel, (usermodel) =>
            {
                usermodel.GamerTag = gamer.Gamertag;
                usermodel.Xuid = gamer.Xuid;
                onModelLoaded.Invoke(usermodel);
                InitBookmarkDictionary();
            });
        }
    }
}
