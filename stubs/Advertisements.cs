// Stand-in for Unity Ads: ready once initialised with a game id; showing prints what it shows.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;

        public static void Initialize(string id)
        {
            gameId = id;
            Debug.Log("Unity Ads initialized: " + id);
        }

        /// <summary>
        /// Any placement is ready at once, while Unity Ads loads each placement first.
        /// </summary>
        public static bool IsReady(string placementId = null) => !string.IsNullOrEmpty(gameId);

        public static void Show(string placementId = "video", ShowOptions options = null)
        {
            Debug.Log("Unity Ads shows " + placementId);
            options?.resultCallback?.Invoke(IsReady() ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
