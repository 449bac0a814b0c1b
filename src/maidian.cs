/*
 * Thin wrappers that send a GameAnalytics design event; the second also logs and sends a numeric
 * value.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class maidian
{
    public static void GameDataAcquires(string str)
    {
        GameAnalytics.NewDesignEvent(str);
    }

    public static void GameDataAcquires(string str, float GameTime)
    {
        Debug.Log(str);
        Debug.Log(GameTime);
        GameAnalytics.NewDesignEvent(str, GameTime);
    }

}
