// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a plain sign-in whose login dialog
// answers with the token held in the FACEBOOK_ACCESS_TOKEN setting, and cancels when it is empty.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum ShareDialogMode { DEFAULT, NATIVE, WEB, FEED }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString) { TokenString = tokenString; }

        public string TokenString { get; private set; }
    }

    class LoginResult : ILoginResult
    {
        public AccessToken AccessToken { get; set; }
        public string Error { get; set; }
        public bool Cancelled { get; set; }
    }

    public sealed class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// This does nothing here, whereas the SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        /// <summary>
        /// The permissions are ignored here, whereas the SDK asks the user to grant them.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string token = Environment.GetEnvironmentVariable("FACEBOOK_ACCESS_TOKEN");
            LoginResult result = !string.IsNullOrEmpty(token) ? new LoginResult { AccessToken = new AccessToken(token) } : new LoginResult { Cancelled = true };
            callback?.Invoke(result);
        }

        /// <summary>
        /// This does nothing here, whereas the SDK logs the user out.
        /// </summary>
        public static void LogOut() { }

        public sealed class Mobile
        {
            public static ShareDialogMode ShareDialogMode { get; set; }
        }
    }
}
