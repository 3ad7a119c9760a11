// Stand-in for the video-ad service (UnityEngine.Advertisements): no ads are fetched; a shown
// placement answers at once that it played to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            System.Console.WriteLine("[ads] video " + placementId + " shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
