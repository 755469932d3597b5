// Stand-in for the Facebook SDK for Unity (Facebook.Unity).
// FB.Init calls the init callback at once.
// Nobody ever signs in: FB.LogInWithReadPermissions calls back with an ILoginResult carrying an
// Error, FB.IsLoggedIn stays false and AccessToken.CurrentAccessToken stays null.
// FB.API calls back with an IGraphResult carrying an Error and no RawResult.
// Callbacks are made synchronously. Only the members the game calls are here.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        // Never set: nobody signs in here.
        public static AccessToken CurrentAccessToken
        {
            get
            {
                return null;
            }
        }
    }

    public static class FB
    {
        public static bool IsLoggedIn
        {
            get
            {
                return false;
            }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(new StandInResult("Facebook sign-in is not available (stand-in)"));
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            if (callback != null)
            {
                callback(new StandInResult("Facebook Graph API is not available (stand-in): " + query));
            }
        }
    }

    internal class StandInResult : ILoginResult, IGraphResult
    {
        private readonly string error;

        public StandInResult(string error)
        {
            this.error = error;
        }

        public string Error
        {
            get
            {
                return error;
            }
        }

        public string RawResult
        {
            get
            {
                return null;
            }
        }
    }
}
