// Stand-in for Unity Ads (UnityEngine.Advertisements): an advert is ready unless its host says not, and a shown advert finishes.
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
        public static bool ready = true;

        public static bool IsReady() => ready;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ready ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine("Advertisement: Show " + placementId + " -> " + result);
            showOptions.resultCallback(result);
        }
    }
}
