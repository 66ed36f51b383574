/*
 * Drives a timing gauge whose fill sweeps from 0 to 1 and back on a DOTween sequence, and reads
 * the fill back as an integer from 0 to 1000. The sweep time per half comes from a per-stage or
 * per-boss level number stored in master data, plus a small random amount. The rank bands behind
 * the gauge are set from thresholds on the same 0–1000 scale. Call order matters: Start must fill
 * the speed table before setTimingGageSpeed, and setTimingGageSpeed must run before
 * playTimingGage(true) builds the sequence, because the sequence reads _speed only when it is
 * built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TimingGageController : MonoBehaviour {
    [SerializeField]
    private GameObject objUtil;
    [SerializeField]
    private Image imgTimingGage;
    [SerializeField]
    private Image imgTimingGageRank0;
    [SerializeField]
    private Image imgTimingGageRank1;
    [SerializeField]
    private Image imgTimingGageRank2;
    [SerializeField]
    private Image imgTimingGageRank3;
    [SerializeField]
    private GameObject obj;
    
    float gageVal;

    /// <summary>
    /// The gauge's sweep sequence. It is built by setGageMoveSequence, restarted by playTimingGage
    /// and paused by stopTimingGage.
    /// </summary>
    Sequence _gageMoveSequence;

    private struct gage_color {
        public Color normal;
        public Color rank0;
        public Color rank1;
        public Color rank2;
        public Color rank3;
    }

    public struct gage_speed {
        public float level_1;
        public float level_2;
        public float level_3;
        public float level_4;
        public float level_5;
    }
    gage_color gageColor;
    gage_speed gageSpeed;

    /// <summary>
    /// Seconds for each half of the sweep. It is set by setTimingGageSpeed and stays 0 until then.
    /// </summary>
    private float _speed;
    private float _gageFullInterval;

    void Awake () {
        imgTimingGage.fillAmount = 0f;
        // Hold time at full fill between the rise and the fall, used when the sequence is built.
        _gageFullInterval = 0.04f;
    }

    // Use this for initialization
    void Start () {
        // Awake has already run, so these read the Inspector colours after the fill was zeroed.
        // initGageSpeed must finish before any setTimingGageSpeed call, or every level resolves to
        // 0.
        initGageColor();
        initGageSpeed();
    }
    
    // Update is called once per frame
    void Update () {
    }

    private void initGageColor(){
        gageColor.normal = imgTimingGage.color;
        gageColor.rank0 = Color.black;
        gageColor.rank1 = imgTimingGageRank1.color;
        gageColor.rank2 = imgTimingGageRank2.color;
        gageColor.rank3 = imgTimingGageRank3.color;
    }

    /// <summary>
    /// Higher levels give shorter durations: level 1 takes 0.60 s per half and level 5 takes 0.42
    /// s, so level 5 is the fastest sweep.
    /// </summary>
    private void initGageSpeed(){
        gageSpeed.level_1 = 0.60f;
        gageSpeed.level_2 = 0.55f;
        gageSpeed.level_3 = 0.50f;
        gageSpeed.level_4 = 0.46f;
        gageSpeed.level_5 = 0.42f;
    }

    #region ゲージ表示とか
    /// <summary>
    /// ゲージに倍率を表示
    /// </summary>
    /// <param name="fillAmountVal">倍率</param>
    public void setToDispTimingGageVal(int fillAmountVal){
        imgTimingGage.fillAmount = fillAmountVal;
    }

    /// <summary>
    /// ゲージオブジェクトの透明度を変更
    /// </summary>
    /// <param name="alphaVal">アルファ値。0～1。</param>
    public void changeTimingGageObjectAlpha(float alphaVal){
        // Needs a CanvasGroup on this object; the alpha fades the gauge and all of its children
        // together.
        gameObject.GetComponent<CanvasGroup>().alpha = alphaVal;
    }

    //ゲージ動きのみ作成
    private void setGageMoveSequence(){
        //ゲージ動きのシーケンス設定
        _gageMoveSequence = DOTween.Sequence();
        //右に移動
        _gageMoveSequence.Append(DOTween.To(() => imgTimingGage.fillAmount, (float fillAmount) => {
            // One cycle rises to 1 over _speed seconds with InSine, holds for _gageFullInterval,
            // then falls to 0 over _speed seconds with OutSine. OnComplete calls playTimingGage
            // again, which resets the fill and restarts the stored sequence, so the sweep repeats
            // until it is paused.
            imgTimingGage.fillAmount = fillAmount;
        }, 1f, _speed).SetEase(Ease.InSine)).AppendInterval(_gageFullInterval).Append(DOTween.To(() => imgTimingGage.fillAmount, (float fillAmount) => {
            imgTimingGage.fillAmount = fillAmount;
        }, 0f, _speed).SetEase(Ease.OutSine)).OnComplete(() => {
            //ゲージオブジェクトを表示
            playTimingGage();
        });
    }

    /// <summary>
    /// ゲージを動かす処理
    /// </summary>
    /// <param name="setTweenSequence">trueの場合、TweenのSequenceを作成する。</param>
    public void playTimingGage(bool setTweenSequence = false){
        // With the default false, the sequence built earlier is reused, so one call with true must
        // come first. Pass true again after changing the speed so the new duration is used.
        if(setTweenSequence){
            setGageMoveSequence();
        }

        //オブジェクトを表示
        gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        // The fill is reset before Restart so every run starts from an empty gauge.
        gameObject.SetActive(true);

        //ゲージを初期値に設定
        imgTimingGage.fillAmount = 0f;
        
        //音ならす
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_exhaust");
        
        //TweenをPlay
        _gageMoveSequence.Restart();
    }

    public void stopTimingGage(){
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_gage_stop");

        // Pause freezes the fill where it is, so getTimingGageVal then reads the stopped position.
        _gageMoveSequence.Pause();
    }

    /// <summary>
    /// 現在のゲージ横幅の値を取得
    /// </summary>
    /// <returns>ゲージ横幅の値 / 1000</returns>
    public int getTimingGageVal(){
        // Uses the same 1000 scale as setGageBase. For example, a fill of 0.8634 returns 863, and
        // the cast truncates it.
        return (int)(imgTimingGage.fillAmount * 1000f);
    }

    public void hiddenTimingGage(){
        gameObject.SetActive(false);
    }

    /// <summary>
    /// ゲージを無効表示にする
    /// </summary>
    public void disableTimingGage(){
        // Empties the gauge and dims it to 30% opacity without hiding it.
        imgTimingGage.fillAmount = 0f;
        gameObject.GetComponent<CanvasGroup>().alpha = 0.3f;
    }
    #endregion

    #region タイミング
    /// <summary>
    /// Each threshold from 0 to 1000 becomes the fill of its band measured from the far end. For
    /// example, rank1Val 200 gives (1000 − 200) / 1000 = 0.8. Rank 0 always covers the whole bar.
    /// </summary>
    public void setGageBase(int rank1Val, int rank2Val, int rank3Val, bool isTween = false){
        float _gageMaxVal = 1000.00f;
        float _rank0Val = 1f;
        float _rank1Val = (_gageMaxVal - rank1Val) / _gageMaxVal;
        float _rank2Val = (_gageMaxVal - rank2Val) / _gageMaxVal;
        float _rank3Val = (_gageMaxVal - rank3Val) / _gageMaxVal;
        if(isTween){
            rankGageTween(_rank0Val, _rank1Val, _rank2Val, _rank3Val);
        }
        else{
            imgTimingGageRank0.fillAmount = 1f;
            imgTimingGageRank1.fillAmount = _rank1Val;
            imgTimingGageRank2.fillAmount = _rank2Val;
            imgTimingGageRank3.fillAmount = _rank3Val;
        }
    }

    /// <summary>
    /// The four band tweens start together and run in parallel, each taking 0.5 s, from the current
    /// fills to the targets.
    /// </summary>
    public void rankGageTween(float rank0FillAmount, float rank1FillAmount, float rank2FillAmount, float rank3FillAmount){
        float _interval = 0.5f;

        //右側
        DOTween.To(() => imgTimingGageRank0.fillAmount, (float fillAmount) => {
            imgTimingGageRank0.fillAmount = fillAmount;
        }, rank0FillAmount, _interval);
        DOTween.To(() => imgTimingGageRank1.fillAmount, (float fillAmount) => {
            imgTimingGageRank1.fillAmount = fillAmount;
        }, rank1FillAmount, _interval);
        DOTween.To(() => imgTimingGageRank2.fillAmount, (float fillAmount) => {
            imgTimingGageRank2.fillAmount = fillAmount;
        }, rank2FillAmount, _interval);
        DOTween.To(() => imgTimingGageRank3.fillAmount, (float fillAmount) => {
            imgTimingGageRank3.fillAmount = fillAmount;
        }, rank3FillAmount, _interval);
    }

    /// <summary>
    /// Boss battles read the climax or normal level from the boss record; other stages read the
    /// stage record.
    /// </summary>
    public void setTimingGageSpeed(int stage, int bossNo, bool isBossBattle, bool isBossBattleClimax){
        if(isBossBattle){
            MBossAccess _mBossAccess = new MBossAccess();
            List<MBossEntity> getList =_mBossAccess.selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_KEY, bossNo, 0, 0);

            // If no record matches, _speed keeps its previous value, and the random offset below
            // is still added to it.
            if(getList.Count > 0){
                if(isBossBattleClimax){
                    _speed = getGageSpeed(getList[0].GageSpeedClimax);
                }
                else{
                    _speed = getGageSpeed(getList[0].GageSpeedNormal);
                }
            }
        }
        else{
            MStageAccess _mStageAccess = new MStageAccess();
            List<MStageEntity> getList =_mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, stage, 0, 0);
            
            if(getList.Count > 0){
                _speed = getGageSpeed(getList[0].GageSpeedLevel);
            }
        }
        
        //ランダム値
        float _random = UnityEngine.Random.Range(0f, 0.12f);
        // For example, level 3 in the table gives 0.50 s, and adding a random value between 0 and
        // 0.12 gives about 0.50–0.62 s per half.
        _speed = _speed + _random;
    }

    private float getGageSpeed(int gageSpeedLevel){
        float _speedVal = 0f;
        // A level outside 1–5 falls through the switch and returns 0, which makes each tween last
        // no time at all.
        switch(gageSpeedLevel){
            case 1:
                _speedVal = gageSpeed.level_1;
                break;
            case 2:
                _speedVal = gageSpeed.level_2;
                break;
            case 3:
                _speedVal = gageSpeed.level_3;
                break;
            case 4:
                _speedVal = gageSpeed.level_4;
                break;
            case 5:
                _speedVal = gageSpeed.level_5;
                break;
        }
        return _speedVal;
    }
    #endregion
}
