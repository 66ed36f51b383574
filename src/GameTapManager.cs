/*
 * Routes UI taps and buttons to the game scene, the shared utility, the result panel and the
 * continue alert. The GameSceneController and CommonUtil references are fetched in Awake and the
 * ContinueAlertController and ResultController references in Start, so handlers must not run
 * before Start. Result-panel handlers do nothing unless the result panel reports
 * resultButtonContentEnable. Debug handlers step audio volumes and write the levels to a text
 * object.
 */
using UnityEngine;

public class GameTapManager : MonoBehaviour {
    [SerializeField] GameObject objGame;
    [SerializeField] GameObject objUtil;
    [SerializeField] GameObject objContinueAlert;
    [SerializeField] GameObject pnlResult;

    private GameSceneController _gameSceneCtrl;
    private CommonUtil _commonUtil;
    private ContinueAlertController _continueAlertCtrl;
    private ResultController _resultCtrl;

	void Awake()
	{
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
        _commonUtil = objUtil.GetComponent<CommonUtil>();
    }

    void Start ()
    {
        _continueAlertCtrl = objContinueAlert.GetComponent<ContinueAlertController>();
        _resultCtrl = pnlResult.GetComponent<ResultController>();
    }
	
    public void screenTap() {
        _gameSceneCtrl.screenTapTran();
    }

    public void screenTapOff() {
        _gameSceneCtrl.screenTapOffTran();
    }

    public void tapShare() {
        if (_resultCtrl.resultButtonContentEnable) {
            playButtonSE();
            _commonUtil.OnShare();
        }
    }

    public void tapResultToTitle() {
        if (_resultCtrl.resultButtonContentEnable) {
            playButtonSE();
            _gameSceneCtrl.toTitle();
        }
    }

    public void tapResultRestart() {
        if (_resultCtrl.resultButtonContentEnable) {
            playButtonSE();
            _gameSceneCtrl.restart();
        }
    }

    /// <summary>
    /// Unlike the other result buttons, this one plays no button sound before changing scene.
    /// </summary>
    public void tapResultToEnding() {
        if (_resultCtrl.resultButtonContentEnable) {
            _gameSceneCtrl.toEnding();
        }
    }

    /// <summary>
    /// This handler is not gated by resultButtonContentEnable. It hides the score-up movie button
    /// first, so the button cannot be pressed again while the movie wait runs.
    /// </summary>
    public void tapScoreUpMovie() {
        playMainSE();
        _resultCtrl.dispScoreUpMovieButton(false);
        _continueAlertCtrl.startMovieWaitProgress(AdfuriMovieController.MOVIE_TYPE.SCORE_UP);
    }

    public void tapDebug(int debugNum)
    {
        _gameSceneCtrl.debugTran(debugNum);
    }

    void playButtonSE() {
        AudioManager.Instance.PlaySE("se_button");
    }

    void playMainSE() {
        AudioManager.Instance.PlaySE("se_main");
    }

    public void debugBgmVolumeChange(bool isVolumeUp) {
        float diff = 0.05f;
        float bgmVolume = AudioManager.Instance.AttachBGMSource.volume;
        // Each call moves the BGM volume by 0.05 and keeps the SE volume as read. For example,
        // 0.50 with isVolumeUp true gives 0.55.
        float newBgmVolume = bgmVolume + (isVolumeUp ? diff : -diff);
        AudioManager.Instance.ChangeVolume(newBgmVolume, AudioManager.Instance.AttachSESource.volume);
        debugDispVolume();
    }

    public void debugSeVolumeChange(bool isVolumeUp) {
        float diff = 0.05f;
        float seVolume = AudioManager.Instance.AttachSESource.volume;
        float newSeVolume = seVolume + (isVolumeUp ? diff : -diff);
        AudioManager.Instance.ChangeVolume(AudioManager.Instance.AttachBGMSource.volume, newSeVolume);
        debugDispVolume();
    }

    void debugDispVolume() {
        // Each volume is cut to two decimals through an int cast, so 0.556 shows as 0.55. The text
        // object is found by name on every call, so it must exist in the scene.
        float valBGM = (int)(AudioManager.Instance.AttachBGMSource.volume * 100f);
        float valSE = (int)(AudioManager.Instance.AttachSESource.volume * 100f);
        valBGM /= 100f;
        valSE /= 100f;

        GameObject.Find("TxtDebugSoundStatus").GetComponent<UnityEngine.UI.Text>().text = "BGM音量:" + valBGM + " SE音量:" + valSE;
    }
}
