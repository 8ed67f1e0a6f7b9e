// Stand-in for the Facebook SDK (Facebook.Unity): initialisation, log-in with access tokens it issues for this device's Facebook user, log-out.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult { }

    public interface IAccessTokenRefreshResult { }

    class Result : ILoginResult, IAccessTokenRefreshResult { }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; set; }

        public AccessToken(string tokenString)
        {
            TokenString = tokenString;
        }

        public string TokenString { get; }
    }

    public static class FB
    {
        const string deviceUser = "fbuser1";

        // Access tokens issued and not revoked -> the Facebook user they were issued for.
        static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        static int issued;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>
        /// onHideUnity and authResponse are ignored here; the SDK calls onHideUnity when its own
        /// screens hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            Console.WriteLine("Facebook: Init");
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Console.WriteLine("Facebook: ActivateApp");
        }

        /// <summary>
        /// Succeeds at once for the fixed device user, with no dialog; the SDK shows Facebook's
        /// log-in screen, which the user can cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string token = "fbtoken" + ++issued;
            tokens[token] = deviceUser;
            AccessToken.CurrentAccessToken = new AccessToken(token);
            Console.WriteLine("Facebook: LogIn " + deviceUser + " (" + string.Join(", ", permissions) + ")");
            callback(new Result());
        }

        public static void LogOut()
        {
            Console.WriteLine("Facebook: LogOut");
            if (AccessToken.CurrentAccessToken != null)
            {
                tokens.Remove(AccessToken.CurrentAccessToken.TokenString);
            }
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>The Facebook user a live token was issued for, or null (what the Graph API answers a server).</summary>
        internal static string UserOf(string token) => token == null ? null : tokens.GetValueOrDefault(token);

        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            tokens.Clear();
            issued = 0;
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                Console.WriteLine("Facebook: RefreshCurrentAccessToken");
                callback?.Invoke(new Result());
            }
        }
    }
}
