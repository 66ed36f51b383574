/*
 * Runs the ending scene as a chain of steps that other scripts trigger. Start caches the
 * background, player, thank-you and gauge controllers, hides the footer buttons and the gauge, and
 * starts the ending BGM. When the ending text finishes, the background changes and the player goes
 * to stand-by. Once startTimingGageTweenTran runs, a press pauses the gauge and the release starts
 * the winning motion; after that the thank-you splash appears, then the footer buttons.
 * _screenTapMode and _attackTapStatus are the shared state that lets a press and release count
 * only during the gauge run, and toTitle hands the next scene to GlobalData.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using TMPro;

/// <summary>
/// ゲーム画面 メインScript
/// </summary>
public class EndingSceneManager : MonoBehaviour
{
    /// <summary>
    /// 背景オブジェクト
    /// </summary>
	[SerializeField]      private GameObject      objStageBackGround;
    /// <summary>
    /// プレイヤーキャラオブジェクト
    /// </summary>
    [SerializeField]      private GameObject      objEndingPlayer;
    /// <summary>
    /// Thank you オブジェクト
    /// </summary>
	[SerializeField]      private GameObject      objThankYou;
    /// <summary>
    /// タイミングゲージオブジェクト
    /// </summary>
	[SerializeField]      private GameObject      objEndingTimingGage;
    /// <summary>
    /// フッターボタンオブジェクト
    /// </summary>
    [SerializeField]      private GameObject      objFotterButton;
    /// <summary>
    /// 雲オブジェクト群 スモーク後 退避用
    /// </summary>
    public  GameObject[ ]                           cloud;

    /// <summary>
    /// 背景コントローラ
    /// </summary>
    private BackGroundController                    _backGroundCtrl;
    /// <summary>
    /// プレイヤーアニメーションコントローラ
    /// </summary>
    private PlayerAnimation                         _playerAnimation;
    /// <summary>
    /// Thank youコントローラ
    /// </summary>
    private ThankYouController                      _thankYouCtrl;
    /// <summary>
    /// タイミングゲージコントローラ
    /// </summary>
	private EndingTimingGageController              _endingTimingGageCtrl;
    /// <summary>
    /// グローバルデータ
    /// </summary>
    private GlobalData                              _globalData;

    /// <summary>
    /// 背景黒暗転Tween 時間
    /// </summary>
	[SerializeField]private float                   dispBlackGroundTweenTime;

    /// <summary>
    /// 攻撃タップモード
    /// </summary>
    private SCREEN_TAP_MODE                         _screenTapMode;
    /// <summary>
    /// 攻撃タップステータス
    /// </summary>
    private ATTACK_TAP_STATUS                       _attackTapStatus;

	/// <summary>
	/// References are resolved here rather than in Awake. _screenTapMode starts at NONE, so screen
	/// taps do nothing until startTimingGageTweenTran switches it.
	/// </summary>
	void Start()
	{
        _screenTapMode                  = SCREEN_TAP_MODE.NONE;
        _backGroundCtrl                 = objStageBackGround.gameObject.GetComponent<BackGroundController>();
        _playerAnimation                = objEndingPlayer.gameObject.GetComponent<PlayerAnimation>();
        _thankYouCtrl                   = objThankYou.gameObject.GetComponent<ThankYouController>();
        _endingTimingGageCtrl           = objEndingTimingGage.gameObject.GetComponent<EndingTimingGageController>();
        objFotterButton.SetActive(false);
        // GlobalData is found by object name; when no such object is in the scene, _globalData
        // stays null.
        GameObject _objGlobalData       = GameObject.Find("ObjGlobalData");
        if(_objGlobalData != null)
        {
            _globalData                 = _objGlobalData.gameObject.GetComponent<GlobalData>();
        }
        // Runs only after the controllers above are cached, because initDisp uses _backGroundCtrl.
        initDisp( );

        // BGM
        AudioManager.Instance.PlayBGM("bgm_ending",0.9f);
	}

	void Update()
	{
	}

    /// <summary>
    /// 初期表示
    /// </summary>
    private void initDisp()
    {
        // 背景色 初期化
        _backGroundCtrl.setCloudColor(3);
        // タイミングゲージ 非表示
        objEndingTimingGage.SetActive(false);
        // バナー非表示
        AdMobManager.Instance.destryBanner();
    }

    /// <summary>
    /// 画面タップ時 アニメーション開始
    /// </summary>
    public void screenTapTran()
    {
        // Only TO_WINNING reacts to a press; in NONE the state is left untouched.
        switch(_screenTapMode)
        {
        // なし
        case SCREEN_TAP_MODE.NONE:
            break;
        // 勝利
        case SCREEN_TAP_MODE.TO_WINNING:
            // Recording TAP_NOW is what lets screenTapOffTran act on the release, and pausing the
            // sequence freezes the gauge fill at the moment of the press.
            _attackTapStatus    = ATTACK_TAP_STATUS.TAP_NOW;
            _endingTimingGageCtrl.stopTimingGage( );
            break;

        }
    }
    /// <summary>
    /// 画面タップ時 アニメーション開始
    /// </summary>
    public void screenTapOffTran()
    {
        // Both fields are reset before the winning motion is scheduled, so a second press or
        // release does nothing until the mode is set again; the winning motion therefore starts
        // once per gauge run.
        if (_screenTapMode == SCREEN_TAP_MODE.TO_WINNING && _attackTapStatus == ATTACK_TAP_STATUS.TAP_NOW)
        {
            _screenTapMode      = SCREEN_TAP_MODE.NONE;
            _attackTapStatus    = ATTACK_TAP_STATUS.TAP_OFF;

            // The third argument makes the 0.1 s delay run on unscaled time, so it still fires if
            // the time scale is changed.
            DOVirtual.DelayedCall(0.1f, () => {
			    startPlayerWinning ();
			},true );
        }
    }

    /// <summary>
    /// エンディングテキスト すべて表示後の遷移
    /// </summary>
    public void endingTextAllDispAfter()
    {
        // Background index 1 is shown and the BGM fades out over 0.3 s before the player moves
        // into stand-by.
        _backGroundCtrl.changeBackGround(1);
        AudioManager.Instance.FadeOutBGM(0.3f);
        playerStandBy();
    }

    /// <summary>
    /// プレイヤー 待機モーション
    /// </summary>
    public void playerStandBy()
    {
        _playerAnimation.endingStandBy();
    }

    /// <summary>
    /// ゲージ振り切れ時遷移
    /// </summary>
    public void startTimingGageTweenTran()
    {
        // The mode is switched before the gauge starts so that a press during the run is handled;
        // passing true builds a fresh sequence for this run.
        _screenTapMode = SCREEN_TAP_MODE.TO_WINNING;
        _endingTimingGageCtrl.playTimingGage(true);
    }

    /// <summary>
    /// プレイヤー 勝利モーション開始
    /// </summary>
    private void startPlayerWinning()
    {
        // SE
        AudioManager.Instance.PlaySE("se_breaking", 0f);
        // 勝利モーション開始
        _playerAnimation.endingWinning();
        // 背景暗転
        _backGroundCtrl.dispBlackGroundTween(dispBlackGroundTweenTime);
    }

    /// <summary>
    /// 勝利モーション後 遷移
    /// </summary>
    public void winningAfterTran()
    {
        _thankYouCtrl.dispThankYouSplash();
    }

    /// <summary>
    /// シェアボタン 表示処理
    /// </summary>
    public void dispObjFotterButton()
    {
        // The buttons are made transparent and moved 50 down before being activated. Alpha then
        // rises to 1 while they slide back up over 0.3 s, both joined to run together. The move
        // target is read after the shift, so it is the original y: a bar at y 100 is placed at 50
        // and tweened back to 100.
        Sequence _seq                   = DOTween.Sequence();
        float    _time                  = 0.3f;
        float    _moveAmt               = 50;
        objFotterButton.GetComponent<CanvasGroup>().alpha = 0; 
        objFotterButton.transform.localPosition = new Vector2(
                    objFotterButton.transform.localPosition.x
                ,   objFotterButton.transform.localPosition.y - _moveAmt );
        objFotterButton.SetActive(true);
        _seq.Append(DOTween.To(()   => {return objFotterButton.GetComponent<CanvasGroup>().alpha;},
                      (alpha) => {objFotterButton.GetComponent<CanvasGroup>().alpha = alpha;},
                      1f,  _time).SetEase(Ease.Linear));
        _seq.Join(objFotterButton.transform.DOLocalMoveY(
            objFotterButton.transform.localPosition.y + _moveAmt
            , _time).SetEase(Ease.Linear));
    }

    /// <summary>
    /// タイトル遷移
    /// </summary>
    public void toTitle()
    {
        // BGM停止
        AudioManager.Instance.stopBGM();

        // The title is not loaded directly: GlobalData is told that the next scene is the title,
        // and MidScene is loaded instead.
        _globalData.nextScene           = GlobalData.SCENE_TYPE.SCENE_TITLE;
        _globalData.sceneChangeLoad     = false;
        // バナー 表示
        AdMobManager.Instance.RequestBanner(true);
        // ゲーム中央画面へ
        SceneManager.LoadScene("MidScene");
    }

    /// <summary>
    /// 攻撃タップ ステータス
    /// </summary>
    public enum ATTACK_TAP_STATUS {
        /// <summary>
        /// NONE is the zero value, so _attackTapStatus holds it until the first press.
        /// </summary>
        NONE            = 0,
        TAP_NOW         = 1,
        TAP_OFF         = 2
    };

    /// <summary>
    /// 画面タップモード
    /// </summary>
    public enum SCREEN_TAP_MODE {
        /// <summary>
        /// TO_WINNING is set only by startTimingGageTweenTran and is cleared on the release that
        /// starts the winning motion.
        /// </summary>
        NONE            = 0,
        TO_WINNING      = 1
    };

}
