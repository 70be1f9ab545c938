// Stand-in for the ad service (namespace UnityEngine.Advertisements): showing an ad logs that it showed and
// reports it finished. No ad is fetched or shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static void Show(string placementId, Action<ShowResult> callback)
        {
            Debug.Log("Ad shown: " + placementId);
            callback?.Invoke(ShowResult.Finished);
        }
    }
}
