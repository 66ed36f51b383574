/*
 * Receives the title screen's button taps. Each tap may play a sound effect and is forwarded to
 * TitleSceneManager, or checked against the stage select controller resolved in Start. A stage tap
 * first goes through checkStageOpen. Stage 3 opens a confirmation alert whose OK is handled by
 * TitleSceneManager.tapAlertOkTran, while other open stages go straight to the game. Language taps
 * map 1 and 2 to JP and US.
 */
using UnityEngine;

/// <summary>
/// タイトルシーンのタップ動作まとめマネージャクラス
/// </summary>
public class TitleTapManager : MonoBehaviour {

    [SerializeField] private GameObject objUtil;
    [SerializeField] private GameObject objTitleManager;
    [SerializeField] private GameObject pnlStageSelect;
    [SerializeField] private GameObject objAlert;

    private CommonUtil _commonUtil;
    private TitleSceneManager _titleSceneMngr;
    private StageSelectController _stageSelectCtrl;
    private AlertController _alertCtrl;

    // Use this for initialization
    void Start () {

        // All four references are resolved here in Start, so a tap that arrives before Start has
        // run would reach null fields.
        this._commonUtil = this.objUtil.GetComponent<CommonUtil>();
        this._titleSceneMngr = this.objTitleManager.GetComponent<TitleSceneManager>();
        this._stageSelectCtrl = this.pnlStageSelect.GetComponent<StageSelectController>();
        this._alertCtrl = this.objAlert.GetComponent<AlertController>();
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// ゲームスタートhボタンを押したときの処理
    /// </summary>
    public void tapGameStart()
    {
        this.playButtonSE();
        this._titleSceneMngr.dispStageSelect();
    }

    /// <summary>
    /// 資料アルバム表示処理
    /// </summary>
    public void tapAlbum()
    {
        this.playButtonSE();
        this._titleSceneMngr.dispAlbum();
    }

    //レビューボタンを押したときにストアページへ遷移
    public void tapReview()
    {
        // The flash stops, but ReviewFlg is set only by the judgement path, so the button can
        // flash again on the next start.
        this._titleSceneMngr.judgementFlash(false);
        this._commonUtil.toStorePage();
    }

    /// <summary>
    /// ステージ選択ボタンを押した時の処理
    /// </summary>
    /// <param name="stage"></param>
    public void tapStage(int stage)
    {
        //解禁されているステージならば遷移する
        if (this._stageSelectCtrl.checkStageOpen(stage) == true)
        {
            // A stage that is not open gets no sound and no action.
            this.playButtonSE();

            //ファイナルステージを選択したらアラートに遷移
            if (stage == 3)
            {
                // Stage 3 does not start here; the alert's OK leads to stageUnlockTran(3) in
                // TitleSceneManager.
                this._alertCtrl.dispAlert((int)GlobalData.Instance.localize, AlertController.ALERT_TYPE.FINAL_STAGE_UNLOCK_COMFIRM);
            }
            else
            {
                this._titleSceneMngr.titleToGame(stage);
            }
        }
    }

    /// <summary>
    /// ステージアンロックボタンを押したとき
    /// </summary>
    /// <param name="stage"></param>
    public void tapStageUnlock(int stage)
    {
        this.playButtonSE();
        this._titleSceneMngr.stageUnlockTran(stage);
    }

    /// <summary>
    /// ステージセレクト画面から戻ってきた時の処理
    /// </summary>
    public void tapReturnByStageSelect()
    {
        // Return taps play no sound effect, unlike the taps that open a screen.
        this._titleSceneMngr.dispStageSelect(false);
    }

    /// <summary>
    /// 資料アルバム画面から戻ってきた時の処理
    /// </summary>
    public void tapReturnByAlbum()
    {
        // Closing the album may also show an interstitial; dispAlbum decides.
        this._titleSceneMngr.dispAlbum(false);
    }

    //レビューに関するジャッジメントボタンを押したときの処理
    public void tapJudgement()
    {
        this.playButtonSE();
        this._titleSceneMngr.judgement();
    }

    /// <summary>
    /// 言語設定変更
    /// </summary>
    /// <param name="languageVal"></param>
    public void tapLanguageSetting(int languageVal)
    {
        this.playMainSE();
        // 1 selects JP and 2 selects US; other values still play the sound but change nothing.
        switch (languageVal)
        {
            case 1:
                this._titleSceneMngr.changeLanguage(GlobalData.LOCALIZE.JP);
                break;
            case 2:
                this._titleSceneMngr.changeLanguage(GlobalData.LOCALIZE.US);
                break;
        }
    }

    /// <summary>
    /// メインSE
    /// </summary>
    private void playMainSE()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");
    }

    /// <summary>
    /// ボタンタップ時効果音
    /// </summary>
    private void playButtonSE()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_button");
    }

    /// <summary>
    /// ポップアップ閉じる時効果音
    /// </summary>
    private void playCloseSE()
    {
        // Plays the same clip as playMainSE.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_main");
    }

    public void debugVolumeChange(bool isVolumeUp)
    {
        float changeVal = 0.05f;
        // Steps the BGM volume by 0.05 up or down and passes the current SE volume through
        // unchanged. No clamping happens in this method.
        float volumeVal = SingletonMonoBehaviour<AudioManager>.Instance.AttachBGMSource.volume + (isVolumeUp ? changeVal : -changeVal);
        SingletonMonoBehaviour<AudioManager>.Instance.ChangeVolume(volumeVal, SingletonMonoBehaviour<AudioManager>.Instance.AttachSESource.volume);
    }
}
