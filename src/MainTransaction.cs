/*
 * Turns a timing-gauge value into an attack rank and maps that rank to outcomes. The outcomes are
 * a zako clash count, which also depends on the current stage number, and a fixed damage value.
 * The rank thresholds come from Range on the serialized LocalGameData, so Range must be filled
 * before get is called.
 */
using UnityEngine;

public class MainTransaction : MonoBehaviour {
    [SerializeField] private LocalGameData localGameData;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The thresholds are checked in ascending order. If they are not ascending, a value can match
    /// no branch and stays NONE. For example, with Boo 10, Nice 20, Good 30, VeryGood 40 and
    /// Perfect 50, an input of 35 gives GOOD and 55 gives VERY_GOOD.
    /// </summary>
    public LocalGameData.ATTACK_RANK get(int timingGageVal) {
        LocalGameData.ATTACK_RANK attackRank = LocalGameData.ATTACK_RANK.NONE;
        if(timingGageVal < localGameData.Range.Boo) {
            attackRank = LocalGameData.ATTACK_RANK.NONE;
        } else if (timingGageVal >= (localGameData.Range.Boo) && timingGageVal < localGameData.Range.Nice) {
            attackRank = LocalGameData.ATTACK_RANK.BOO;
        } else if (timingGageVal >= localGameData.Range.Nice && timingGageVal < localGameData.Range.Good) {
            attackRank = LocalGameData.ATTACK_RANK.NICE;
        } else if (timingGageVal >= localGameData.Range.Good && timingGageVal < localGameData.Range.VeryGood) {
            attackRank = LocalGameData.ATTACK_RANK.GOOD;
        } else if (timingGageVal >= localGameData.Range.VeryGood && timingGageVal < localGameData.Range.Perfect) {
            attackRank = LocalGameData.ATTACK_RANK.VERY_GOOD;
        } else if (timingGageVal >= localGameData.Range.Perfect) {
            attackRank = LocalGameData.ATTACK_RANK.VERY_GOOD;
        }

        return attackRank;
    }

    /// <summary>
    /// For NICE and GOOD, stage numbers other than 1 to 3 take the default branch, which matches
    /// stage 1. VERY_GOOD gives 5 on every stage. The NICE and GOOD cases read dGameEntity, so it
    /// must be set by then.
    /// </summary>
    public int getZakoClashCount(LocalGameData.ATTACK_RANK attackRank) {
        int count = 0;

        switch (attackRank) {
            case LocalGameData.ATTACK_RANK.NONE:
            case LocalGameData.ATTACK_RANK.BOO:
                count = 0;
                break;
            case LocalGameData.ATTACK_RANK.NICE:
                switch (localGameData.dGameEntity.CurrentStageNo) {
                    case 1: count = 3; break;
                    case 2: count = 2; break;
                    case 3: count = 1; break;
                    default: count = 3; break;
                }
                break;
            case LocalGameData.ATTACK_RANK.GOOD:
                switch (localGameData.dGameEntity.CurrentStageNo) {
                    case 1: count = 4; break;
                    case 2: count = 3; break;
                    case 3: count = 3; break;
                    default: count = 4; break;
                }
                break;
            case LocalGameData.ATTACK_RANK.VERY_GOOD:
                count = 5;
                break;
        }

        return count;
    }

    /// <summary>
    /// Damage depends on rank alone: NICE gives 35, GOOD 70, VERY_GOOD 100, and NONE or BOO 0.
    /// </summary>
    public int getDamage(LocalGameData.ATTACK_RANK attackRank) {
        int damageVal = 0;

        // ダメージ計算
        switch (attackRank) {
            case LocalGameData.ATTACK_RANK.NONE:
            case LocalGameData.ATTACK_RANK.BOO:
                damageVal = 0;
                break;
            case LocalGameData.ATTACK_RANK.NICE:
                damageVal = 35;
                break;
            case LocalGameData.ATTACK_RANK.GOOD:
                damageVal = 70;
                break;
            case LocalGameData.ATTACK_RANK.VERY_GOOD:
                damageVal = 100;
                break;
        }

        return damageVal;
    }
}
