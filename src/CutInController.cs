/*
 * Runs a press-and-hold cut-in. dispPushButton fades and raises a push button, and accepts presses
 * only once that tween completes. Pressing sets a hold flag and starts the effect: an overlay, a
 * sound, a scrolling animator and a 0.75-second slide of the player image. A 0.5-second pause
 * follows the slide, after which the effect is marked finished. It closes at that point if the
 * finger is already up; otherwise Update closes it as soon as the hold flag clears. Releasing
 * disables and lowers the button. Closing notifies GameSceneController and fades the overlay's
 * CanvasGroup out before deactivating everything.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class CutInController : MonoBehaviour
{
    [SerializeField] private GameObject objGame;
    [SerializeField] private GameObject pnlFailed;

    [SerializeField] private GameObject objCutInEffect;
    [SerializeField] private Image imgCutInEffect;
    [SerializeField] private Image imgCutInPlayer;

    [SerializeField] private Button btnPush;

    private GameSceneController _gameSceneCtrl;
    private Vector2 _playerDefaultPos;
    private Vector2 _pushButtonDefaultPos;
    private bool _isTapOnPush;
    private bool _cutInEffectNow;
    private bool _cutInEffectEnd;
    private bool _pushButtonEnable;

    private static readonly int anim_Scroll = Animator.StringToHash("Scroll");

    void Awake()
    {
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
        // Fixed start point for the player image, reapplied at the start of every slide.
        _playerDefaultPos = new Vector2(-200, -150);

        // Captured once, so each dispPushButton starts from the same place whatever earlier rise
        // or drop tweens left behind.
        _pushButtonDefaultPos = btnPush.transform.localPosition;

        objCutInEffect.SetActive(false);
    }

    void Start()
    {
        
    }

    void Update()
    {

        // カットインの暗転ができた＋カットインが終了してる＋長押ししていないとき →　カットイン演出の終了
        if(_cutInEffectNow && _cutInEffectEnd && !_isTapOnPush)
        {
            hiddenCutInEffect();
        }
    }

    /*
     * 初期化
     * **/
    public void init() {

        // Fully transparent white, so the button is invisible until dispPushButton fades it in.
        btnPush.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 0f / 255f);

        objCutInEffect.SetActive(false);
    }

    /*
     * カットインエフェクト開始
     * 諸々の開始
     * **/
    private void startCutInEffect() {
        _cutInEffectNow = true;
        _cutInEffectEnd = false;
        objCutInEffect.SetActive(true);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_cutin");

        // カットインエフェクトスクロール
        effectScroll();

        // 顔上げ移動
        bustUpMove();
    }

    /*
     * プッシュボタンのフェードイン
     * **/
    public void dispPushButton() {

        this.gameObject.SetActive(true);

        // The image starts transparent black and tweens to opaque white in 0.05 seconds. The Join
        // makes the 25-unit rise run over 0.1 seconds at the same time.
        btnPush.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        btnPush.transform.localPosition = _pushButtonDefaultPos;
        btnPush.gameObject.SetActive(true);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(
            DOTween.To(() => btnPush.GetComponent<Image>().color, color => btnPush.GetComponent<Image>().color = color, new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f), 0.05f)
            )
        .Join(
            btnPush.transform.DOLocalMoveY(btnPush.transform.localPosition.y + 25f, 0.1f).SetEase(Ease.Linear)
            )
        .OnComplete(() => {
            // Presses are ignored until the rise has finished.
            _pushButtonEnable = true;
        });
    }

    public void hiddenPushButton() {
        // Reverses dispPushButton: the alpha goes to 0 while the button drops the same 25 units.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(
            DOTween.ToAlpha(() => btnPush.GetComponent<Image>().color, color => btnPush.GetComponent<Image>().color = color, 0f, 0.05f)
            )
        .Join(
            btnPush.transform.DOLocalMoveY(btnPush.transform.localPosition.y - 25f, 0.1f).SetEase(Ease.Linear)
            );
    }

    /*
     * カットインエフェクトのスクロール
     * 日輪のインとアウトがループされていく
     * **/
    private void effectScroll() {
        // The failed panel is hidden when the effect scroll starts.
        pnlFailed.SetActive(false);
        imgCutInEffect.gameObject.SetActive(true);
        imgCutInEffect.GetComponent<Animator>().SetBool(anim_Scroll, true);
    }

    /*
     * 顔上げ移動
     * 奥から手前にの最終位置に行くまで実行される
     * **/
    private void bustUpMove() {

        // The image slides from x -200 to x 200.
        var _fixValue = 400f;
        imgCutInPlayer.transform.localPosition = _playerDefaultPos;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(
            imgCutInPlayer.rectTransform.DOLocalMoveX(_playerDefaultPos.x + _fixValue, 0.75f).SetEase(Ease.Linear)
            )
            .AppendInterval(0.5f)
            .OnComplete(() => {
            // Set 1.25 seconds after the press, covering the 0.75-second slide plus the 0.5-second
            // interval.
            _cutInEffectEnd = true;

            // 長押し中でないならばカットインエンド
            if(!_isTapOnPush) {
                hiddenCutInEffect();
            }

            Debug.Log("移動完了しました");
            });
    }

    /*
     * カットイン演出の終了
     * タップした状態で呼ばれたらカットインありでプレイへ
     * 放した状態で呼ばれたらカットインなしでプレイへ
     * **/
    private void hiddenCutInEffect() {
        // Cleared first so Update does not call this again during the 0.75-second fade.
        _cutInEffectNow = false;

        // カットインを何たらして、カットインオフ状態にする
        _gameSceneCtrl.cutInEndAfterTran();
        DOTween.To(() => objCutInEffect.GetComponent<CanvasGroup>().alpha, alpha => objCutInEffect.GetComponent<CanvasGroup>().alpha = alpha , 0f, 0.75f)
        .SetEase(Ease.Linear)
        .OnComplete(() => {
            objCutInEffect.SetActive(false);
            // Alpha is restored after deactivation, so the next effect starts fully visible.
            objCutInEffect.GetComponent<CanvasGroup>().alpha = 1f;
            this.gameObject.SetActive(false);
        });
    }

    #region イベント

    /*
     * 押す
     * **/
    public void tapPush() {
        // Presses before the button finishes appearing, or after a release, do nothing.
        if(_pushButtonEnable) {
            _isTapOnPush = true;
            startCutInEffect();
        }
    }

    /*
     * 離す
     * **/
    public void tapOffPush() {
        if (_pushButtonEnable) {
            _isTapOnPush = false;
            // Disabling here means no further press or release counts until dispPushButton runs
            // again.
            _pushButtonEnable = false;
            hiddenPushButton();
        }
    }
    #endregion
}
