using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    /*  sits on the GameManager object and uploads the best score of each dungeon to its leaderboard
     */

    public void UploadScoreLeaderboard1(int score)
    {
        Social.ReportScore(score, "LEADERBOARD_ID_DUNGEON_1", success => { });
    }

    public void UploadScoreLeaderboard2(int score)
    {
        Social.ReportScore(score, "LEADERBOARD_ID_DUNGEON_2", success => { });
    }

    public void UploadScoreLeaderboard3(int score)
    {
        Social.ReportScore(score, "LEADERBOARD_ID_DUNGEON_3", success => { });
    }

    public void UploadScoreLeaderboard4(int score)
    {
        Social.ReportScore(score, "LEADERBOARD_ID_DUNGEON_4", success => { });
    }
}
