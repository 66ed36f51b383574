/*
 * Picks and shows a loading-screen tip. lotTips sets progress to 1–3 depending on whether stages 2
 * and 3 are open. It takes the highest-TipsLevel row from the DISP_0 query for the scene and
 * progress, or a random row from the DISP_ALL query when that returns none. getTipsText looks up
 * the chosen tip's text in the current locale. setTipsScene must come before setTipsData.
 */
using UnityEngine;
using TMPro;

using System.Collections.Generic;
using System;

public class TipsController : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI txtTipsText;

    private int _tipsScene;

    public MTipsEntity tipsEntity;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void dispTipsText() {
        txtTipsText.text = getTipsText();
    }

    /// <summary>
    /// Sorts by TipsLevel descending: b − a is positive when b is higher, which puts b first; e.g.
    /// levels 1,3,2 become 3,2,1.
    /// </summary>
    Comparison<MTipsEntity> compareTipsLevelDesc = delegate(MTipsEntity a, MTipsEntity b) {
        return b.TipsLevel - a.TipsLevel;
    };

    public void setTipsData() {
        tipsEntity = lotTips();
    }

    private MTipsEntity lotTips() {

        MTipsEntity tipsEntity = new MTipsEntity();

        int currentProgress = 1;

        MStageAccess mStageAccess = new MStageAccess();
        List<MStageEntity> mStageEntity;
        mStageEntity = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, 2);
        if(mStageEntity.Count > 0 && mStageEntity[0].IsOpen != 0) {
            currentProgress = 2;
        }
        // Checked after stage 2, so an open stage 3 gives progress 3 even when stage 2 is not
        // open.
        mStageEntity = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, 3);
        if(mStageEntity.Count > 0 && mStageEntity[0].IsOpen != 0) {
            currentProgress = 3;
        }

        MTipsAccess mTipsAccess = new MTipsAccess();
        List<MTipsEntity> mTipsEntity;

        mTipsEntity = mTipsAccess.selectData(MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_BY_SCENE_PROGRESS_DISP_0, _tipsScene, currentProgress);
        if (mTipsEntity.Count <= 0) {
            mTipsEntity = mTipsAccess.selectData(MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_BY_SCENE_PROGRESS_DISP_ALL, _tipsScene, currentProgress);

            // The integer Random.Range excludes Count, so each index from 0 to Count−1 is equally
            // likely.
            int val = UnityEngine.Random.Range(0, mTipsEntity.Count);
            tipsEntity = mTipsEntity[val];
        }else{
            mTipsEntity.Sort(compareTipsLevelDesc);
            tipsEntity = mTipsEntity[0];
        }

        return tipsEntity;
    }


    private string getTipsText() {
        string result = string.Empty;

        MTipsTextAccess mTipsTextAccess = new MTipsTextAccess();
        List<MTipsTextEntity> mTipsTextEntity;
        // The locale enum is cast to int as part of the key; with no matching row the result stays
        // empty and a message is logged.
        mTipsTextEntity = mTipsTextAccess.selectData(MTipsTextAccess.SELECT_PATERN.M_TIPS_TEXT_SELECT_BY_KEY, tipsEntity.TipsNo, (int)SingletonMonoBehaviour<GlobalData>.Instance.localize);

        if (mTipsTextEntity.Count > 0) {
            result = mTipsTextEntity[0].TipsText;
        }else{
            Debug.Log("tips not found.");
        }

        return result;
    }

    public void setTipsScene(int val){
        _tipsScene = val;
    }

    public void updateTipsDispCount(){
        MTipsAccess mTipsAccess = new MTipsAccess();
        // Stores the display count as the value read in lotTips plus one.
        mTipsAccess.updateData(tipsEntity.TipsNo, "DispCount", tipsEntity.DispCount + 1);
    }
}
