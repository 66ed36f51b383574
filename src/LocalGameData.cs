/*
 * Holds shared game state as public fields that other components read and write: loaded entities,
 * display names, attack-rank thresholds, and battle flags and scores.
 */
using UnityEngine;

public class LocalGameData : MonoBehaviour {
    public MSystemEntity mSystemEntity = null;
    public DGameEntity dGameEntity = null;
    public MStageEntity mStageEntity = null;
    public MBossEntity mBossEntity = null;
    public MResultPoemEntity mResultPoemEntity = null;
    public string bossNm = null;
    public string dispResultPoemImgNm = null;

    /// <summary>
    /// Each field is the lowest gauge value for its rank. MainTransaction.get compares a gauge
    /// value against Range in ascending field order.
    /// </summary>
    public struct attack_rank_range
    {
        public int None, Boo, Nice, Good, VeryGood, Perfect;
    }

    public enum ATTACK_RANK
    {
        NONE = 0
        , BOO = 1
        , NICE = 2
        , GOOD = 3
        , VERY_GOOD = 4
    }

    public attack_rank_range Range;
    public attack_rank_range MinRange;
    public ATTACK_RANK attack_rank;
    public bool isBossBattle = false;
    public int damageVal = 0;
    public int plusScore = 0;
    public bool allVeryGood = true;
    public bool isLastBossBattle = false;
    public bool toFinalResult = false;

    void Start () {
		
	}
	
	void Update () {
		
	}
}
