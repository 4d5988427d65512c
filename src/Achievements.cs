using UnityEngine;

public class Achievements : MonoBehaviour
{
    /*  sits on the GameManager object and reports each unlocked achievement to the platform's service
     */

    public void UnlockAchievement(string id)
    {
        Social.ReportProgress(id, 100.0, success => { });
    }
}
