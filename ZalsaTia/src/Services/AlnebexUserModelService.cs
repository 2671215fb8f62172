/*
 * Abstract contract for loading and saving a gamer's user model, where each operation hands the
 * resulting model to a callback instead of returning it.
 */
using System;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using ZalsaTia.Services.Models.User;

namespace ZalsaTia.Services
{
    public abstract class AlnebexUserModelService
    {
        public abstract void LoadUserModel(ISignedInGamer gamer, AlnebexUserModel defaultUserModel, Action<AlnebexUserModel> callback);

        public abstract void SaveUserModel(ISignedInGamer gamer, AlnebexUserModel userModel, Action<AlnebexUserModel> callback);
    }
}
