// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in service that never logs in. Each call answers its
// callback on the next engine frame with a result built from what it was given (ResultDictionary) and an Error
// saying that no one is logged in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    public interface IAppRequestResult : IResult { }

    public interface IShareResult : IResult { }

    class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public static class FB
    {
        const string NotLoggedIn = "Not logged in: this Facebook service never signs in";

        static void Answer<T>(FacebookDelegate<T> callback, string error, params object[] pairs) where T : IResult
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2) dict[(string)pairs[i]] = pairs[i + 1];
            Result result = new Result { Error = error, ResultDictionary = dict };
            if (callback != null) Engine.Post(() => callback((T)(IResult)result));
        }

        static List<string> Copy(IEnumerable<string> items)
        {
            return items == null ? null : new List<string>(items);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Answer(callback, NotLoggedIn, "permissions", Copy(permissions));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            Answer(callback, NotLoggedIn, "query", query, "method", method.ToString());
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            // The filters, excludeIds and maxRecipients arguments are ignored here and never reach
            // the result, while the SDK passes them on to its request dialog.
            Answer(callback, NotLoggedIn, "message", message, "to", Copy(to), "data", data, "title", title);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Answer(callback, NotLoggedIn, "contentURL", contentURL == null ? null : contentURL.AbsoluteUri,
                "contentTitle", contentTitle, "contentDescription", contentDescription,
                "photoURL", photoURL == null ? null : photoURL.AbsoluteUri);
        }
    }
}
