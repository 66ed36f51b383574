// Stand-in for the Unity Analytics wrapper: prints each custom event it is asked to send.
using UnityEngine;

/// <summary>
/// Writes the event's enum name after an "[analytics]" prefix to the log, and sends nothing
/// further.
/// </summary>
public class UnityAnalyticsManager : SingletonMonoBehaviour<UnityAnalyticsManager>
{
    public enum EVENT_TYPE
    {
        FIRST_GAME_PLAY,
        STAGE_A_START,
        STAGE_B_START,
        STAGE_C_START,
        STAGE_A_FAILED_ZAKO,
        STAGE_B_FAILED_ZAKO,
        STAGE_C_FAILED_ZAKO,
        STAGE_A_FAILED_BOSS,
        STAGE_B_FAILED_BOSS,
        STAGE_C_FAILED_BOSS,
        STAGE_A_CLEAR,
        STAGE_B_CLEAR,
        STAGE_C_CLEAR,
        STAGE_B_OPEN,
        STAGE_C_OPEN,
        JUDGMENT_TAP_ENABLE,
        JUDGMENT_TAP_DISABLE,
        AD_MOVIE_CONTINUE,
        AD_MOVIE_SCORE_UP
    }

    public void sendCustomEvent(EVENT_TYPE eventType)
    {
        Debug.Log("[analytics] " + eventType);
    }
}
