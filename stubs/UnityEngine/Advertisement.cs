// Stand-in for the legacy Unity Ads API: no ad service; every placement is ready and every ad "finishes" at once.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Initialize(string gameId, bool testMode = false) { }

        public static bool IsReady(string placementId = null) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
