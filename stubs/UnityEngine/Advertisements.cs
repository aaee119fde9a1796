// Stand-in for the ad service (UnityEngine.Advertisements): no ad is played; the result is handed
// back at once. It is Finished unless a test's own call sets another.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult result = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options) => options.resultCallback(result);
    }
}
