/*
 * Each public method sends one Unity Analytics custom event named after itself, with its arguments
 * as named values; EndedTutorial sends an empty dictionary.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Each call sends one custom analytics event with its values.
/// </summary>
public static class AnalyticsSystem
{
    /// <summary>
    /// Revived sends the chosen value by name, e.g. "watchedVideo", not as a number.
    /// </summary>
    public enum reviveUsed
    {
        didntRevive,
        payedCoins,
        watchedVideo
    }

    public static void EndedTutorial()
    {
        Analytics.CustomEvent("EndedTutorial", new Dictionary<string, object>());
    }

    public static void NewHighscore(int highscore)
    {
        Analytics.CustomEvent("NewHighscore", new Dictionary<string, object> { { "highscore", highscore } });
    }

    public static void PurchasedCharacter(string item, string bonus)
    {
        Analytics.CustomEvent("PurchasedCharacter", new Dictionary<string, object> { { "item", item }, { "bonus", bonus } });
    }

    /// <summary>
    /// BoughCharacter and PurchasedCharacter are separate events: this one carries name and
    /// unlocked count, the other carries item and bonus.
    /// </summary>
    public static void BoughCharacter(string name, int unlockedCount)
    {
        Analytics.CustomEvent("BoughCharacter", new Dictionary<string, object> { { "name", name }, { "unlockedCount", unlockedCount } });
    }

    public static void Revived(int score, int coins, reviveUsed how)
    {
        Analytics.CustomEvent("Revived", new Dictionary<string, object> { { "score", score }, { "coins", coins }, { "how", how.ToString() } });
    }
}
