/*
 * Drives the title screen. On Start it resolves controller components from serialized objects and
 * settles the display language from the first MSystem row. It makes sure DGame row 1 exists and
 * checks whether every stage-1 boss has been downed, then draws the logo, total score, ad toggle,
 * banner button and review-button flash from that state. TitleTapManager taps call its public
 * methods: stage selection requests the game scene through GlobalData, and a stage unlock spends
 * total score and waits for TotalScoreController's count-down to call
 * totalScoreDecrementAfterTran. A language change is saved, animated and redrawn in
 * languageChangeProgressAfter. Most methods read GlobalData.Instance.localize as the shared
 * language state.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
/// <summary>
/// タイトルシーンのマネージャクラス
/// </summary>
public class TitleSceneManager : MonoBehaviour {

    [SerializeField] private GameObject objUtil;
    [SerializeField] private GameObject pnlStageSelect;
    [SerializeField] private GameObject pnlAlbum;
    [SerializeField] private GameObject objTotalScore;
    [SerializeField] private GameObject objAlert;
    [SerializeField] private GameObject objInterstitial;
    [SerializeField] private Toggle tglAdSetting;
    [SerializeField] private Image imgTitleLogo;
    [SerializeField] private TextMeshProUGUI txtSubTitle;
    [SerializeField] private Image imgJudgementText;
    [SerializeField] private Button btnLanguageJP;
    [SerializeField] private Button btnLanguageUS;
    [SerializeField] private Button btnCrispBanner;
    [SerializeField] private GameObject objLanguageChangeProgress;
    [SerializeField] private GameObject crispBanner;

    /// <summary>
    /// Hashed once so judgementFlash can set the IsFlash animator parameter without hashing the
    /// string again on every call.
    /// </summary>
    private static readonly int anim_IsFlash = Animator.StringToHash("IsFlash");
    private ScoreUpManager _scoreUpMngr;
    private StageSelectController _stageSelectCtrl;
    private AlbumController _albumCtrl;
    private TotalScoreController _totalScoreCtrl;
    private AlertController _alertCtrl;
    private CrispBannerController _crispBannerCtrl;
    private InterStitialController _interstitialCtrl;
    /// <summary>
    /// Set once in Start. Start reads it to show or hide the banner button, and dispAlbum reads it
    /// to decide whether closing the album shows an interstitial.
    /// </summary>
    private bool stageA_BossAllDown = false;    //ステージAの全ボスが倒されたかどうかのフラグ

    /// <summary>
    /// 起動時に1度だけ呼ばれる処理
    /// </summary>
    private void Awake()
    {
        // vSync is switched off so that the targetFrameRate below takes effect. The title screen
        // then runs at up to 45 frames per second.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 45;
    }

    // Use this for initialization
    void Start () {

        // These lookups must come first because every call below uses the references. A serialized
        // object without the expected component leaves its field null, and the first use then
        // throws.
        _scoreUpMngr = this.gameObject.GetComponent<ScoreUpManager>();
        _stageSelectCtrl = this.pnlStageSelect.GetComponent<StageSelectController>();
        _albumCtrl = this.pnlAlbum.GetComponent<AlbumController>();
        _totalScoreCtrl = this.objTotalScore.GetComponent<TotalScoreController>();
        _alertCtrl = this.objAlert.GetComponent<AlertController>();
        _crispBannerCtrl = this.crispBanner.GetComponent<CrispBannerController>();
        _interstitialCtrl = this.objInterstitial.GetComponent<InterStitialController>();
        // Language must be settled before dispLanguageSetting and setTitleLogo, which both read
        // GlobalData.Instance.localize to choose colours, sprites and text.
        this.initLanguage();
        this.dispLanguageSetting();
        // This has to run before getTotalScoreData below, which reads DGame row 1, the row this
        // step creates when it is missing.
        this.initDGameData();   //ゲームで使うテーブルの存在チェック＆初期データの作成
        // The flag has to be computed before the banner button's visibility is set a few lines
        // below, and before any dispAlbum call reads it.
        this.setStageA_BossAllDownFlg();    //ステージAの全ボス撃破フラグのセット
        this.setTitleLogo();
        this._totalScoreCtrl.dispTotalScore(_totalScoreCtrl.getTotalScoreData());   //累計スコアの表示
        // The first start saves ads on; later starts keep the choice saved by
        // changeAdSettingToggle and show it on the toggle.
        PlayerPrefs.SetInt("AdSetting", PlayerPrefs.GetInt("AdSetting", 1));
        this.setTglSetting();

        //Stage_Aの全ボスを撃破している場合、CrispBannerを表示する
        this.btnCrispBanner.gameObject.SetActive(this.stageA_BossAllDown);
        this._crispBannerCtrl.dispBanner();

        //インタースティシャルを表示する準備
        if (PlayerPrefs.GetInt("interstitial_disp_status_key") != 0)
        {
            //表示の準備
            this.startDispInterstitial();
        }
        else
        {
            //初回起動時の場合はステータスを設定しておく
            PlayerPrefs.SetInt("interstitial_disp_status_key", 1);
        }

        //レビューコメント表示
        if (this.checkJudgmentEnable() && !this.checkReviewComp())
        {
            // The review button flashes only while the boss row keyed 8 has been downed and
            // ReviewFlg is still 0. Once judgement() stores 1, later starts take the else branch
            // and keep it still.
            judgementFlash(true);
        }
        else
        {
            judgementFlash(false);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// タイトルからゲームシーンへ遷移する
    /// </summary>
    /// <param name="selectStage"></param>
    public void titleToGame(int selectStage)
    {
        //ステージセレクトの情報を確定させる
        this._stageSelectCtrl.setSelectStageData(selectStage);

        // A stage that ScoreUpManager reports as score-up is passed to the game scene as SCORE_UP;
        // every other stage is passed as NONE.
        GlobalData.Instance.scoreUp = this._scoreUpMngr.checkSelectStageIsScoreUp(selectStage) == true ? GlobalData.SCORE_UP_TYPE.SCORE_UP : GlobalData.SCORE_UP_TYPE.NONE;

        //ゲームシーンへ連続プレイフラグをfalseで変更
        GlobalData.Instance.isContinueGame = false;

        //ゲームシーンへ
        GlobalData.Instance.nextScene = GlobalData.SCENE_TYPE.SCENE_GAME;
        // No scene is loaded here. The change is only requested through these GlobalData fields
        // while the stage select panel plays its transition.
        GlobalData.Instance.sceneChangeLoad = true;

        this._stageSelectCtrl.overGroundTweenToNextStage();
    }

    //レビューコメント点滅
    public void judgementFlash(bool flash)
    {
        // The Animator is fetched on every call, so the judgement text object must carry one or
        // SetBool throws.
        Animator animator = this.imgJudgementText.GetComponent<Animator>();
        animator.SetBool(anim_IsFlash, flash);
    }

    /// <summary>
    /// 言語設定初期化
    /// </summary>
    private void initLanguage()
    {
        MSystemAccess access = new MSystemAccess();
        List<MSystemEntity> resultList = access.selectData();
        // Only the first MSystem row is used. A stored Language of 0 means no choice yet: a
        // Japanese device gives 1 and JP, any other device language gives 2 and US, and the value
        // is written back so later starts take the else branch. A stored 1 gives JP, and 2 or any
        // other value gives US. With no rows, localize keeps whatever it held before and only a
        // log line is written.
        if (resultList.Count > 0)
        {
            if (resultList[0].Language == 0) {

                //システム言語に合わせて文字列切替
                int regLang = 2;
                GlobalData.Instance.localize = GlobalData.LOCALIZE.US;
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Japanese:
                        regLang = 1;
                        GlobalData.Instance.localize = GlobalData.LOCALIZE.JP;
                        break;
                    case SystemLanguage.English:
                        regLang = 2;
                        GlobalData.Instance.localize = GlobalData.LOCALIZE.US;
                        break;
                }
                access.updateData("Language", regLang);
            }
            else
            {
                GlobalData.Instance.localize = GlobalData.LOCALIZE.US;
                switch (resultList[0].Language)
                {
                    case 1:
                        GlobalData.Instance.localize = GlobalData.LOCALIZE.JP;
                        break;
                    case 2:
                        GlobalData.Instance.localize = GlobalData.LOCALIZE.US;
                        break;
                }
            }
        }
        else
        {
            Debug.Log("MSystemのデータが存在しませんでした");
        }
    }

    /// <summary>
    /// タイトルロゴ設定
    /// </summary>
    private void setTitleLogo()
    {
        // The US sprite and subtitle are set first and then set again by the branch, so any
        // localize value other than JP shows the US pair. A sprite missing from
        // Resources/Images/Title loads as null and leaves the logo image empty.
        string imgFilePath = "Images/Title/";
        Sprite logoSprite = Resources.Load<Sprite>(imgFilePath + "TitleLogo_us");
        this.txtSubTitle.text = "〜Story of steel and explosion〜";
        if (GlobalData.Instance.localize == GlobalData.LOCALIZE.JP)
        {
            logoSprite = Resources.Load<Sprite>(imgFilePath + "TitleLogo_jp");
            this.txtSubTitle.text = "〜鋼鉄と爆炎の詩〜";
        }
        else
        {
            logoSprite = Resources.Load<Sprite>(imgFilePath + "TitleLogo_us");
            this.txtSubTitle.text = "〜Story of steel and explosion〜";
        }
        this.imgTitleLogo.sprite = logoSprite;
    }

    /// <summary>
    /// ステージAの全ボス撃破フラグチェック
    /// </summary>
    private void setStageA_BossAllDownFlg()
    {
        // The flag starts true and is cleared at the first stage-1 boss whose DownCount is 0 or
        // less. An empty boss list therefore leaves it true.
        this.stageA_BossAllDown = true;
        MBossAccess access = new MBossAccess();
        List<MBossEntity> bossList = access.selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_STAGE, 1);
        for (int i = 0; i < bossList.Count; i++)
        {
            if (bossList[i].DownCount <= 0) {
                this.stageA_BossAllDown = false;
                break;
            }
        }
    }

    /// <summary>
    /// 言語選択ボタンの色変化
    /// </summary>
    private void dispLanguageSetting()
    {
        // Both buttons are first dimmed to dark grey. Only the button for the current language is
        // then set back to white, so JP or US highlights exactly one button and any other value
        // highlights none.
        Color disable = new Color(0.25f, 0.25f, 0.25f);
        Color enable = new Color(1, 1, 1);
        this.btnLanguageJP.image.color = disable;
        this.btnLanguageUS.image.color = disable;
        switch (GlobalData.Instance.localize)
        {
            case GlobalData.LOCALIZE.JP:
                this.btnLanguageJP.image.color = enable;
                break;
            case GlobalData.LOCALIZE.US:
                this.btnLanguageUS.image.color = enable;
                break;
        }
    }

    /// <summary>
    /// 言語変更
    /// </summary>
    public void changeLanguage(GlobalData.LOCALIZE language)
    {
        // Picking the language already in use returns at once, with no database write, no
        // animation and no alert.
        if (GlobalData.Instance.localize == language)
        {
            return;
        }else
        {
            // US is the fallback for any value outside the two cases below.
            GlobalData.Instance.localize = GlobalData.LOCALIZE.US;
            switch (language)
            {
                case GlobalData.LOCALIZE.JP:
                    GlobalData.Instance.localize = GlobalData.LOCALIZE.JP;
                    break;
                case GlobalData.LOCALIZE.US:
                    GlobalData.Instance.localize = GlobalData.LOCALIZE.US;
                    break;
            }
            MSystemAccess access = new MSystemAccess();
            // Stores the enum cast to int in the same Language column that initLanguage reads on
            // the next start.
            access.updateData("Language", (int)GlobalData.Instance.localize);
            this.dispLanguageSetting();
            // The logo, banner and change alert are not redrawn here; that happens in
            // languageChangeProgressAfter.
            this.startLanguageChangeProgress();
        }
    }

    /// <summary>
    /// ステージセレクト画面表示
    /// </summary>
    public void dispStageSelect(bool isDisp = true)
    {
        if (isDisp == true)
        {
            this._stageSelectCtrl.dispThis();
        }
        else
        {
            this._stageSelectCtrl.hiddenThis();
        }
    }

    /// <summary>
    /// 資料アルバム表示
    /// </summary>
    public void dispAlbum(bool isDisp = true)
    {
        if (isDisp == true)
        {
            this._albumCtrl.dispThis();
        }
        else
        {
            this._albumCtrl.hiddenThis();
            // Only closing the album can show an interstitial, and only once every stage-1 boss is
            // down; opening the album never does.
            if (this.stageA_BossAllDown == true)
            {
                this._interstitialCtrl.dispInterStitial();
            }
        }

    }

    /// <summary>
    /// ゲーム用の汎用テーブルの確認＆初期処理
    /// </summary>
    private void initDGameData()
    {
        //D_Gameテーブルに初期データが存在するかチェック＆なかったら初期化
        DGameAccess access = new DGameAccess();
        // Row 1 holds the player's data, and total score is read from it. When row 1 is missing,
        // row 0 is read, its Idx is set to 1 and the result is inserted, so row 0 serves as the
        // template for row 1. If row 0 is also absent, indexing dGameEntity[0] throws.
        List<DGameEntity> dGameEntity = access.selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 1);
        if (dGameEntity.Count == 0)
        {
            dGameEntity = access.selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 0);
            dGameEntity[0].Idx = 1;
            access.insertData(dGameEntity[0]);
        }
    }

    /// <summary>
    /// ステージアンロック後の遷移
    /// </summary>
    public void totalScoreDecrementAfterTran()
    {
        // TotalScoreController calls this when its count-down reaches the target value. Here the
        // unlock motion runs with stage 0 and true, unlike the (stage, false) call that
        // stageUnlockTran makes before the count-down.
        this._stageSelectCtrl.startUnlockMotion(0, true);
    }

    /// <summary>
    /// ステージアンロック処理
    /// </summary>
    public void dispStageUnlock()
    {
        // Turns the stage buttons back on after stageUnlockTran disabled them. It then shows the
        // completed alert in the current language and redraws the stage select.
        this._stageSelectCtrl.buttonAllEnable();

        //ステージアンロック条件を満たしたアラートを表示する
        this._alertCtrl.dispAlert((int)GlobalData.Instance.localize, AlertController.ALERT_TYPE.STAGE_UNLOCK_COMLETED);

        this._stageSelectCtrl.initDisp();
    }

    /// <summary>
    /// ステージアンロックの遷移
    /// </summary>
    /// <param name="stage"></param>
    public void stageUnlockTran(int stage)
    {
        int totalScore = this._totalScoreCtrl.getTotalScoreData();
        int unlockScore = this._stageSelectCtrl.getStageUnlockScore(stage);
        // An unlock needs a total score of at least the stage's unlock score. For example, a total
        // of 5000 and a cost of 3000 leave 2000: 2000 is saved at once, and the display then
        // counts down from 5000 to 2000.
        if (totalScore >= unlockScore)
        {
            int afterTotalScore = totalScore - unlockScore;

            // The stage buttons stay disabled through the count-down so that no second unlock or
            // stage tap can start; buttonAllEnable in dispStageUnlock turns them back on.
            this._stageSelectCtrl.buttonAllDisable();
            this._stageSelectCtrl.stageUnlock(stage);
            // The new total is written before any animation starts, so the stored value is already
            // final even if the scene ends during the count-down.
            this._totalScoreCtrl.updateTotalScore(afterTotalScore);
            //トータルスコアをデクリメントする前に、ステージアンロックの演出が走る
            this._stageSelectCtrl.startUnlockMotion(stage, false);

            //トータルスコアのデクリメント表示処理
            this._totalScoreCtrl.startTotalScoreDecriment(afterTotalScore);

            // Only stages 2 and 3 send an analytics event; any other stage number unlocks without
            // one.
            switch (stage)
            {
                case 2:
                    //Stage_B OPEN
                    SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_B_OPEN);
                    break;
                case 3:
                    //Stage_C OPEN
                    SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_C_OPEN);
                    break;
            }
        }
        else
        {
            //ステージアンロック条件を満たしていないアラートを表示する
            this._alertCtrl.dispAlert((int)GlobalData.Instance.localize, AlertController.ALERT_TYPE.STAGE_UNLOCK_FAILED);
        }
    }

    //デバック用　ステージ情報を全開されるメソッド
    public void debugStageDataFullOpen()
    {
        DGameAccess access = new DGameAccess();
        access.updateFullOpen();
    }

    //デバック用　ステージ情報を初期化するメソッド
    public void debugStageDataInit()
    {
        DGameAccess access = new DGameAccess();
        access.updateInit();
    }

    //デバック用　累計スコアをフルにするメソッド
    public void debugMadScoreFull()
    {
        DGameAccess access = new DGameAccess();
        // Writes 999999 straight into row 1's TotalScore, then redraws the display from the
        // database value.
        access.updateData(1, "TotalScore", 999999);
        this._totalScoreCtrl.dispTotalScore(this._totalScoreCtrl.getTotalScoreData());
    }

    //レビューに関するジャッジメント
    public void judgement()
    {
        // When the check passes, the flash stops and ReviewFlg becomes 1, so later starts no
        // longer flash the button. When it fails, only the not-yet alert and its analytics event
        // are sent and the flag stays unchanged.
        if (this.checkJudgmentEnable() == true)
        {
            //判定完了
            this.judgementFlash(false);
            this.updateReviewFlg(1);
            this._alertCtrl.dispAlert((int)GlobalData.Instance.localize, AlertController.ALERT_TYPE.JUDGMENT_TRUE);
            SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.JUDGMENT_TAP_ENABLE);
        }
        else
        {
            this._alertCtrl.dispAlert((int)GlobalData.Instance.localize, AlertController.ALERT_TYPE.JUDGMENT_FALSE);
            SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.JUDGMENT_TAP_DISABLE);
        }
    }
    /// <summary>
    /// Returns true only when the boss row keyed 8 exists and its DownCount is above 0. A missing
    /// row gives false.
    /// </summary>
    private bool checkJudgmentEnable()
    {

        bool ret = false;
        MBossAccess mBossAccess = new MBossAccess();
        List<MBossEntity> mBossEntityLst = mBossAccess.selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_KEY, 8);
        if (mBossEntityLst.Count > 0)
        {
            if (mBossEntityLst[0].DownCount > 0)
            {
                ret = true;
            }
        }
        return ret;
    }
    /// <summary>
    /// Returns true when the first MSystem row has any nonzero ReviewFlg. No row at all counts as
    /// not done.
    /// </summary>
    private bool checkReviewComp()
    {
        bool ret = false;
        MSystemAccess mSystemAccess = new MSystemAccess();
        List<MSystemEntity> mSystemEntityLst = mSystemAccess.selectData();
        if (mSystemEntityLst.Count > 0)
        {
            if(mSystemEntityLst[0].ReviewFlg != 0)
            {
                ret = true;
            }
        }
        return ret;
    }

    //判定完了フラグのアップデータ
    private void updateReviewFlg(int val)
    {
        MSystemAccess mSystemAccess = new MSystemAccess();
        mSystemAccess.updateData("ReviewFlg", val);
    }

    /// <summary>
    /// アラートでOKだった場合の遷移
    /// </summary>
    /// <param name="alertType"></param>
    public void tapAlertOkTran(AlertController.ALERT_TYPE alertType)
    {
        // Only the final-stage confirmation alert that tapStage opens for stage 3 acts on OK, and
        // it leads into stageUnlockTran(3). Every other alert type does nothing here.
        switch (alertType)
        {
            //ファイナルステージのアンロック確認アラートの場合
            case AlertController.ALERT_TYPE.FINAL_STAGE_UNLOCK_COMFIRM:
                stageUnlockTran(3);
                break;
        }
    }

    /// <summary>
    /// インタースティシャル表示の準備
    /// </summary>
    private void startDispInterstitial()
    {
        //インタースティシャルを表示して進行を開始する
        this.objInterstitial.SetActive(true);
        // Start calls this only when interstitial_disp_status_key is nonzero. The first start just
        // stores 1, so this happens from the second start on.
        this._interstitialCtrl.startProgress();
    }


    /// <summary>
    /// 言語変更時の演出
    /// </summary>
    public void startLanguageChangeProgress()
    {
        // The overlay is moved to the centre of its parent and the LanguageChangeNow animation is
        // started. The redraw for the new language waits until languageChangeProgressAfter.
        this.objLanguageChangeProgress.transform.localPosition = new Vector2(0, 0);
        this.objLanguageChangeProgress.SetActive(true);
        this.objLanguageChangeProgress.GetComponent<Animator>().SetBool("LanguageChangeNow", true);
    }

    /// <summary>
    /// 言語変更時の演出後
    /// </summary>
    public void languageChangeProgressAfter()
    {
        // Clears the animation flag and hides the overlay, then redraws the logo and banner. It
        // finishes with the change alert, shown in the language just chosen.
        this.objLanguageChangeProgress.GetComponent<Animator>().SetBool("LanguageChangeNow", false);
        this.objLanguageChangeProgress.SetActive(false);
        this.setTitleLogo();
        this._crispBannerCtrl.dispBanner();
        this._alertCtrl.dispAlert((int)GlobalData.Instance.localize, AlertController.ALERT_TYPE.CHANGE_LANGUAGE);
    }

    /// <summary>
    /// Debug hook with three modes. Case 1 reports whether a reward movie is ready, case 2 plays it
    /// when ready, and case 3 reports the controller's completion flag. Each writes to its own text
    /// object.
    /// </summary>
    public void debugMovieAd(int debugNo)
    {
        // All three text objects are found by name and used without a check, so each of them must
        // exist in the scene.
        TextMeshProUGUI txtDebug = GameObject.Find("TxtDebugMv1").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI txtDebug02 = GameObject.Find("TxtDebugMv2").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI txtDebug03 = GameObject.Find("TxtDebugMv3").GetComponent<TextMeshProUGUI>();
        //ムービー準備完了をチェック
        switch (debugNo)
        {
            case 1:
                if (SingletonMonoBehaviour<AdfuriMovieController>.Instance.isPreparedMovieReward())
                {
                    txtDebug.text = "MovieAd StandBy Complete.";
                }
                else
                {
                    txtDebug.text = "MovieAd StandBy Not Complete.";
                }
                break;
            case 2:
                //ムービーを再生する
                if (SingletonMonoBehaviour<AdfuriMovieController>.Instance.isPreparedMovieReward() == true)
                {
                    SingletonMonoBehaviour<AdfuriMovieController>.Instance.playMovieAd();
                }
                else
                {
                    txtDebug02.text = "MovieAd Play Failed.";
                }
                break;
            case 3:
                if (SingletonMonoBehaviour<AdfuriMovieController>.Instance.compMovieStatus == true)
                {
                    txtDebug03.text = "MovieAd Play Complete.";
                }
                else
                {
                    txtDebug03.text = "MovieAd Play Failed.";
                }
                break;
        }
    }

    /// <summary>
    /// デバッグ文表示開始
    /// </summary>
    public void startDispDebugText()
    {
        // Clears TxtDebug so that the next debugDispText call types from the first character of
        // its text.
        TextMeshProUGUI txtDebug = GameObject.Find("TxtDebug").GetComponent<TextMeshProUGUI>();
        txtDebug.text = string.Empty;
    }

    /// <summary>
    /// デバッグ文表示
    /// </summary>
    /// <param name="dispText">デバッグ通知で表示させるテキスト内容</param>
    public void debugDispText(string dispText)
    {
        TextMeshProUGUI txtDebug = GameObject.Find("TxtDebug").GetComponent<TextMeshProUGUI>();
        float delay = 0.04f;
        // Typewriter effect: every 0.04 s the next character of dispText is appended, and the
        // method calls itself again from the delayed callback until the text equals dispText. It
        // needs TxtDebug to hold a prefix of dispText.
        DOVirtual.DelayedCall(delay, () =>
        {
            string currentDispText = txtDebug.text;
            string strAdd = dispText.Substring(currentDispText.Length, 1);
            // A <br> tag is added as one four-character step so half-written markup never shows.
            // For example, "A<br>B" types as "A", "A<br>", "A<br>B": three steps, about 0.12 s.
            if (strAdd == "<" && dispText.Substring(currentDispText.Length, 4) == "<br>")
            {
                strAdd = dispText.Substring(currentDispText.Length, 4);
            }
            string renewText = currentDispText + strAdd;

            txtDebug.text = renewText;
            if (txtDebug.text == dispText)
            {
                Debug.Log("表示が完了しました");
            }
            else
            {
                if (txtDebug.text.Length <= 1 || txtDebug.text.Length % 1 == 0)
                {
                    // The condition holds for every length, so the sound plays on each step that
                    // does not finish the text.
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_increment_zako", 0f);
                }
                debugDispText(dispText);
            }

        });
    }
    private void setTglSetting()
    {
        // Only a stored 1 turns the toggle on; 0 or any other value leaves it off.
        int setting = PlayerPrefs.GetInt("AdSetting");
        if (setting == 1)
        {
            this.tglAdSetting.isOn = true;
        }
        else
        {
            this.tglAdSetting.isOn = false;
        }
    }
    public void changeAdSettingToggle()
    {
        // Saves the toggle state as 1 or 0 under AdSetting, the key that Start seeds and
        // setTglSetting reads back.
        if (this.tglAdSetting.isOn == true)
        {
            PlayerPrefs.SetInt("AdSetting", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AdSetting", 0);
        }
    }
    public void showInterStitial()
    {
        // Only writes readiness text into three named objects; no display call is made here.
        TextMeshProUGUI txtDebug01 = GameObject.Find("TxtDebug001").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI txtDebug02 = GameObject.Find("TxtDebug002").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI txtDebug03 = GameObject.Find("TxtDebug003").GetComponent<TextMeshProUGUI>();
        //インタースティシャル準備完了をチェック
        if (SingletonMonoBehaviour<AdMobManager>.Instance.isStandbyInterstitial())
        {
            txtDebug01.text = "standby ok interstitial!";
            txtDebug02.text = string.Empty;
            txtDebug03.text = string.Empty;
        }
        else
        {
            txtDebug01.text = "not standby interstitial!";
            txtDebug02.text = "let's reload";
            txtDebug03.text = string.Empty;
        }
    }
    public void debugAd(int num)
    {
        TextMeshProUGUI txtDebug01 = GameObject.Find("TxtDebug001").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI txtDebug02 = GameObject.Find("TxtDebug002").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI txtDebug03 = GameObject.Find("TxtDebug003").GetComponent<TextMeshProUGUI>();
        // The three lines are cleared first. Case 1 records readiness before the display request,
        // so the text shows the state at the moment of the attempt.
        txtDebug01.text = string.Empty;
        txtDebug02.text = string.Empty;
        txtDebug03.text = string.Empty;
        switch (num)
        {
            //インタースティシャル
            case 1:
                txtDebug01.text = "try disp interstitial!";
                txtDebug02.text = SingletonMonoBehaviour<AdMobManager>.Instance.isStandbyInterstitial() ? "standby OK!" : "standby NG...";
                SingletonMonoBehaviour<AdMobManager>.Instance.dispInterstitial();
                break;
            //動画広告
            case 2:
                AdfurikunMovieRewardUtility.instance.playMovieReward();
                break;
        }
    }
    private void debug()
    {
        // Only logs whether the DGame row keyed 0, the template that initDGameData copies, exists.
        DGameAccess access = new DGameAccess();
        List<DGameEntity> dGameEntity = access.selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 0);
        if (dGameEntity.Count > 0)
        {
            Debug.Log("DGameのデータが存在しました");
        }
        else
        {
            Debug.Log("DGameのデータが存在しませんでした");
        }
    }
    public void debugTran(int debugNo)
    {
        // Case 1 fills the total score, case 2 removes the banner and case 3 requests it again;
        // other values do nothing.
        switch (debugNo)
        {
            case 1:
                this.debugMadScoreFull();
                break;
            case 2:
                SingletonMonoBehaviour<AdMobManager>.Instance.destryBanner();
                break;
            case 3:
                SingletonMonoBehaviour<AdMobManager>.Instance.RequestBanner(true);
                break;
        }
    }
}
