// Stand-in for Unity Ads: no ad network can be reached here, so every ad fails at once.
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
        public static void Show(string placementId, ShowOptions showOptions) => showOptions.resultCallback(ShowResult.Failed);
    }
}
