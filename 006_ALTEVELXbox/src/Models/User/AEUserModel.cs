namespace ALTEVEL.Xbox.Models.User
{
    using Newtonsoft.Json;
    using System;
    using ZalsaTia.Services.Models.User;

    public class AEUserModel : AlnebexUserModel
    {
        public Type GetUserDataType()
        {
            return typeof(AEUserModel);
        }

        /// <summary>
        /// The incoming model must be an AEUserModel. Any other type leaves the cast null, and
        /// reading the lists then throws.
        /// </summary>
        public override void UpdateFrom(AlnebexUserModel model)
        {
            base.UpdateFrom(model);
            AEUserModel aeUserModel = model as AEUserModel;
            // The lists are assigned by reference, so this model and the source model share the
            // same list instances afterwards.
            this.SearchHistoryList = aeUserModel.SearchHistoryList;
            this.ProgramBookmarks = aeUserModel.ProgramBookmarks;
            this.HistoryBookmarks = aeUserModel.HistoryBookmarks;
            this.ProgressList = aeUserModel.ProgressList;
        }

        public override void Deserialize(string content)
        {
            // The text is parsed into a new instance and then copied into this object, so callers
            // keep their existing reference.
            AEUserModel userModel = (AEUserModel)JsonConvert.DeserializeObject(content, typeof(AEUserModel));
            this.UpdateFrom(userModel);
        }

        public override string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

    }
}
