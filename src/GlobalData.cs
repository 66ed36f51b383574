using UnityEngine;

/// <summary>
/// State carried from one scene to the next, on the persistent object ObjGlobalData (shared with
/// AdMobManager). Enum numbers that are stored or used as DB keys are fixed.
/// </summary>
public class GlobalData : SingletonMonoBehaviour<GlobalData>
{
    public enum LOCALIZE
    {
        JP = 1,     // saved as M_System.Language 1
        US = 2,     // saved as M_System.Language 2
        CH = 3,
        KR = 4
    }

    public enum SCENE_TYPE
    {
        SCENE_NONE = 0,
        SCENE_TITLE,
        SCENE_GAME,
        SCENE_ENDING
    }

    public enum SCORE_UP_TYPE
    {
        NONE = 0,
        DOUBLE = 1,
        SCORE_UP = DOUBLE,  // the title's name for the x2 bonus
        TRIPLE = 2
    }

    // The stage numbers.
    public enum Difficulty
    {
        EASY = 1,
        NORMAL = 2,
        CREAZY = 3
    }

    // US until the title reads the saved language, as the title's own fallback.
    public LOCALIZE localize = LOCALIZE.US;
    public SCENE_TYPE nextScene = SCENE_TYPE.SCENE_NONE;
    public bool sceneChangeLoad = false;
    public SCORE_UP_TYPE scoreUp = SCORE_UP_TYPE.NONE;
    public bool isContinueGame = false;
    public bool isScoreUpMovieAnnounce = false;
    public bool bug = false;

    /// <summary>
    /// Runs from the first Awake (the sealed Awake reads Instance); keeps ObjGlobalData across
    /// scene loads.
    /// </summary>
    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }
}
