// Stand-in for the ad service, which is not rebuilt: always ready, and it answers at once with the
// result the host chose (Engine.AdResult, Finished unless told otherwise).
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
        public static bool IsReady(string zoneId = null) => true;

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("ad " + (zoneId ?? "default") + ": " + Engine.AdResult);
            options?.resultCallback?.Invoke(Engine.AdResult);
        }
    }
}
