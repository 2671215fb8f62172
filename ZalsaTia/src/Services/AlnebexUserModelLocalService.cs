using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using System;
using System.IO;
using ZalsaTia.Services.Models.User;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Alnebex implementation of the UserModelService that talks to isolated storage.
    /// </summary>
    public abstract class AlnebexUserModelLocalService : AlnebexUserModelService
    {
        public abstract string ApplicationName { get; }
        public abstract string ContainerName { get; }
        public abstract string UserModelName { get; }
        public abstract AlnebexUserModel AlnebexUserModel { get; }

        #region AlnebexUserModelService Members

        /// <see cref="AlnebexUserModelService.LoadUserModel" />
        public override void LoadUserModel(ISignedInGamer gamer, AlnebexUserModel defaultUserModel, Action<AlnebexUserModel> callback)
        {
            // The device is bound to the gamer's controller index, so each player reads and writes
            // their own storage.
            StorageDevice device = new StorageDevice(((PlayerIndex)(gamer.PlayerIndex)));

            // create an object for the async calls
            ServiceState state = new ServiceState();
            state.Gamer = gamer;
            state.StorageDevice = device;
            state.UserModel = defaultUserModel;
            state.Callback = callback;
            state.StorageContainerOpenCallback = OnStorageDeviceOpenContainerToRead;
            state.ServiceDoneCallback = InvokeLoadCallback;

            // execute asynchronous method invocation
            this.ExecuteService(state);
        }

        /// <see cref="AlnebexUserModelService.SaveUserModel" />
        public override void SaveUserModel(ISignedInGamer gamer, AlnebexUserModel userModel, Action<AlnebexUserModel> callback)
        {
            StorageDevice device = new StorageDevice(((PlayerIndex)(gamer.PlayerIndex)));

            // create an object for the async calls
            ServiceState state = new ServiceState();
            state.Gamer = gamer;
            state.StorageDevice = device;
            state.UserModel = userModel;
            state.Callback = callback;
            state.StorageContainerOpenCallback = OnStorageDeviceOpenContainerToWrite;
            state.ServiceDoneCallback = InvokeCallback;

            // execute asynchronous method invocation
            this.ExecuteService(state);
        }

        #endregion

        /// <summary>
        /// Carries one load or save through the asynchronous container open, with the callbacks
        /// that differ between the two.
        /// </summary>
        protected class ServiceState
        {
            public ISignedInGamer Gamer;
            public StorageDevice StorageDevice;
            public AlnebexUserModel UserModel;
            public Action<AlnebexUserModel> Callback;

            public Action<ServiceState, StorageContainer> StorageContainerOpenCallback;
            public Action<ServiceState> ServiceDoneCallback;
        }

        private List<ServiceState> serviceStates = new List<ServiceState>();

        /// <summary>
        /// Only one container is open at a time. A request that finds the queue empty starts at
        /// once, and the rest wait to be started by the one before them.
        /// </summary>
        private void ExecuteService(ServiceState state)
        {
            bool executeNow = false;

            // The count check and the Add share one lock, so two callers cannot both see an empty
            // queue and start together.
            lock (this)
            {
                if (this.serviceStates.Count == 0)
                    executeNow = true;

                // add in case we need to wait in line
                this.serviceStates.Add(state);
            }

            if (executeNow)
                this.ExecuteServiceNow(state);
        }

		private void ExecuteServiceNow(ServiceState state)
		{
			try
			{
				state.StorageDevice.BeginOpenContainer(this.ApplicationName, this.ContainerName, new AsyncCallback(OnStorageDeviceOpenContainer), state);
			}
			catch
			{
				// A request that cannot start still leaves the line, so the next one runs.
				state.ServiceDoneCallback(state);
				this.ExecuteNextService(state);
			}
		}

        private void OnStorageDeviceOpenContainer(IAsyncResult result)
        {
            // retrieved stored state
            ServiceState state = (ServiceState)result.AsyncState;

            try
            {
                // execute async callback
                using (StorageContainer container = state.StorageDevice.EndOpenContainer(result))
                {
                    state.StorageContainerOpenCallback(state, container);
                }
            }
            catch
            {
                // A container that cannot be opened or read still answers the caller; a load keeps
                // the default model.
                state.ServiceDoneCallback(state);
            }

            this.ExecuteNextService(state);
        }

        /// <summary>
        /// Removes the finished state and starts the next one in line.
        /// </summary>
        private void ExecuteNextService(ServiceState state)
        {
            // execute the next one in line
            ServiceState next = null;
            lock (this)
            {
                // The finished state is removed before the next one is picked, so index 0 is
                // always a state that has not run yet.
                this.serviceStates.Remove(state);

                if (this.serviceStates.Count > 0)
                    next = this.serviceStates[0];
            }

            if (next != null)
                this.ExecuteServiceNow(next);
        }

        #region Service Callbacks

        protected virtual void OnStorageDeviceOpenContainerToRead(ServiceState state, StorageContainer container)
        {
            // check to see if there is a model
            if (container.FileExists(this.UserModelName))
            {
                // read the model
                using (Stream stream = container.OpenFile(this.UserModelName, FileMode.Open))
                {
                    StreamReader reader = new StreamReader(stream);
                    string json = reader.ReadToEnd();

                    // create user model
                    var userModel = AlnebexUserModel;
                    userModel.Deserialize(json);

                    // The model is still the one from the AlnebexUserModel property; if the file is
                    // absent, the default passed to LoadUserModel is kept.
                    if(userModel != null)
                        state.UserModel = userModel;
                }
            }

            // dispose because synchronous
            container.Dispose();

            // we are done
            state.ServiceDoneCallback(state);
        }

        protected virtual void OnStorageDeviceOpenContainerToWrite(ServiceState state, StorageContainer container)
        {
            // FileMode.Create truncates any earlier model, so a shorter JSON leaves no leftover
            // bytes behind.
            using (Stream stream = container.OpenFile(this.UserModelName, FileMode.Create))
            {
                StreamWriter writer = new StreamWriter(stream);
                writer.Write(state.UserModel.Serialize());
                writer.Flush();
                writer.Close();
            }

            // dispose because synchronous
            container.Dispose();

            // we are done
            state.ServiceDoneCallback(state);
        }

        #endregion

        /// <summary>
        /// The gamertag always comes from the signed-in gamer, overriding whatever the stored model
        /// held.
        /// </summary>
        private void InvokeLoadCallback(ServiceState state)
        {
            // check for null
            var userModel = state.UserModel;
            if (userModel == null)
                userModel = new AlnebexUserModel();

            // inject data we know
            userModel.GamerTag = state.Gamer.Gamertag;

            state.UserModel = userModel;
            InvokeCallback(state);
        }

        private void InvokeCallback(ServiceState state)
        {
            if (state.Callback != null)
                state.Callback(state.UserModel);
        }
    }
}
