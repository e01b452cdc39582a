/*
 * Runs the login screen. Awake builds a LoginController, wires its callbacks, looks up the UI
 * children and requests the server config, then initialises the Facebook SDK. The config reply
 * decides whether the player is sent to a store update, stopped by a busy or maintenance popup, or
 * shown the login and register tabs. Button handlers validate input locally, show a loading popup
 * and call the controller. The controller's callbacks either show a localized error popup or, on
 * success, save the login fields, set up the player and open the lobby. A successful registration
 * immediately logs in with the same credentials.
 */
using BaseConnect;
using BaseNetWork;
using Facebook.Unity;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix.Login
{
    public class LoginView : MonoBehaviour
    {
        private LoginController controller;
        private Text version;
        //Login
        private Button btnLogin;
        private InputField userNameIFLogin;
        private InputField passwordIFLogin;
        //Register
        private Button btnRegister;
        private InputField userNameIFRegis;
        private InputField passwordIFRegis;
        private InputField passwordIFRegisAgain;
        //Action tab login or register
        private Button btnChangetabRegister;
        private Button btnChangeTabLogin;
        private GameObject tabLogin;
        private GameObject tabRegis;
        //Button open fb popup
        private Button btnLoginFb;

        // Hot line
        private Text textHotline;
        private Button btnHotLine;

        private void Awake()
        {
            // Init runs first, so the controller, its callbacks and the UI references all exist
            // before the config request can answer.
            Init();
            if (!FB.IsInitialized)
            {
                FB.Init(this.InitCallback);            
            }
            else
            {
                FB.ActivateApp();
                // This dialog mode is set only when the SDK was already initialised; the
                // InitCallback path leaves it unchanged.
                FB.Mobile.ShareDialogMode = ShareDialogMode.NATIVE;
            }
        }

        private void InitCallback()
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        private void CreateReference()
        {
            userNameIFLogin = Utils.FindChildByName<InputField>(gameObject, "LoginTab/NickNameInputField");
            passwordIFLogin = Utils.FindChildByName<InputField>(gameObject, "LoginTab/PassInputField");
            userNameIFRegis = Utils.FindChildByName<InputField>(gameObject, "RegisterTab/NickNameInputField");
            passwordIFRegis = Utils.FindChildByName<InputField>(gameObject, "RegisterTab/PassInputField");
            passwordIFRegisAgain = Utils.FindChildByName<InputField>(gameObject, "RegisterTab/PassAgainInputField");
            passwordIFRegisAgain.onEndEdit.AddListener(OnEndPasswordConfirmRegister);
            btnLoginFb = Utils.FindChildByName<Button>(gameObject, "LoginTab/btnFacebook");
            btnLoginFb.onClick.AddListener(ClickLoginFacebook);

            // Fills the login fields from the values LoginSuccess saved, so a returning player
            // finds them prefilled.
            userNameIFLogin.text = EncryptedPlayerPrefs.GetString("USER_NAME_Vip");
            passwordIFLogin.text = EncryptedPlayerPrefs.GetString("PASSWORD_Vip");
            version = Utils.FindChildByName<Text>(gameObject, "version");
            //Buton Login/Regis
            btnLogin = Utils.FindChildByName<Button>(gameObject, "LoginTab/btnLogin");
            btnLogin.onClick.AddListener(ClickLoginButton);

            btnChangetabRegister = Utils.FindChildByName<Button>(gameObject, "LoginTab/btnRegister");
            btnChangetabRegister.onClick.AddListener(ChangeTabRegister);

            btnRegister = Utils.FindChildByName<Button>(gameObject, "RegisterTab/btnRegister");
            btnRegister.onClick.AddListener(ClickRegisterButton);

            btnChangeTabLogin = Utils.FindChildByName<Button>(gameObject, "RegisterTab/btnBack");
            btnChangeTabLogin.onClick.AddListener(ChangetabLogin);

            //TAB
            tabLogin = transform.Find("LoginTab").gameObject;
            tabRegis = transform.Find("RegisterTab").gameObject;

            textHotline = Utils.FindChildByName<Text>(gameObject, "TexHotline/Text");
            btnHotLine = Utils.FindChildByName<Button>(gameObject, "imgBoxHotline");
            btnHotLine.onClick.AddListener(ClickButtonHotline);

            Image imgLogo = Utils.FindChildByName<Image>(gameObject, "Logo");

            // Loads every asset under Resources/General and uses the first one named
            // logo_talverix. If that asset is not a Sprite, the as-cast yields null and the logo
            // image is cleared. Exceptions from any entry are swallowed and the scan moves on.
            UnityEngine.Object[] objs = Resources.LoadAll("General");

            for (int i = 0; i < objs.Length; i++)
            {
                try
                {
                    if(objs[i].name.Equals("logo_talverix"))
                    {
                        Sprite sprite = objs[i] as Sprite;
                        imgLogo.sprite = sprite;
                        break;
                    }
                }
                catch 
                {
                    
                }
            }
        }


        void Init()
        {
            // Every callback is assigned before GetConfig, because LoginController invokes them
            // without null checks.
            controller = new LoginController();
            controller.loginSuccess = LoginSuccess;
            controller.loginFail = LoginFail;
            controller.registerSuccess = RegisterSuccess;
            controller.registerFail = RegisterFail;
            controller.getDataFail = GetDataFail;
            controller.getConfigSuccess = GetConfigSuccess;
            controller.updateNickName = UpdateNickName;
            controller.updateVersion = ShowForceUpdate;
            // GetConfigFail is handed to the loading popup; it is the same handler used to retry
            // after a failed config fetch.
            Singleton<UIManager>.Instance.PopupView.ShowLoading(GetConfigFail);
            CreateUI();
            controller.GetConfig();
        }

        private void CreateUI()
        {
            CreateReference();
        }

        void GetDataFail(string error)
        {
            Singleton<UIManager>.Instance.PopupView.HideLoading();
            // Closing the error popup runs GetConfigFail, which shows loading again and
            // re-requests the config, so a failed fetch keeps being retried until one succeeds.
            Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText(error), GetConfigFail);
        }

        void GetConfigSuccess(ConfigUrlModel config)
        {
            CONFIG.ANDROID_URL = config.UpdateNewestAndroid;
            CONFIG.IOS_URL = config.UpdateNewestIos;
            version.text = string.Format("Current version: {0}\nLast version: {1}", CONFIG.CLIENT_VERSION, config.LastestClientVersion);
            
            if (config.RegisterFeature == 1)
            {
                btnChangetabRegister.gameObject.SetActive(true);
            } 
            else
            {           
                btnChangetabRegister.gameObject.SetActive(false);
            }

            // For Busy or Maintain the loading popup is not hidden here, and the only action
            // offered quits the app.
            if (config.ServerLogicStatus == EServerStatus.Busy)
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("SERVER_BUSY"), QuitGame);
            }
            else if (config.ServerLogicStatus == EServerStatus.Maintain)
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("SERVER_MAINTAIN"), QuitGame);
            }
            else
            {
                // Resets MyConnector's Cookies string before the player can log in.
                MyConnector.instance.Cookies = string.Empty;
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                if (config.HotLine != string.Empty)
                {
                    textHotline.text = config.HotLine;
                    CONFIG.HOTLINE = config.HotLine;
                    btnHotLine.gameObject.SetActive(true);
                }
                else
                {
                    btnHotLine.gameObject.SetActive(false);
                }
            }
        }

        private void QuitGame()
        {
            Application.Quit();
        }

        /// <summary>
        /// A forced update offers only a button that opens the store link and quits. An optional
        /// update offers a confirm action and a null cancel action. Declining leaves the screen as
        /// it is, since GetConfigSuccess is not called on the update path.
        /// </summary>
        void ShowForceUpdate(bool isForceUpdate, string linkUpdate)
        {
            if (isForceUpdate)
            {
                string message = MyLocalization.GetText("FP_FORCE_UPDATE");
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup (message , () => { OpenStore(linkUpdate); });
            }
            else
            {
                string message = MyLocalization.GetText("FP_CAN_UPDATE");
                Singleton<MiniGame.MiniGameManager>.Instance.ShowConfirmPopup (message, () =>
                {
                    OpenStore(linkUpdate);
                }, null);
            }
        }


        void OpenStore(string linkUpdate)
        {
            Application.OpenURL(linkUpdate);
            QuitGame();
        }

        /// <summary>
        /// Reached when login returns code -54. AcceptNickName sends the nickname entered in the
        /// popup, and the reply is handled like a login.
        /// </summary>
        private void UpdateNickName(string accountId)
        {
            Singleton<UIManager>.Instance.PopupView.HideLoading();
            Singleton<UIManager>.Instance.PopupView.ShowSetNamePopup(accountId, AcceptNickName);
        }

        void AcceptNickName(string nickName)
        {
            Singleton<UIManager>.Instance.PopupView.ShowLoading();
            controller.UpdateNickname(nickName);
        }

        void GetConfigFail()
        {
            Singleton<UIManager>.Instance.PopupView.ShowLoading(GetConfigFail);
            controller.GetConfig();
        }

        void OnEndUseNameLogin(string text)
        {
            passwordIFLogin.Select();
        }
        void OnEndPasswordLogin(string text)
        {
        }
        void OnEndUserNameRegister(string text)
        {
            passwordIFRegis.Select();
        }
        void OnEndPasswordRegister(string text)
        {
            passwordIFRegisAgain.Select();
        }
        void OnEndPasswordConfirmRegister(string text)
        {
        }

        /// <summary>
        /// The password is checked before the name, and &amp;&amp; stops at the first failure, so
        /// only one validation popup appears. The parameterless LoginFail overload is the callback
        /// given to the loading popup.
        /// </summary>
        void ClickLoginButton()
        {
            if (CheckPassword(passwordIFLogin.text) && CheckName(userNameIFLogin.text))
            {
                Singleton<UIManager>.Instance.PopupView.ShowLoading(LoginFail);
                controller.LoginAuthen(userNameIFLogin.text, passwordIFLogin.text,string.Empty);
            }
        }

        /// <summary>
        /// Passed to ShowLoading by ClickLoginButton. It drops any open network connection and
        /// loads the lobby screen.
        /// </summary>
        private void LoginFail()
        {
            if(MyNetworkManager.Inst.IsConnecting)
            {
                MyNetworkManager.Inst.Disconnect();
            }
            ScreenManager.Instance.LoadScreenLobby();
        }

        void ClickRegisterButton()
        {
            // The repeat-password comparison runs only after the first password passes its own
            // format check.
            if (Utils.ValidateName(userNameIFRegis.text) 
                && CheckPassword(passwordIFRegis.text) 
                && CheckPassword(passwordIFRegis.text,passwordIFRegisAgain.text))
            {
                // No HideLoading runs between here and the follow-up login in RegisterSuccess;
                // only the fail handlers call it.
                Singleton<UIManager>.Instance.PopupView.ShowLoading();
                controller.RegisterAuthen(userNameIFRegis.text, passwordIFRegis.text, string.Empty);
            }
        }

        void ClickLoginFacebook()
        {
            Singleton<UIManager>.Instance.PopupView.ShowLoading();
            FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, CallBackLoginFb);
        }

        void CallBackLoginFb(ILoginResult result)
        {
            Singleton<UIManager>.Instance.PopupView.HideLoading();
            // A null result, or a result with no access token, logs out of Facebook and shows a
            // failure popup.
            if (result == null || result.AccessToken == null)
            {
                FB.LogOut();
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("LOGIN_FACEBOOK_FAIL"), null);
            }
            else
            {
                // Only the token string is sent; the server reply goes through LoginAuthenProcess
                // like a password login.
                controller.LoginFacebook(result.AccessToken.TokenString);
            }
        }


        void LoginSuccess(AccountModel accountModel)
        {
            // Saves whatever the login fields hold. After RegisterSuccess they contain the new
            // credentials; after a Facebook or nickname login they hold whatever was last shown in
            // them.
            EncryptedPlayerPrefs.SetString("USER_NAME_Vip", userNameIFLogin.text);
            EncryptedPlayerPrefs.SetString("PASSWORD_Vip", passwordIFLogin.text);
            FindObjectOfType<FirebaseManager>().InitUserTopic(accountModel.AccountId);
            MainPlayerInfo.Instance.SetUpInfo(accountModel);
            ScreenManager.Instance.ShowScreen(SCREEN_CODE.LOBBY);
        }

        void LoginFail(string error)
        {
            Singleton<UIManager>.Instance.PopupView.HideLoading();
            Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText(error),  null);
        }

        void RegisterSuccess(AccountModel accountModel)
        {
            // Copies the new credentials into the login fields first, so LoginSuccess saves them
            // once the follow-up login succeeds.
            userNameIFLogin.text = userNameIFRegis.text;
            passwordIFLogin.text = passwordIFRegis.text;
            ChangetabLogin();
            controller.LoginAuthen(userNameIFRegis.text, passwordIFRegis.text, string.Empty);
        }

        void RegisterFail(string error)
        {
            Singleton<UIManager>.Instance.PopupView.HideLoading();
            Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText(error), null);
        }

        void ChangeTabRegister()
        {
            tabLogin.SetActive(false);
            tabRegis.SetActive(true);
        }

        void ChangetabLogin()
        {
            tabLogin.SetActive(true);
            tabRegis.SetActive(false);
        }

        public static bool CheckPassword(string content)
        {
            // The first pattern fails on empty input or on any whitespace, so an empty field gets
            // the whitespace message. The second pattern then requires 2 to 20 characters; for
            // example, a one-letter password passes the first check and fails the second.
            Regex noSpaceRegex = new Regex(@"^[\S]+$");
            Regex lengthRegex = new Regex(@"^(\S{2,20})$");
            if (!noSpaceRegex.IsMatch(content))
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("PASSWORD_KHOANG_TRANG"), null);
                return false;
            }
            if (!lengthRegex.IsMatch(content))
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("PASSWORD_DO_DAI"), null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same two checks and the same 2 to 20 limit as CheckPassword, but with the name messages.
        /// </summary>
        public static bool CheckName(string content)
        {
            Regex noSpaceRegex = new Regex(@"^[\S]+$");
            Regex lengthRegex = new Regex(@"^(\S{2,20})$");
            if (!noSpaceRegex.IsMatch(content))
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("NAME_KHOANG_TRANG"), null);
                return false;
            }
            if (!lengthRegex.IsMatch(content))
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("NAME_DO_DAI"), null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses an exact ordinal comparison, so it is case-sensitive: Abc and abc count as
        /// different.
        /// </summary>
        public static bool CheckPassword(string pass1, string pass2)
        {
            if (pass1 != pass2)
            {
                Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("PASSWORD_KHAC_NHAU"), null);
                return false;
            }
            return true;
        }

        private void ClickButtonHotline()
        {
            // Uses the value that GetConfigSuccess stored in CONFIG.HOTLINE; the button is shown
            // only when that value is non-empty.
            Application.OpenURL(CONFIG.HOTLINE);
        }
    }
}
