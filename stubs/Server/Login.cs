// Stand-in for login: the web API's register, login, nickname and Facebook endpoints, and the game server's login.
using System.Collections.Generic;
using BaseNetWork;

namespace StandIn.Server
{
    public partial class ServerHost
    {
        /// <summary>Web login answers this code when the account has no nickname yet.</summary>
        public const int CodeNoNickname = -54;

        void RegisterLogin()
        {
            Web("/api/register", WebRegister);
            Web("/api/login", WebLogin);
            Web("/api/update-nickname", WebUpdateNickname);
            Web("/api/login-facebook", WebLoginFacebook);
            On(REQUEST_CODE.MST_CLIENT_LOGIN, GameLogin);
        }

        WebReply WebRegister(WebContext web)
        {
            string name = web.Field("UserName");
            string password = web.Field("PassWord");
            if (name == "" || password == "")
            {
                return Fail(-1, "REGISTER_INVALID");
            }
            if (FindAccount(name) != null)
            {
                return Fail(-2, "REGISTER_NAME_EXISTS");
            }
            Account account = CreateAccount(name, password);
            web.NewSession = NewSession(account);
            return Ok(account.ToAccountModel());
        }

        WebReply WebLogin(WebContext web)
        {
            Account account = FindAccount(web.Field("UserName"));
            if (account == null || account.Password == null || account.Password != web.Field("PassWord"))
            {
                return Fail(-3, "LOGIN_WRONG");
            }
            return LoggedIn(web, account);
        }

        WebReply LoggedIn(WebContext web, Account account)
        {
            web.NewSession = NewSession(account);
            if (string.IsNullOrEmpty(account.NickName))
            {
                return Fail(CodeNoNickname, "", account.ToAccountModel());
            }
            return Ok(account.ToAccountModel());
        }

        WebReply WebUpdateNickname(WebContext web)
        {
            if (web.Account == null)
            {
                return Fail(-4, "SESSION_EXPIRED");
            }
            string nickName = web.Field("NickName");
            if (nickName == "")
            {
                return Fail(-5, "NICKNAME_INVALID");
            }
            if (Accounts.Exists(a => a != web.Account && a.NickName == nickName))
            {
                return Fail(-6, "NICKNAME_EXISTS");
            }
            web.Account.NickName = nickName;
            return Ok(web.Account.ToAccountModel());
        }

        WebReply WebLoginFacebook(WebContext web)
        {
            string token = web.Field("AccessToken");
            if (token == "")
            {
                return Fail(-7, "LOGIN_FACEBOOK_FAIL");
            }
            Account account = Accounts.Find(a => a.FacebookToken == token);
            if (account == null)
            {
                account = CreateAccount(null, null);
                account.UserName = "fb" + account.AccountId;
                account.FacebookToken = token;
            }
            return LoggedIn(web, account);
        }

        /// <summary>Key 1 AccountId (int), key 2 the web session token (string).</summary>
        void GameLogin(Session session, Dictionary<byte, object> request)
        {
            string token = RequestValue<string>(request, 2);
            Account account;
            if (token == null || !WebSessions.TryGetValue(token, out account) || account.AccountId != RequestValue<int>(request, 1))
            {
                SendConfirm(session, "SESSION_EXPIRED", ConfirmDefault);
                return;
            }
            session.Account = account;
            Send(session, RESPONSE_CODE.MST_SERVER_LOGIN, (1, account.ToUserProperties()));
            SendLobbyInfo(session);
        }
    }
}
