/*
 * Stand-in for Unity Ads. There is no ad service here, so no ad is ever ready.
 */
namespace UnityEngine.Advertisements {
    public static class Advertisement {
        public static bool IsReady() {
            return false;
        }

        public static void Show() {
        }
    }
}
