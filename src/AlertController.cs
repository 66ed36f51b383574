/*
 * Runs a modal alert. dispAlert looks up the message text for a location and alert type, picks one
 * of two button layouts, shows the panel and fades its frame in. The alert type is kept in a field
 * so the yes, no and OK handlers know which follow-up to run: starting the game at the CREAZY
 * difficulty, opening the store page, or just closing. Start has to cache the title scene manager
 * and utility components before any handler uses them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class AlertController : MonoBehaviour
{
    [SerializeField]
    private GameObject objTitleMngr;

    [SerializeField]
    private GameObject objUtil;

    //アラート背景
    [SerializeField]
    private Image imgAlertFrame;

    //アラートテキスト
    [SerializeField]
    private TextMeshProUGUI txtAlertText;

    //ボタン配置パターン1
    [SerializeField]
    private GameObject objAlertButtonPtn1;

    //ボタン配置パターン2
    [SerializeField]
    private GameObject objAlertButtonPtn2;

    //画面タップ判定用背景
    [SerializeField]
    private Image imgAlertBackGround;

    private TitleSceneManager _titleSceneMngr;

    private CommonUtil _commonUtil;
    
    /// <summary>
    /// Set by dispAlert and read by tapYes and tapOk to choose the follow-up action.
    /// </summary>
    private ALERT_TYPE _alertType;

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        // Resolves the components once from the inspector objects so the tap handlers can use
        // them.
        _titleSceneMngr = objTitleMngr.GetComponent<TitleSceneManager>();
        _commonUtil = objUtil.GetComponent<CommonUtil>();
    }

    // Update
    void Update()
    {

    }

    #region Display
    /// <summary>
    /// アラート表示
    /// </summary>
    /// <param name="location">遷移元</param>
    /// <param name="alertType">アラートの種類</param>
    public void dispAlert(int location, ALERT_TYPE alertType)
    {
        // Stored before the lookup, so it changes even when no text is found and the alert stays
        // hidden.
        _alertType = alertType;

        MAlertAccess access = new MAlertAccess();

        // The enum is passed as its int value, so the numbering in ALERT_TYPE has to match the
        // keys in the alert data.
        List<MAlertEntity> dataList = access.selectData(MAlertAccess.SELECT_PATERN.M_ALERT_SELECT_BY_KEY, location, (int)alertType);

        // With no matching row, the method returns before anything is shown.
        if (dataList.Count <= 0)
        {
            return;
        }

        //改行記号を〆（%n)に変換しているので置換してあげる
        txtAlertText.text = dataList[0].AlertText.Replace("%n", "\n");

        setAlertButtonLayout(alertType);

        imgAlertBackGround.gameObject.SetActive(true);
        this.gameObject.SetActive(true);

        // Alpha is set to 0 first so the tween below always starts from fully transparent, even
        // after an earlier alert.
        imgAlertFrame.GetComponent<CanvasGroup>().alpha = 0f;

        
        var sequence = DOTween.Sequence();
        

        // Tweens the frame's CanvasGroup alpha from 0 to 1 over 0.1 seconds at a linear rate.
        sequence
        .Append(DOTween.To(
             () => imgAlertFrame.GetComponent<CanvasGroup>().alpha,
             alpha => imgAlertFrame.GetComponent<CanvasGroup>().alpha = alpha,
             1.0f,                                      // 変化させたい値
             0.1f)                                    // 移動時間
             .SetEase(Ease.Linear))
        .OnComplete(() =>
        {
        });


    }

    /// <summary>
    /// ボタンレイアウトのセット
    /// </summary>
    /// <param name="alertType"></param>
    private void setAlertButtonLayout(ALERT_TYPE alertType)
    {
        // Both layouts are hidden first so at most one shows; NONE or any type not listed leaves
        // no buttons at all.
        objAlertButtonPtn1.SetActive(false);
        objAlertButtonPtn2.SetActive(false);

        switch (alertType)
        {
            case (ALERT_TYPE.STAGE_UNLOCK_FAILED):
            case (ALERT_TYPE.STAGE_UNLOCK_COMLETED):
            case (ALERT_TYPE.CHANGE_LANGUAGE):
            case (ALERT_TYPE.JUDGMENT_FALSE):
            case (ALERT_TYPE.JUDGMENT_TRUE):
                objAlertButtonPtn1.SetActive(true);
                break;
            case (ALERT_TYPE.FINAL_STAGE_UNLOCK_COMFIRM):
                objAlertButtonPtn2.SetActive(true);
                break;
        }
    }

    #endregion

    #region Action
    /// <summary>
    /// はいを押下
    /// </summary>
    public void tapYes()
    {
        // The panel closes before the follow-up runs, so a scene change starts with the alert
        // already hidden.
        this.gameObject.SetActive(false);

        switch (_alertType)
        {
            case (ALERT_TYPE.FINAL_STAGE_UNLOCK_COMFIRM):
                    //ゲームシーンに遷移
                    _titleSceneMngr.titleToGame((int)GlobalData.Difficulty.CREAZY);
                break;

            case (ALERT_TYPE.JUDGMENT_TRUE):
                _commonUtil.toStorePage();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// いいえを押下
    /// </summary>
    public void tapNo()
    {
        // No only closes the panel; no alert type has a follow-up for it.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// OKを押下
    /// </summary>
    public void tapOk()
    {
        // OK has a follow-up only for JUDGMENT_TRUE, the same store page that yes opens.
        this.gameObject.SetActive(false);

        switch (_alertType)
        {
            case (ALERT_TYPE.JUDGMENT_TRUE):
                _commonUtil.toStorePage();
                break;
            default:
                break;
        }
    }

    #endregion

    #region SE
    /// <summary>
    /// ボタン音SE
    /// </summary>
    private void playButtonSE()
    {
        // Plays a sound effect by clip name through the AudioManager singleton.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_button");
    }

    /// <summary>
    /// ゲームメインSE
    /// </summary>
    private void playMainSE()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");
    }
    #endregion



    #region Enum
    public enum ALERT_TYPE
    {
        NONE, //NONE
        STAGE_UNLOCK_FAILED, //ステージ解放失敗
        STAGE_UNLOCK_COMLETED, //ステージ解放完了
        FINAL_STAGE_UNLOCK_COMFIRM,　//最終ステージ解放確認
        CHANGE_LANGUAGE, //言語変更する
        /// <summary>
        /// The explicit 6 skips the value 5, so JUDGMENT_TRUE is 7; these int values are the alert
        /// keys queried in dispAlert.
        /// </summary>
        JUDGMENT_FALSE = 6, //ジャッジメント：否
        JUDGMENT_TRUE, //ジャッジメント：良
    }

    #endregion
}
