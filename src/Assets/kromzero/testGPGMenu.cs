/*
 * Reports to leaderboards and achievements through Unity's Social API under fixed IDs. The static
 * submit methods post a score, and each unlock method reports 100 percent progress, which
 * completes the achievement. Every report shares Reported as its callback, which only logs a
 * failure.
 */
using UnityEngine;

public class testGPGMenu : MonoBehaviour
{
    public const string highScoreLeaderboard = "leaderboard_high_score";
    public const string distanceTravelledLeaderboard = "leaderboard_distance_travelled";
    public const string achievement50M = "achievement_50_m";
    public const string achievement150M = "achievement_150_m";
    public const string achievement50Laddoos = "achievement_50_laddoos";
    public const string achievement1000Laddoos = "achievement_1000_laddoos";
    public const string achievementRevive5times = "achievement_revive_5_times";

    public static void SubmitHighScoreToGooglePlayLeaderboard(int score)
    {
        Social.ReportScore(score, highScoreLeaderboard, Reported);
    }

    public static void SubmitDistanceTravelledToGooglePlayLeaderboard(float distance)
    {
        // The long cast drops the fraction, so a distance of 152.9 is posted as 152.
        Social.ReportScore((long)distance, distanceTravelledLeaderboard, Reported);
    }

    public void unlock50MAchievement()
    {
        Social.ReportProgress(achievement50M, 100.0f, Reported);
    }

    public void unlock150MAchievement()
    {
        Social.ReportProgress(achievement150M, 100.0f, Reported);
    }

    public void unlock50LaddoosAchievement()
    {
        Social.ReportProgress(achievement50Laddoos, 100.0f, Reported);
    }

    public void unlock1000LaddoosAchievement()
    {
        Social.ReportProgress(achievement1000Laddoos, 100.0f, Reported);
    }

    public void unlockRevive5timesAchievement()
    {
        Social.ReportProgress(achievementRevive5times, 100.0f, Reported);
    }

    static void Reported(bool success)
    {
        if (!success)
        {
            Debug.Log("Google Play did not take the report");
        }
    }
}
