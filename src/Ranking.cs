/*
 * Only after a successful sign-in, reports Stats.highscoreRK to the highscore board, then opens
 * the leaderboard whatever the report's result.
 */
using UnityEngine;

public static class Ranking
{
    const string board = "highscore";

    public static void EnterRanking()
    {
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                Social.ReportScore(Stats.highscoreRK, board, reported => Social.ShowLeaderboardUI());
            }
        });
    }
}
