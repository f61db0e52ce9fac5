using UnityEngine;
using System.Runtime.InteropServices;

public class GameCenter
{
    #if !UNITY_EDITOR && USE_FLURRY
    [DllImport("__Internal")]
    public static extern bool GC_SignIn();

    [DllImport("__Internal")]
    public static extern void GC_ShowAchievements();

    [DllImport("__Internal")]
    public static extern void GC_ShowLeaderboard();

    [DllImport("__Internal")]
    public static extern bool GC_IsGameCenterAvailable();

    [DllImport("__Internal")]
    public static extern void GC_ReportScore(int score, string sCategory);

    [DllImport("__Internal")]
    public static extern void GC_SubmitAchievement(string id, float percent);

    [DllImport("__Internal")]
    public static extern void GC_ResetAchievement();

    [DllImport("__Internal")]
    public static extern bool GC_GetScores(string category, int count);

    [DllImport("__Internal")]
    public static extern string GC_GetScoreResult();
#else
    public static bool GC_SignIn() { return false; }

    public static void GC_ShowAchievements() { }

    public static void GC_ShowLeaderboard() { }

    public static bool GC_IsGameCenterAvailable() { return false; }

    public static void GC_ReportScore(int score, string sCategory) { }

    public static void GC_SubmitAchievement(string id, float percent) { }

    public static void GC_ResetAchievement() { }

    public static bool GC_GetScores(string category, int count) { return false; }

    public static string GC_GetScoreResult() { return null; }
#endif

    #region iOS helper
    public static void ShowAchievements()
    {
        GC_ShowAchievements();
    }

    public static void ShowLeaderboard()
    {
        GC_ShowLeaderboard();
    }

    public static void ReportScore(int score, string sCategory)
    {
        GC_ReportScore(score, sCategory);
    }

    public static void SubmitAchievement(string id, float percent)
    {
        GC_SubmitAchievement(id, percent);
    }

    public static void ResetAchievement()
    {
        GC_ResetAchievement();
    }
    #endregion
}
