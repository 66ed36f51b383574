/*
 * Decides at scene start whether stage A or stage B gets a score bonus, based on the total play
 * count over three stages. Start runs three steps in order: it loads the stage rows, sets at most
 * one bonus flag and writes that stage's next threshold back to the stage data, then shows the
 * matching announcement. Other code can then ask checkSelectStageIsScoreUp whether a chosen
 * difficulty has the bonus.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoreUpManager : MonoBehaviour
{
    //（フィーバータイム）テキストオブジェクトA
    [SerializeField]
    private GameObject objScoreUpAnnounceA;

    //（フィーバータイム）テキストオブジェクトB
    [SerializeField]
    private GameObject objScoreUpAnnounceB;

    [SerializeField]
    private int scoreUpRequierdPlayCount;

    /// <summary>
    /// At most one of these flags is true, and A takes priority over B.
    /// </summary>
    private bool _isScoreUpStageA;
    private bool _isScoreUpStageB;

    private MStageEntity stageA_Data;
    private MStageEntity stageB_Data;
    private MStageEntity stageC_Data;

    /// <summary>
    /// Sum of PlayCount over stage keys 1 to 3; each stage's ScoreUpPlayCount is compared against
    /// this figure.
    /// </summary>
    private int _totalPlayCount;

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        //1.各ステージデータのセット
        setStageData();

        //2. フィーバータイムフラグのセット
        checkToSetScoreUpFlg();

        //3. お知らせテキストの表示
        dispScoreUpAnnounce();

    }

    // Update
    void Update()
    {

    }


    /// <summary>
    /// 各ステージデータのセット
    /// </summary>
    private void setStageData()
    {
        MStageAccess access = new MStageAccess();

        // Stage keys 1, 2 and 3 fill the A, B and C fields; C only adds to the play total.
        List<MStageEntity> stageDataList = access.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, 1);

        if (stageDataList.Count > 0)
        {
            stageA_Data = stageDataList[0];
        }

        stageDataList = access.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, 2);

        if (stageDataList.Count > 0)
        {
            stageB_Data = stageDataList[0];
        }

        stageDataList = access.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, 3);

        if (stageDataList.Count > 0)
        {
            stageC_Data = stageDataList[0];
        }

        // Example: play counts of 4, 3 and 2 give a total of 9.
        _totalPlayCount = stageA_Data.PlayCount + stageB_Data.PlayCount + stageC_Data.PlayCount;
    }

    /// <summary>
    /// スコアアップフラグのセット
    /// </summary>
    private void checkToSetScoreUpFlg()
    {
        _isScoreUpStageA = false;
        _isScoreUpStageB = false;

        //ステージA
        //ステージAのスコアアップボーナスがオンで、累計プレイ回数がスコアアップ基準回数以上でxある場合
        if (stageA_Data.ScoreUpEnable != 0 && _totalPlayCount >= stageA_Data.ScoreUpPlayCount)
        {
            _isScoreUpStageA = true;
            updateScoreUpPlayCount((int)GlobalData.Difficulty.EASY);

        }

        //ステージB
        //ステージAでフラグが立っていないかつ、ステージBのスコアアップボーナスがオンで、累計プレイ回数がスコアアップ基準回数以上である場合
        if (stageB_Data.ScoreUpEnable != 0 && !_isScoreUpStageA && _totalPlayCount >= stageB_Data.ScoreUpPlayCount)
        {
            // Reached only when A got no flag, so a bonus on A blocks B in the same run.
            _isScoreUpStageB = true;
            updateScoreUpPlayCount((int)GlobalData.Difficulty.NORMAL);
        }
    }

    /// <summary>
    /// スコアアップ用のプレイ回数の更新
    /// </summary>
    private void updateScoreUpPlayCount(int stage)
    {
        // The next threshold is the current total plus the stage's interval: a total of 9 and an
        // interval of 5 store 14, so the bonus comes again once the total reaches 14.
        int scoreUpPlayCount = 0;

        if (stage == (int)GlobalData.Difficulty.EASY)
        {
            scoreUpPlayCount = _totalPlayCount + stageA_Data.ScoreUpInterval;
        }
        else if (stage == (int)GlobalData.Difficulty.NORMAL)
        {
            scoreUpPlayCount = _totalPlayCount + stageB_Data.ScoreUpInterval;
        }
        else
        {
            // Any other stage value writes nothing.
            return;
        }

        MStageAccess access = new MStageAccess();
        // Writes through the access object; the loaded stageA_Data and stageB_Data fields are not
        // changed here.
        access.updateData(stage, "ScoreUpPlayCount", scoreUpPlayCount);
    }

    /// <summary>
    /// お知らせテキストの表示
    /// </summary>
    private void dispScoreUpAnnounce()
    {
        // Both announcements start hidden, and the flags allow at most one to show.
        objScoreUpAnnounceA.SetActive(false);
        objScoreUpAnnounceB.SetActive(false);

        //ステージAのスコアアップ申請結果がTrueの場合
        if (_isScoreUpStageA)
        {
            objScoreUpAnnounceA.SetActive(true);
        }
        //ステージBのスコアアップ申請結果がTrueの場合
        if (_isScoreUpStageB)
        {
            objScoreUpAnnounceB.SetActive(true);
        }

    }

    /// <summary>
    /// Returns true only for EASY with stage A's flag set or NORMAL with stage B's flag set; any
    /// other difficulty gets false.
    /// </summary>
    public bool checkSelectStageIsScoreUp(int stage)
    {
        bool isScoreUp = false;

        switch (stage)
        {
            case ((int)GlobalData.Difficulty.EASY):
                if (_isScoreUpStageA)
                {
                    isScoreUp = true;
                }
                break;
            case ((int)GlobalData.Difficulty.NORMAL):
                if (_isScoreUpStageB)
                {
                    isScoreUp = true;
                }
                break;
        }

        return isScoreUp;
    }

}
