// Stand-in for the Facebook SDK (Facebook.Unity): no sign-in and no network, so nothing can be posted
// from here; ShareLink answers its callback with an error.
using System;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string PostId { get; }
    }

    public static class FB
    {
        class ShareResult : IShareResult
        {
            public bool Cancelled { get; set; }
            public string Error { get; set; }
            public string PostId { get; set; }
        }

        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("[facebook] cannot share \"" + contentTitle + "\": no network here");
            callback(new ShareResult { Error = "no network" });
        }
    }
}
