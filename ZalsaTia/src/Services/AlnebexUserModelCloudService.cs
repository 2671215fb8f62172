using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using System;
using System.Net;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Security.XAuth;
using System.IO;
using System.Text;
using System.Net.Browser;
using ZalsaTia.Services.Models.User;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Alnebex implementation of the UserModelService that talks to the cloud service.
    /// </summary>
    public abstract class AlnebexUserModelCloudService : AlnebexUserModelService
    {
        /// <summary>
        /// The literal ends in ",json" with a comma, so the stored object name is exactly that text
        /// and must match what earlier saves wrote.
        /// </summary>
        private const string StorageUrl = "/users/xuid({0})/storage/titlestorage/titlegroups/{1}/data/{2}/usermodel,json";

        private const string HEADER_CONTRACT_VERSION = "x-xbl-contract-version";
		private const string HEADER_AUTHORIZATION = "Authorization";
		private const string METHOD_GET = "GET";
		private const string METHOD_PUT = "PUT";

        public abstract AlnebexUserModel AlnebexUserModel { get; }
        public abstract string TitleGroupId { get; }
        public abstract string StorageName { get; }
        public virtual string ContentType { get { return "application/json"; } }

        /// <see cref="AlnebexUserModelService.LoadUserModel" />
        public override void LoadUserModel(ISignedInGamer gamer, AlnebexUserModel defaultUserModel, Action<AlnebexUserModel> callback)
        {
            // Every failure path still invokes the callback, so the caller always receives a
            // model, never an exception.
            try
            {
                // create request
                HttpWebRequest request = CreateHttpRequest(gamer, METHOD_GET);

                // get response
                request.BeginGetResponse(acb =>
                {
                    try
                    {
                        // get response
                        HttpWebResponse serviceResponse = (HttpWebResponse)request.EndGetResponse(acb);
                        Stream streamResponse = serviceResponse.GetResponseStream();
                        StreamReader streamRead = new StreamReader(streamResponse);
                        string request_output = streamRead.ReadToEnd();
                        streamRead.Close();
                        serviceResponse.Close();
                        
                        // create user model
                        var userModel = AlnebexUserModel;
                        // Deserialize fills the instance returned by the AlnebexUserModel property,
                        // and that same instance is handed back.
                        userModel.Deserialize(request_output);
                        callback(userModel);
                    }
                    catch 
                    {
                        // A missing blob, an HTTP error status or bad JSON all land here and yield
                        // the AlnebexUserModel property unchanged.
                        callback(AlnebexUserModel); // create new user model
                    }
                }, request);
            }
            catch 
            {
                // A failure while building the request, such as getting the token, gives a plain
                // new model rather than the property's instance.
                callback(new AlnebexUserModel()); // create new user model
            }
        }

        /// <see cref="AlnebexUserModelService.SaveUserModel" />
        public override void SaveUserModel(ISignedInGamer gamer, AlnebexUserModel userModel, Action<AlnebexUserModel> callback)
        {
            // The callback, when given, gets the saved model once the service has taken it, or null
            // when the save failed.
            try
            {
                HttpWebRequest request = CreateHttpRequest(gamer, METHOD_PUT);
                request.ContentType = ContentType; // specify content
                request.BeginGetRequestStream(acb =>
               {
                   try
                   {
                       // write serialized data
                       Stream streamWrite = request.EndGetRequestStream(acb);
                       // Disposing the writer flushes it and closes the request stream, which must
                       // happen before BeginGetResponse sends the body, also when writing fails.
                       using (StreamWriter requestWriter = new StreamWriter(streamWrite))
                       {
                           requestWriter.Write(userModel.Serialize());
                       }
                       
                       // get response
                       request.BeginGetResponse(result => GetResponseCallback(result, userModel, callback), request);
                   }
                   catch
                   {
                       if (callback != null)
                           callback(null);
                   }
               }, request);
            }
            catch 
            {
                if (callback != null)
                    callback(null);
            }
        }

        /// <summary>
        /// Completes the PUT and closes the response; the body is not read. The callback, when
        /// given, gets the model when the service took it, else null.
        /// </summary>
        private void GetResponseCallback(IAsyncResult asynchronousResult, AlnebexUserModel userModel, Action<AlnebexUserModel> callback)
        {
            AlnebexUserModel savedUserModel = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;
                HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                Stream streamResponse = response.GetResponseStream();
                streamResponse.Close();
                response.Close();
                savedUserModel = userModel;
            }
            catch 
            {
            }

            if (callback != null)
                callback(savedUserModel);
        }

        private HttpWebRequest CreateHttpRequest(ISignedInGamer gamer, string method)
        {
            // get server settings
            IServerSettings settings = IoC.Get<IServerSettings>();
            String xboxServiceUrl = settings.XBoxServiceUrn.AbsoluteUri;

            // get token
            XAuthTokenRequest xAuthTokenRequest = new XAuthTokenRequest();
            // The token is requested for the service URN, and its UserId fills the xuid segment of
            // the path.
            var token = xAuthTokenRequest.GetToken(gamer.PlayerIndex, settings.XBoxServiceUrn);

            // build url
            string requestUrl = xboxServiceUrl + string.Format(StorageUrl, (long)token.UserId, TitleGroupId, StorageName);

            // create request
            var request = (HttpWebRequest)WebRequestCreator.ClientHttp.Create(new Uri(requestUrl));
            request.Method = method;

            // headers
            request.Headers[HEADER_CONTRACT_VERSION] = "1";
            // The token bytes are sent as UTF-8 text after the "XBL2.0 x=" prefix.
            request.Headers[HEADER_AUTHORIZATION] = "XBL2.0 x=" + Encoding.UTF8.GetString(token.GetBytes(), 0, token.GetBytes().Length);

            return request;
        }
    }
}
