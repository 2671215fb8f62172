/*
 * Models this app's user data and round-trips it as JSON: Deserialize parses the content into a
 * fresh AEUserModel and passes it to UpdateFrom on this instance.
 */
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

        public override void Deserialize(string content)
        {
            AEUserModel userModel = (AEUserModel)JsonConvert.DeserializeObject(content, typeof(AEUserModel));
            this.UpdateFrom(userModel);
        }

        public override string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

    }
}
