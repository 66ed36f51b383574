/*
 * Plain data holder for one record of eighteen integer values, with no logic of its own.
 */
using UnityEngine;

/// <summary>
/// DGameR[qbgVKpG^eB
/// </summary>
public class DGameEntity
{
    /// <summary>
    /// COL numbers the fields from 1 in declaration order, IDX = 1 up to GAME_START_COUNT = 18,
    /// with NONE = 0 outside that range; adding or reordering a field needs the same change here to
    /// keep the two lists aligned.
    /// </summary>
    public enum COL : int
    {
        NONE = 0,
        IDX                   = 1,
        CURRENT_STAGE_NO      = 2,
        APPEAR_ZAKO           = 3,
        REMAINING_ZAKO        = 4,
        INSTANTIATE_ZAKO      = 5,
        MAX_ZAKO_HP           = 6,
        CURRENT_ZAKO_HP       = 7,
        ZAKO_DOWN_COUNT       = 8,
        ZAKO_DOWN_TOTAL_COUNT = 9,
        APPEAR_BOSS_NO        = 10,
        SCORE                 = 11,
        TOTAL_SCORE           = 12,
        LAST_APPEAR_BOSS_1    = 13,
        LAST_APPEAR_BOSS_2    = 14,
        IS_SCORE_UP_GAME      = 15,
        PREVIOUS_POEM_1       = 16,
        PREVIOUS_POEM_2       = 17,
        GAME_START_COUNT      = 18
    }

    // ­čţŠň
    public int Idx;
    public int CurrentStageNo;
    public int AppearZako;
    public int RemainingZako;
    public int InstantiateZako;
    public int MaxZakoHp;
    public int CurrentZakoHp;
    public int ZakoDownCount;
    public int ZakoDownTotalCount;
    public int AppearBossNo;
    public int Score;
    public int TotalScore;
    public int LastAppearBoss1;
    public int LastAppearBoss2;
    public int IsScoreUpGame;
    public int PreviousPoem1;
    public int PreviousPoem2;
    public int GameStartCount;
}
