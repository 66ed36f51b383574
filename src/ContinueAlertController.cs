/*
 * Shows the continue prompt offered around a reward video ad, and its waiting and failure states.
 * dispContinueAlert fills localized text for the alert type and shows the frame. Choosing Yes
 * hides the frame and runs a wait gauge through an Animator flag. movieWaitProgressFullAfter then
 * clears that flag. If a reward ad is prepared, it stops the BGM and plays the ad. Otherwise it
 * reuses the same object as a failure alert whose Yes retries the wait. The movie type is shared
 * through the AdfuriMovieController singleton: it is written when the wait starts and read when No
 * is tapped.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ContinueAlertController : MonoBehaviour {

    /// <summary>
    /// Hashing once avoids a string lookup on every SetBool call.
    /// </summary>
    private static readonly int anim_MovieWait = Animator.StringToHash("MovieWait");

    [SerializeField] private GameObject objGame;
    [SerializeField] private TextMeshProUGUI txtAnnounce;
    [SerializeField] private TextMeshProUGUI txtCaution;
    [SerializeField] private Image imgAlertFrame;
    [SerializeField] private GameObject objMovieWait;
    [SerializeField] private Image imgMovieWaitGage;

    public enum ALERT_TYPE
    {
        NONE = 0,
        CONFIRM_PLAY_MOVIE,                             //動画視聴有無確認
        MOVIE_PLAY_FAILED,                              //動画の再生に失敗したとき
    }

    private GameSceneController _gameSceneCtrl;
    private ALERT_TYPE _alertType;

    void Start() {
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();

        // The gauge sprite comes from Resources, where Load yields null if nothing exists at that
        // path.
        imgMovieWaitGage.sprite = Resources.Load<Sprite>("Images/Color/Clear");
    }

    void Update() {
    }

    /*
     * コンティニューアラートの表示
     * ALERT_TYPEが必要
     * **/
    public void dispContinueAlert(ALERT_TYPE alertType) {
        // The wait gauge is hidden so only the text frame shows when an alert reappears after a
        // failed wait.
        objMovieWait.SetActive(false);

        _alertType = alertType;

        setAlertText(_alertType);

        // ボタンだけが遷移ポップアップ時に見えるのをごまかすため
        this.gameObject.transform.localPosition = new Vector2(0f, 0f);
        // The root and the frame are both enabled, because startMovieWaitProgress may have left
        // the frame hidden.
        this.gameObject.SetActive(true);
        imgAlertFrame.gameObject.SetActive(true);

    }

    /*
     * アラートの表記
     * **/
    private void setAlertText(ALERT_TYPE alertType) {

        StringBuilder sb = new StringBuilder();
        
        switch(alertType) {

            //動画視聴有無確認
            case ALERT_TYPE.CONFIRM_PLAY_MOVIE:
                // The text depends on the global locale; CH appends nothing, so the announcement
                // ends up empty.
                switch (GlobalData.Instance.localize)
                {
                    case GlobalData.LOCALIZE.JP:
                        sb.Append("動画広告を見て");
                        // TextMeshPro reads this tag as a line break inside the single string.
                        sb.Append("<br>");
                        sb.Append("最終ステージの最初から");
                        sb.Append("<br>");
                        sb.Append("再挑戦しますか？");
                        break;
                    case GlobalData.LOCALIZE.US:
                        sb.Append("Do you want to retry the last stage after watching an ad?");
                        break;
                    case GlobalData.LOCALIZE.CH:
                        break;
                }
                break;

            //動画の再生に失敗したとき
            case ALERT_TYPE.MOVIE_PLAY_FAILED:
                switch (GlobalData.Instance.localize)
                {
                    case GlobalData.LOCALIZE.JP:
                        sb.Append("動画の再生に失敗しました");
                        sb.Append("<br>");
                        sb.Append("もう一度再生を試しますか？");
                        break;
                    case GlobalData.LOCALIZE.US:
                        sb.Append("Failed to play the ad. Would you like to try again?");
                        break;
                    case GlobalData.LOCALIZE.CH:
                        break;
                }
                break;
        }

        // The text is always overwritten, so an unknown type or locale clears the previous
        // message.
        txtAnnounce.text = sb.ToString();
    }

    /*
     * コンティニューYESをタップしたときの処理
     * **/
    public void tapContinueYes() {

        // Re-passes the singleton's current movie type, so Yes keeps the type unchanged and only
        // starts the wait.
        startMovieWaitProgress(SingletonMonoBehaviour<AdfuriMovieController>.Instance.movieType);
    }

    /*
     * コンティニューNOをタップしたときの処理
     * **/
    public void tapContinueNo() {
        this.gameObject.SetActive(false);

        // Only the CONTINUE type leads back to the title; any other type just closes the alert.
        switch (SingletonMonoBehaviour<AdfuriMovieController>.Instance.movieType)
        {
            case AdfuriMovieController.MOVIE_TYPE.CONTINUE:
                _gameSceneCtrl.toTitle();
                break;
        }
    }

    /*
     * 動画プログレスの開始
     * **/
    public void startMovieWaitProgress(AdfuriMovieController.MOVIE_TYPE mvType) {

        // Stored on the singleton so tapContinueNo can later branch on it.
        SingletonMonoBehaviour<AdfuriMovieController>.Instance.movieType = mvType;

        this.gameObject.transform.localPosition = new Vector2(0f, 0f);
        this.gameObject.SetActive(true);
        // The frame and the wait gauge share this root object, so the frame is switched off while
        // the gauge runs.
        imgAlertFrame.gameObject.SetActive(false);
        objMovieWait.SetActive(true);
        this.gameObject.GetComponent<Animator>().SetBool(anim_MovieWait, true);

    }

    /// <summary>
    /// Ends the wait state, then branches on whether a reward ad is ready.
    /// </summary>
    public void movieWaitProgressFullAfter() {
        this.gameObject.GetComponent<Animator>().SetBool(anim_MovieWait, false);

        objMovieWait.SetActive(false);

        if (SingletonMonoBehaviour<AdfuriMovieController>.Instance.isPreparedMovieReward())
        {
            // BGM is stopped before the ad starts so the two do not play over each other.
            SingletonMonoBehaviour<AudioManager>.Instance.stopBGM();

            this.gameObject.SetActive(false);
            SingletonMonoBehaviour<AdfuriMovieController>.Instance.playMovieAd();
        } else {
            // Falls back to the failure alert, whose Yes runs the wait again through
            // tapContinueYes.
            dispContinueAlert(ALERT_TYPE.MOVIE_PLAY_FAILED);
        }
    }

    public void dispPlayMovieFailedAlert() {
        dispContinueAlert(ALERT_TYPE.MOVIE_PLAY_FAILED);
    }

}
