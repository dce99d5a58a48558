/*
 * Declares callback delegates, an HTTP verb set and two result contracts; FacebookDelegate<T>
 * accepts only IResult types, so both interfaces here, which extend IResult, can be passed through
 * it.
 */
using Com.Google.Android.Gms.Games.Stats;
using Com.Google.Android.Gms.Common.Api;

namespace Facebook.Unity
{    
    public delegate void HideUnityDelegate(bool isUnityShown);
    
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    };
    
    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        /// <summary>
        /// Values are untyped objects, so each must be cast by the caller.
        /// </summary>
        System.Collections.Generic.IDictionary<string, object> Extras { get; }
    }
    
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        System.Collections.Generic.IEnumerable<string> To { get; }
    }
}
