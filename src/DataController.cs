/*
 * Loads saved progress and master data through the Access classes into the serialized
 * LocalGameData, then keeps that shared object and the database in step during play. initGameData
 * must run first. It increments and stores the start count, copies the saved row, draws a boss
 * with lotAppearBoss, loads the stage row, and then calls initBossData, initRange, initMinRange
 * and setResultPoemData, each of which reads what it has already placed in LocalGameData. During
 * play, updateAttackRange and recoverTimingGageBeforeBossBattle move the Good and Nice thresholds
 * between the stage's starting gauge values and the MinRange limits. The remaining update methods
 * write single columns back to the database.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;

/// <summary>
/// ゲームのデータロード・更新全般を行うクラス
/// </summary>
public class DataController : MonoBehaviour {

    /// <summary>
    /// Assigned in the inspector; every method here reads or writes it, so it must be set before
    /// any call.
    /// </summary>
    [SerializeField]
    LocalGameData localGameData = null;

    private void Awake () {
	}
	
	// Use this for initialization
	void Start () {
        
	}

    void Update()
    {
        
    }

    /// <summary>
    /// D_GameとM_SystemのDB取得データをLocalGameDataに格納
    /// </summary>
    public void initGameData()
    {
        // If M_System returns no rows, mSystemEntity keeps whatever it held before.
        initMSystemData();

        DGameAccess dGameAccess = new DGameAccess();
        // The D_Game row with key 1 is indexed at [0] below with no count check, so that row has
        // to exist.
        List<DGameEntity> dGameDataList = dGameAccess.selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 1);

        // A new entity replaces the previous session's one, so only the fields copied or set below
        // carry values.
        localGameData.dGameEntity = new DGameEntity();
        // The counter is incremented locally and written back at once, so a stored 0 becomes 1 on
        // the first launch and triggers the first-play event.
        localGameData.dGameEntity.GameStartCount = dGameDataList[0].GameStartCount + 1;
        dGameAccess.updateData(dGameDataList[0].Idx, "GameStartCount", localGameData.dGameEntity.GameStartCount);
        if (localGameData.dGameEntity.GameStartCount == 1)
        {
            SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.FIRST_GAME_PLAY);
        }
        // These must be copied before lotAppearBoss runs, because it compares against these fields
        // rather than its parameters.
        localGameData.dGameEntity.LastAppearBoss1 = dGameDataList[0].LastAppearBoss1;
        localGameData.dGameEntity.LastAppearBoss2 = dGameDataList[0].LastAppearBoss2;

        localGameData.dGameEntity.Idx = dGameDataList[0].Idx;
        localGameData.dGameEntity.CurrentStageNo = dGameDataList[0].CurrentStageNo;
        // Stage numbers 1, 2 and 3 send the A, B and C start events; any other number sends
        // nothing.
        switch (localGameData.dGameEntity.CurrentStageNo)
        {
            case 1:
                SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_A_START);
                break;
            case 2:
                SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_B_START);
                break;
            case 3:
                SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_C_START);
                break;
            default:
                break;
        }

        localGameData.dGameEntity.MaxZakoHp = dGameDataList[0].MaxZakoHp;
        localGameData.dGameEntity.CurrentZakoHp = dGameDataList[0].CurrentZakoHp;
        // Defeat counters restart at zero on every init, while both HP values carry over from the
        // saved row.
        localGameData.dGameEntity.ZakoDownCount = 0;
        localGameData.dGameEntity.ZakoDownTotalCount = 0;

        localGameData.dGameEntity.AppearBossNo = lotAppearBoss(localGameData.dGameEntity.CurrentStageNo, localGameData.dGameEntity.LastAppearBoss1, localGameData.dGameEntity.LastAppearBoss2);
        localGameData.dGameEntity.Score = 0;
        localGameData.dGameEntity.TotalScore = dGameDataList[0].TotalScore;

        MStageAccess mStageAccess = new MStageAccess();
        // Also indexed at [0] without a check; this stage row supplies the zako counts, gauge
        // values and the PlayCount used for poem selection.
        List<MStageEntity> mStageDataList = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, localGameData.dGameEntity.CurrentStageNo);
        localGameData.mStageEntity = mStageDataList[0];

        localGameData.dGameEntity.AppearZako = localGameData.mStageEntity.AppearZako;
        // Starts at the stage's ZakoCount and is lowered only through updateRemainingZako.
        localGameData.dGameEntity.RemainingZako = localGameData.mStageEntity.ZakoCount;

        localGameData.dGameEntity.PreviousPoem1 = dGameDataList[0].PreviousPoem1;
        localGameData.dGameEntity.PreviousPoem2 = dGameDataList[0].PreviousPoem2;

        // Must follow the assignment of AppearBossNo, because the bug check inside initBossData
        // reads that field.
        initBossData(localGameData.dGameEntity.AppearBossNo);
        initRange(localGameData.mStageEntity);
        initMinRange(localGameData.mStageEntity);
        // Must come after PreviousPoem1/2 and mStageEntity are set, since they are passed to the
        // poem query.
        setResultPoemData();

        // データ自体は初期化時に表示用を取得
        localGameData.dispResultPoemImgNm = localGameData.mResultPoemEntity.PoemImgNm;

    }



    /// <summary>
    /// M_Systemのデータをローカルに読み込む
    /// </summary>
    public void initMSystemData()
    {
        MSystemAccess mSystemAccess = new MSystemAccess();
        List<MSystemEntity> mSystemDataList = mSystemAccess.selectData();
        if (mSystemDataList.Count > 0)
        {
            localGameData.mSystemEntity = mSystemDataList[0];
        }
    }

    /// <summary>
    /// ボスIDからボスの情報を取得しLocalDataに格納する
    /// </summary>
    /// <param name="bossNo">ボスNo</param>
    public void initBossData(int bossNo)
    {
        MBossAccess mBossAccess = new MBossAccess();
        // If the lookup finds no row, only a log is written, and mBossEntity and bossNm keep their
        // previous values.
        List<MBossEntity> mBossDataList = mBossAccess.selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_KEY, bossNo);
        
        if(mBossDataList.Count > 0)
        {
            localGameData.mBossEntity = mBossDataList[0];
            localGameData.bossNm = getBossNm(localGameData.mBossEntity.BossNo);
        }
        else
        {
            Debug.Log("initBossDataに失敗しました");
        }

        // The flag is cleared on every call so an earlier true does not persist. It is set only
        // when AppearBossNo is 1 and AppearCount is a nonzero multiple of 5, such as 5 or 10. The
        // check reads AppearBossNo rather than the bossNo parameter.
        SingletonMonoBehaviour<GlobalData>.Instance.bug = false;
        // ボスバグバトル獲得条件
        // 月島単独ボス戦の場合
        if (localGameData.dGameEntity.AppearBossNo == 1 &&
            localGameData.mBossEntity.AppearCount != 0 &&
            localGameData.mBossEntity.AppearCount % 5 == 0)
        {
            SingletonMonoBehaviour<GlobalData>.Instance.bug = true;
        }
    }

    /// <summary>
    /// 出現するザコの最大数を取得
    /// </summary>
    /// <param name="stageNo"></param>
    /// <returns></returns>
    int getAppearZakoCount(int stageNo)
    {
        // Returns 0 when no stage row is found.
        int appearZakoCount = 0;

        MStageAccess mStageAccess = new MStageAccess();
        List<MStageEntity> mStageDataList = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, stageNo);
        if(mStageDataList.Count > 0)
        {
            appearZakoCount = mStageDataList[0].ZakoCount;
        }
        else
        {
            Debug.Log("MStageからZakoCountの取得に失敗しました stageNo[" + stageNo + "]");
        }

        return appearZakoCount;
    }

    /// <summary>
    /// ボスを抽選する(直近2回に出現したボス以外を出現させる)
    /// </summary>
    /// <param name="stageNo"></param>
    /// <param name="lastAppearBoss1"></param>
    /// <param name="lastAppearBoss2"></param>
    /// <returns></returns>
    int lotAppearBoss(int stageNo, int lastAppearBoss1, int lastAppearBoss2)
    {
        int lotBoss = 0;
        MBossAccess mBossAccess = new MBossAccess();
        // Candidate bosses for the stage; on stage 3 the first row is taken directly, with no
        // draw.
        List<MBossEntity> mBossDataList = mBossAccess.selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_STAGE, stageNo);

        // Stage C のボスは月島さんで固定
        if (stageNo == 3)
        {
            lotBoss = mBossDataList[0].BossNo;
        }
        else
        {
            bool lotFlg = false;
            int continueLot = 0;
            int bossKeyIndex = 0;
            // Bosses with IsOpen 0 are redrawn without counting as a retry. An open boss that
            // matches either recent boss adds one retry, and the sixth such hit (continueLot 6 >
            // 5) is accepted anyway. For example, if only the last two bosses are open, the sixth
            // draw returns one of them.
            while (!lotFlg)
            {
                // With int arguments the upper bound is exclusive, so the index is 0 to Count-1.
                bossKeyIndex = UnityEngine.Random.Range(0, mBossDataList.Count);

                if (mBossDataList[bossKeyIndex].IsOpen != 0)
                {
                    lotBoss = mBossDataList[bossKeyIndex].BossNo;

                    // The comparison uses the copies in localGameData, not the lastAppearBoss
                    // parameters; initGameData sets both to the same saved values.
                    if (localGameData.dGameEntity.LastAppearBoss1 == lotBoss ||
                        localGameData.dGameEntity.LastAppearBoss2 == lotBoss)
                    {
                        continueLot++;
                        if (continueLot > 5)
                        {
                            lotFlg = true;
                        }
                    }
                    else
                    {
                        lotFlg = true;
                    }
                }
            }

        }

        return lotBoss;
    }

    /// <summary>
    /// LocalGameDataのタイミングゲージ判定ゲージを初期化
    /// </summary>
    /// <param name="mStageEntity"></param>
    void initRange(MStageEntity mStageEntity)
    {
        // None and Boo are fixed at 0 and Perfect at 1000. Nice, Good and VeryGood start at the
        // stage's gauge values, which updateAttackRange later moves.
        localGameData.Range.None = 0;
        localGameData.Range.Boo = 0;
        localGameData.Range.Nice = mStageEntity.GageNiceVal;
        localGameData.Range.Good = mStageEntity.GageGoodVal;
        localGameData.Range.VeryGood = mStageEntity.GageVeryGoodVal;
        localGameData.Range.Perfect = 1000;
    }

    /// <summary>
    /// LocalGameDataのタイミングゲージ判定の最低範囲を初期化
    /// </summary>
    /// <param name="mStageEntity"></param>
    void initMinRange(MStageEntity mStageEntity)
    {

        // Good moves 75% of the way from GageGoodVal toward GageVeryGoodVal, and Nice moves 75%
        // from GageNiceVal toward that new Good limit. Example: Nice 300, Good 500, VeryGood 700
        // gives Good 500+(int)150=650 and Nice 300+(int)262.5=562.
        float adjustVal = 0.75f;

        localGameData.MinRange.Perfect = 1000;
        localGameData.MinRange.VeryGood = mStageEntity.GageVeryGoodVal;
        localGameData.MinRange.Good = mStageEntity.GageGoodVal + (int)((mStageEntity.GageVeryGoodVal - mStageEntity.GageGoodVal) * adjustVal);
        localGameData.MinRange.Nice = mStageEntity.GageNiceVal + (int)((localGameData.MinRange.Good - mStageEntity.GageNiceVal) * adjustVal);
    }

    /// <summary>
    /// 残りザコ数を更新する
    /// </summary>
    /// <param name="clashZakoCount">ぶつかったザコの数</param>
    public void updateRemainingZako(int clashZakoCount)
    {
        localGameData.dGameEntity.RemainingZako -= clashZakoCount;
        // Clamped so more collisions than remaining zako never give a negative count.
        if(localGameData.dGameEntity.RemainingZako < 0)
        {
            localGameData.dGameEntity.RemainingZako = 0;
        }

    }

    /// <summary>
    /// 一段階上位のボスが未開放の場合、開放に更新する
    /// </summary>
    /// <param name="currentBoss">現在のボス</param>
    public void openUpperBoss(int currentBoss)
    {
        int uppperBoss = currentBoss + 1;
        MBossAccess mBossAccess = new MBossAccess();
        // If the next boss number has no row, nothing is written. An existing row is written only
        // when IsOpen is still 0.
        List<MBossEntity> mBossDataList = mBossAccess.selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_KEY, currentBoss + 1);

        if (mBossDataList.Count > 0)
        {
            // 上位ボスがまだ開放されていない場合は開放する
            if (mBossDataList[0].IsOpen == 0)
            {
                mBossAccess.updateData(uppperBoss, "IsOpen", 1);
            }
        }
    }

    /// <summary>
    /// D_GameのLastAppearBossを押し出して更新する
    /// </summary>
    /// <param name="bossNo"></param>
    public void updateLastAppearBoss(int bossNo)
    {
        DGameAccess dGameAccess = new DGameAccess();
        // LastAppearBoss2 takes the old LastAppearBoss1 before LastAppearBoss1 is overwritten.
        // Only the database changes; the in-memory values from init are left as they were.
        dGameAccess.updateData(localGameData.dGameEntity.Idx, "LastAppearBoss2", localGameData.dGameEntity.LastAppearBoss1);
        dGameAccess.updateData(localGameData.dGameEntity.Idx, "LastAppearBoss1", bossNo);
    }

    /// <summary>
    /// M_BossのAppearCountを更新する
    /// </summary>
    /// <param name="afterAppearCount"></param>
    public void updateBossAppearCount(int afterAppearCount)
    {
        MBossAccess mBossAccess = new MBossAccess();
        // Writes to the row of the boss currently held in mBossEntity; the caller passes the new
        // total, not an increment.
        mBossAccess.updateData(localGameData.mBossEntity.BossNo, "AppearCount", afterAppearCount);
    }

    /// <summary>
    /// M_BossのDownCountを更新する
    /// </summary>
    /// <param name="afterDownCount"></param>
    public void updateBossDownCount(int afterDownCount)
    {
        MBossAccess mBossAccess = new MBossAccess();
        mBossAccess.updateData(localGameData.mBossEntity.BossNo, "DownCount", afterDownCount);
    }

    /// <summary>
    /// D_GameのTotalScoreを取得して、プラスして更新する(リザルト直前に呼び出す)
    /// </summary>
    /// <param name="plusScore"></param>
    public void updateTotalScore(int plusScore)
    {
        DGameAccess dGameAccess = new DGameAccess();
        // The sum uses the TotalScore copied at init instead of re-reading the row, and the local
        // TotalScore is left unchanged.
        dGameAccess.updateData(localGameData.dGameEntity.Idx, "TotalScore", localGameData.dGameEntity.TotalScore + plusScore);
    }

    /// <summary>
    /// タイミングゲージの攻撃範囲を更新する
    /// </summary>
    /// <param name="attackRank"></param>
    public void updateAttackRange(LocalGameData.ATTACK_RANK attackRank)
    {

        // Larger divisors mean smaller steps, so a NICE hit narrows faster.
        int adjust = 0;
        // These defaults apply when the stage number is not 1 to 3.
        int niceDivideNum = 5;
        int goodDivideNum = 5;

        // ステージの情報に応じて、割る数を変える
        switch (localGameData.dGameEntity.CurrentStageNo)
        {
            case 1:
                if (!localGameData.isBossBattle)
                {
                    niceDivideNum = 6;
                    goodDivideNum = 8;
                }
                else
                {
                    niceDivideNum = 5;
                    goodDivideNum = 7;
                }
                break;
            case 2:
                if (!localGameData.isBossBattle)
                {
                    niceDivideNum = 5;
                    goodDivideNum = 7;
                }
                else
                {
                    niceDivideNum = 4;
                    goodDivideNum = 6;
                }
                break;
            case 3:
                if (!localGameData.isBossBattle)
                {
                    niceDivideNum = 5;
                    goodDivideNum = 6;
                }
                else
                {
                    niceDivideNum = 4;
                    goodDivideNum = 5;
                }
                break;
            default:

                break;
        }

        // 狭める条件に応じて実行する攻撃幅を更新する
        switch (attackRank)
        {
            // NICE and GOOD hits raise Good and then Nice toward their MinRange limits, each step
            // being the full span divided by that rank's divisor.
            case LocalGameData.ATTACK_RANK.NICE:
                // Good判定が最低範囲よりも広い場合は、範囲を一定数狭める
                if (localGameData.Range.Good < localGameData.MinRange.Good)
                {
                    // Example: MinRange.Good 650, GageGoodVal 500, divisor 6 gives integer step
                    // 25, so Good goes 500, 525, 550 and so on, then is capped at 650.
                    adjust = (localGameData.MinRange.Good - localGameData.mStageEntity.GageGoodVal) / niceDivideNum;
                    localGameData.Range.Good += adjust;
                    if (localGameData.Range.Good > localGameData.MinRange.Good)
                    {
                        localGameData.Range.Good = localGameData.MinRange.Good;
                    }
                }

                // Good is updated first so the 20-point gap check below uses its new value.
                if (localGameData.Range.Nice < localGameData.MinRange.Nice)
                {
                    adjust = (localGameData.MinRange.Nice - localGameData.mStageEntity.GageNiceVal) / niceDivideNum;
                    localGameData.Range.Nice += adjust;
                    // 上同様。逆に狭すぎる場合は広げる（GOODとNICEが近すぎると操作難易度がバカ上がりするので
                    if (localGameData.Range.Good - 20 < localGameData.Range.Nice)
                    {
                        localGameData.Range.Nice = (localGameData.Range.Good - 20);
                    }
                    // Both this cap and the gap check can only lower Nice, so the result is the
                    // smaller of the two limits.
                    if (localGameData.Range.Nice > localGameData.MinRange.Nice)
                    {
                        localGameData.Range.Nice = localGameData.MinRange.Nice;
                    }
                }
                break;
            case LocalGameData.ATTACK_RANK.GOOD:
                if (localGameData.Range.Good < localGameData.MinRange.Good)
                {
                    adjust = (localGameData.MinRange.Good - localGameData.mStageEntity.GageGoodVal) / goodDivideNum;
                    localGameData.Range.Good += adjust;
                    // 最低範囲を超えた場合は最低範囲にする
                    if (localGameData.Range.Good > localGameData.MinRange.Good)
                    {
                        localGameData.Range.Good = localGameData.MinRange.Good;
                    }
                }

                if (localGameData.Range.Nice < localGameData.MinRange.Nice)
                {
                    adjust = (localGameData.MinRange.Nice - localGameData.mStageEntity.GageNiceVal) / goodDivideNum;
                    localGameData.Range.Nice += adjust;
                    if (localGameData.Range.Good - 20 < localGameData.Range.Nice)
                    {
                        localGameData.Range.Nice = localGameData.Range.Good - 20;
                    }
                    if (localGameData.Range.Nice > localGameData.MinRange.Nice)
                    {
                        localGameData.Range.Nice = localGameData.MinRange.Nice;
                    }
                }
                break;
            // A VERY_GOOD hit moves both thresholds back toward the stage's starting values. The
            // step is the span divided by 6 outside a boss battle or 8 in one, and it is floored
            // at GageGoodVal and GageNiceVal.
            case LocalGameData.ATTACK_RANK.VERY_GOOD:
                if (localGameData.Range.Good > localGameData.mStageEntity.GageGoodVal)
                {
                    if (!localGameData.isBossBattle)
                    {
                        adjust = (localGameData.MinRange.Good - localGameData.mStageEntity.GageGoodVal) / 6;
                    }
                    else
                    {
                        adjust = (localGameData.MinRange.Good - localGameData.mStageEntity.GageGoodVal) / 8;
                    }
                    localGameData.Range.Good -= adjust;
                    if (localGameData.Range.Good < localGameData.mStageEntity.GageGoodVal)
                    {
                        localGameData.Range.Good = localGameData.mStageEntity.GageGoodVal;
                    }
                }

                if (localGameData.Range.Nice > localGameData.mStageEntity.GageNiceVal)
                {
                    if (!localGameData.isBossBattle)
                    {
                        adjust = (localGameData.MinRange.Nice - localGameData.mStageEntity.GageNiceVal) / 6;
                    }
                    else
                    {
                        adjust = (localGameData.MinRange.Nice - localGameData.mStageEntity.GageNiceVal) / 8;
                    }
                    localGameData.Range.Nice -= adjust;
                    if (localGameData.Range.Nice < localGameData.mStageEntity.GageNiceVal)
                    {
                        localGameData.Range.Nice = localGameData.mStageEntity.GageNiceVal;
                    }
                }
                break;
            // Any other rank leaves the ranges unchanged.
            default:


                break;
        }
    }

    /// <summary>
    /// ボス戦の直前に、タイミングゲージの判定範囲を回復する
    /// </summary>
    public void recoverTimingGageBeforeBossBattle()
    {
        // どれほど回復するかの調整値
        float adjustNum = 0.3f;
        // どれくらい回復するかを割合取得
        int recoverNice = (int)((localGameData.MinRange.Nice - localGameData.mStageEntity.GageNiceVal)* adjustNum);
        // Each threshold recovers 30% of its full span. Example: MinRange.Nice 562 and GageNiceVal
        // 300 give (int)(262*0.3)=78, so a Nice of 562 drops to 484, but never below the starting
        // value.
        int recoverGood = (int)((localGameData.MinRange.Good - localGameData.mStageEntity.GageGoodVal)* adjustNum);

        // 回復後に初期値を超える場合は、初期値にする
        if (localGameData.Range.Nice - recoverNice < localGameData.mStageEntity.GageNiceVal)
        {
            localGameData.Range.Nice = localGameData.mStageEntity.GageNiceVal;
        }
        else
        {
            localGameData.Range.Nice -= recoverNice;
        }

        if (localGameData.Range.Good - recoverGood < localGameData.mStageEntity.GageGoodVal)
        {
            localGameData.Range.Good = localGameData.mStageEntity.GageGoodVal;
        }
        else
        {
            localGameData.Range.Good -= recoverGood;
        }
    }

    /// <summary>
    /// M_Albumのザコキャラ図鑑更新チェックを行うinput:ZakoNo output:なし
    /// （ザコを倒した際、処理を走らせる
    /// </summary>
    /// <param name="zakoNo"></param>
    public void checkToUpdateAlbumZakoData(int zakoNo)
    {
        MAlbumAccess mAlbumAccess = new MAlbumAccess();
        // Looks up the album row for type 2 and this zakoNo. IsFullOpen is written only when it is
        // still 0, and a missing row only logs.
        List<MAlbumEntity> mAlbumList = mAlbumAccess.selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_BY_TYPE_NO, 2, zakoNo);

        if (mAlbumList.Count > 0)
        {

            if (mAlbumList[0].IsFullOpen == 0)
            {
                // 全開放がなかった場合は更新する
                mAlbumAccess.updateData(2, zakoNo, "IsFullOpen", 1);
            }
        }
        else
        {
            Debug.Log("アルバムデータの取得に失敗しました");
        }
    }

    /// <summary>
    /// M_Albumのボスキャラ図鑑更新チェックを行う input:BossNo output:なし
    /// </summary>
    public void checkToUpdateAlbumBossData(int bossNo)
    {
        MAlbumAccess mAlbumAccess = new MAlbumAccess();
        // Same check as the zako version, using album type 3 and the boss number.
        List<MAlbumEntity> mAlbumList = mAlbumAccess.selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_BY_TYPE_NO, 3, bossNo);

        if (mAlbumList.Count > 0)
        {

            if (mAlbumList[0].IsFullOpen == 0)
            {
                // 全開放がなかった場合は更新する
                mAlbumAccess.updateData(3, bossNo, "IsFullOpen", 1);
            }
        }
        else
        {
            Debug.Log("アルバムデータの取得に失敗しました");
        }
    }

    /// <summary>
    /// 言語環境に応じた名称を取得する
    /// </summary>
    /// <param name="bossNo"></param>
    /// <returns></returns>
    string getBossNm(int bossNo)
    {
        string bossNm = string.Empty;

        MAlbumLocalizeAccess mAlbumLocalizeAccess = new MAlbumLocalizeAccess();
        // The query uses the current language from GlobalData together with type 3 and bossNo; an
        // empty string is returned when no row matches.
        List<MAlbumLocalizeEntity> mAlbumLocalizeList = mAlbumLocalizeAccess.selectData(MAlbumLocalizeAccess.SELECT_PATERN.M_ALBUM_LOCALIZE_SELECT_BY_KEY, (int) SingletonMonoBehaviour<GlobalData>.Instance.localize, 3, bossNo);

        if (mAlbumLocalizeList.Count > 0)
        {
            bossNm = mAlbumLocalizeList[0].CharaNm;
        }

        return bossNm;
    }

    /// <summary>
    /// LocalGameDataに結果詩のデータを格納する
    /// </summary>
    void setResultPoemData()
    {
        MResultPoemAccess mResultPoemAccess = new MResultPoemAccess();
        // The query takes the stage, that stage's PlayCount and the two previous poem numbers, so
        // it can avoid repeating recent poems.
        List<MResultPoemEntity> mResultPoemList = mResultPoemAccess.selectData
            (MResultPoemAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_BY_LOT, localGameData.dGameEntity.CurrentStageNo,
            localGameData.mStageEntity.PlayCount, localGameData.dGameEntity.PreviousPoem1, localGameData.dGameEntity.PreviousPoem2);

        // With three or more candidates, one of the first three is chosen at random; with fewer,
        // the first is used.
        int resultPoemIndex = 0;
        if(mResultPoemList.Count >= 3)
        {
            resultPoemIndex = UnityEngine.Random.Range(0, 3);
        }
        localGameData.mResultPoemEntity = mResultPoemList[resultPoemIndex];
        // 選ばれた詩を一つ持ち、少なくとも前回表示されたうたが連続しないようにする
        mResultPoemAccess.updateData(localGameData.mResultPoemEntity.PoemNo, "DispCount", localGameData.mResultPoemEntity.DispCount+ 1);
        updatePreviousPoem(localGameData.mResultPoemEntity.PoemNo);
    }

    /// <summary>
    /// D_GameテーブルのPreviousPoem1,2を更新する
    /// </summary>
    /// <param name="dispPoemNo">今回表示対象となった詩のNo</param>
    void updatePreviousPoem(int dispPoemNo)
    {
        DGameAccess dGameAccess = new DGameAccess();
        // PreviousPoem2 receives the in-memory PreviousPoem1 read at init, so the shift stays
        // correct even though PreviousPoem1 is written first.
        dGameAccess.updateData(1, "PreviousPoem1", dispPoemNo);
        dGameAccess.updateData(1, "PreviousPoem2", localGameData.dGameEntity.PreviousPoem1);
        
    }

    /// <summary>
    /// M_Systemのカテゴリチュートリアルが終了を更新する
    /// </summary>
    public void updateTutorialComp()
    {
        MSystemAccess mSystemAccess = new MSystemAccess();
        mSystemAccess.updateData("TutorialComp", 1);
        // The local copy is updated along with the database so later reads see completion without
        // reloading.
        localGameData.mSystemEntity.TutorialComp = 1;
    }

    /// <summary>
    /// 現在何回登場したかに応じてどのイベントくだりを発生させるかの指示をする
    /// </summary>
    /// <param name="bossNo"></param>
    /// <param name="appearCount"></param>
    public int getBossEventSituation(int bossNo, int appearCount)
    {
        int eventSituation = 1;

        // 一番最初に出現するボスのみイベントが変わる
        if (bossNo <= 6)
        {
            // 出現回数が0回、偶数回登場した場合(シチュエーション１
            if (appearCount == 0 || appearCount % 2 == 0)
            {
                eventSituation = 1;
            }
            // 奇数回登場した場合
            else
            {
                eventSituation = 2;
            }
        }
        else
        {
            eventSituation = 1;
        }

        return eventSituation;
    }

}
