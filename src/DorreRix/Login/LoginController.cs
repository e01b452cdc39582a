/*
 * Drives the login-screen network calls and turns each reply into one of eight callbacks. The
 * owner must assign all eight before making any request, because they are invoked without null
 * checks. GetConfig has to succeed first: it fills configModel, whose URLs every login, Facebook,
 * nickname and register request reads, and it copies several URLs into CONFIG. Each reply is
 * checked twice, first the transport errorCode and then the Code inside the decrypted JSON
 * payload. Login, Facebook login and nickname update share LoginAuthenProcess, so a successful
 * nickname update ends in loginSuccess just like a normal login.
 */
using BaseConnect;
using Newtonsoft.Json;
using UnityEngine;

namespace DorreRix.Login
{
    public class LoginController
    {
        private ConfigUrlModel configModel;

        public delegate void GetConfigSuccessDelegate(ConfigUrlModel config);

        public delegate void LoginSuccessDelegate(AccountModel accountModel);

        public delegate void GetDataDelegate(string data);

        public delegate void UpdateVersionDelegate(bool isForceUpdate, string linkUpdate);

        public GetConfigSuccessDelegate getConfigSuccess;
        public LoginSuccessDelegate loginSuccess;
        public LoginSuccessDelegate registerSuccess;
        public GetDataDelegate loginFail;
        public GetDataDelegate registerFail;
        public GetDataDelegate getDataFail;
        public GetDataDelegate updateNickName;
        public UpdateVersionDelegate updateVersion;

        public void LoginAuthen(string userName, string passWord, string captcha = "")
        {
            MyConnector.instance.Login(configModel.LoginUrl, userName, passWord, captcha, LoginAuthenProcess);
        }

        public void LoginFacebook(string token)
        {
            MyConnector.instance.LoginFacebook(configModel.LoginFbUrl, token, LoginAuthenProcess);
        }

        private void LoginAuthenProcess(ResponseData response)
        {
            if (response.errorCode != 0)
            {
                loginFail(response.errorMessage);
            }
            else
            {
                // The payload arrives encrypted and is decrypted with Utils.DecryptionData before
                // Json.NET maps it onto the response model.
                ResponseModel<AccountModel> loginData = JsonConvert.DeserializeObject<ResponseModel<AccountModel>>(Utils.DecryptionData(response.data));
                if (loginData.Code != 0)
                {
                    // Code -54 is not treated as a failure. The reply carries the account id, and
                    // the owner is asked to collect a nickname, which UpdateNickname then sends.
                    if (loginData.Code != -54)
                    {
                        loginFail(loginData.Messenger);
                    }
                    else
                    {
                        updateNickName(loginData.DataResponse.AccountId.ToString());
                    }
                }
                else
                {
                    loginSuccess(loginData.DataResponse);
                }
            }
        }

        public void UpdateNickname(string nickname)
        {
            // The reply is routed back into LoginAuthenProcess, so the server's answer to a
            // nickname update is handled as a login result.
            MyConnector.instance.UpdateNickName(configModel.UpdateInfoUrl, nickname, LoginAuthenProcess);
        }

        public void RegisterAuthen(string userName, string passWord, string captcha = "")
        {
            MyConnector.instance.Register(configModel.RegisterUrl, userName, passWord, captcha, RegisterAuthenProcess);
        }

        private void RegisterAuthenProcess(ResponseData response)
        {
            if (response.errorCode != 0)
            {
                registerFail(response.errorMessage);
            }
            else
            {
                ResponseModel<AccountModel> registerData = JsonConvert.DeserializeObject<ResponseModel<AccountModel>>(Utils.DecryptionData(response.data));
                if (registerData.Code != 0)
                {
                    registerFail(registerData.Messenger);
                }
                else
                {
                    registerSuccess(registerData.DataResponse);
                }
            }
        }

        public void GetConfig()
        {
            MyConnector.instance.GetDataNoParam(CONFIG.CONFIG_AUTHEN_URL, GetConfigProcess);
        }

        void GetConfigProcess(ResponseData response)
        {
            if (response.errorCode != 0)
            {
                getDataFail(response.errorMessage);
            }
            else
            {
                ResponseModel<ConfigUrlModel> configData = JsonConvert.DeserializeObject<ResponseModel<ConfigUrlModel>>(Utils.DecryptionData(response.data));

                if (configData.Code != 0)
                {
                    getDataFail(configData.Messenger);
                }
                else
                {
                    // The CONFIG URLs are written before the version check, so they are set even
                    // when the update branch runs.
                    configModel = configData.DataResponse;
                    MyLocalization.ReadLocalizationCfg(configModel.Localization);
                    CONFIG.CONFIG_GAME_URL = configModel.GameConfigUrl;
                    CONFIG.LIST_PRODUCT = configModel.GetListProductIap;
                    CONFIG.CREATE_IAP_ORDER = configModel.CreateIapOrder;
                    CONFIG.CONFIRM_IAP_ORDER = configModel.ConfirmIapOrder;
                    // WebGL builds never take the update branch. When the branch is taken,
                    // getConfigSuccess is not called on this reply, so the owner's success
                    // handling does not run.
                    if (IsSmallVersion(configModel.LastestClientVersion) && Application.platform != RuntimePlatform.WebGLPlayer)
                    {
                        Debug.Log(configModel.LastestClientVersion);
                        string url = configModel.UpdateNewestAndroid;
                        updateVersion(configModel.IsForceUpdate, url);
                    }
                    else
                    {
                        getConfigSuccess(configModel);
                    }
                }
            }
        }

        /// <summary>
        /// Encodes major.minor.patch as major*10000 + minor*100 + patch and returns true only when
        /// the server version is strictly higher. For example, server 1.2.10 gives 10210 against
        /// client 1.2.9 at 10209, so the result is true; equal versions give false. A string with
        /// fewer than three parts, or with a non-numeric part, throws.
        /// </summary>
        bool IsSmallVersion(string clientVersion)
        {
            string[] newClientVersion = clientVersion.Split('.');
            string[] oldClientVersion = CONFIG.CLIENT_VERSION.Split('.');
            int newVersion = (int.Parse(newClientVersion[0]) * 10000) + (int.Parse(newClientVersion[1]) * 100) + int.Parse(newClientVersion[2]);
            int oldVersion = (int.Parse(oldClientVersion[0]) * 10000) + (int.Parse(oldClientVersion[1]) * 100) + int.Parse(oldClientVersion[2]);
            if (oldVersion < newVersion)
                return true;
            return false;
        }
    }
}
