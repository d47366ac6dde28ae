// Stand-in of the Unity Ads plug-in: once initialized, every rewarded video is ready and is watched to the end.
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
        private static bool s_initialized;

        public static void Initialize(string gameId)
        {
            s_initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return s_initialized;
        }

        /// <summary>
        /// placementId is ignored; once initialized, this always reports Finished without showing
        /// any ad.
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (s_initialized)
            {
                Console.WriteLine("Rewarded video shown");
                result = ShowResult.Finished;
            }
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
