// Stand-in for the GameAnalytics SDK (an analytics service, not rebuilt): prints each event.
using System;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Start
    }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Console.WriteLine("Analytics: " + progressionStatus + " " + progression01);
        }
    }
}
