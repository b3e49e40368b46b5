/*
 * Sends scores and achievement progress to Google Play Games and opens its achievements screen;
 * Awake keeps this as the static instance.
 */
using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Social pages, leaderboards and achievements.
/// </summary>
public class VeltenixSocial : MonoBehaviour
{
    public static VeltenixSocial instance;

    public string FacebookUrl;
    public string TwitterUrl;
    public string InstagramUrl;

    public string[] leaderboards;
    public string[] achievements;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// leaderboard indexes the inspector's leaderboards array, so an index outside it throws;
    /// success or failure is only logged.
    /// </summary>
    public void ReportScore(int leaderboard, int score)
    {
        PlayGamesPlatform.Instance.ReportScore(score, leaderboards[leaderboard], success => Debug.Log("ReportScore " + success));
    }

    /// <summary>
    /// achievement indexes the achievements array in the same way.
    /// </summary>
    public void ReportProgress(int achievement, int progress)
    {
        PlayGamesPlatform.Instance.ReportProgress(achievements[achievement], progress, success => Debug.Log("ReportProgress " + success));
    }

    public void ShowAchievementsUI()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }
}
