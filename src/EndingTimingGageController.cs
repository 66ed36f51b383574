using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エンディング タイミングゲージコントローラ
/// </summary>
public class EndingTimingGageController : MonoBehaviour {
    /// <summary>
    /// タイミングゲージ演出アニメーション
    /// </summary>
    public  Animator                            animator;
    /// <summary>
    /// タイミングゲージ 画像
    /// </summary>
    [SerializeField]  private Image             imgTimingGage;

    /// <summary>
    /// ゲージ値
    /// </summary>
    private float                               gageVal;

    /// <summary>
    /// ゲージMoveTween
    /// </summary>
    private Sequence                            _gageMoveSequence;

    /// <summary>
    /// ゲージび移動速度
    /// </summary>
    private const float GAGE_SPEED              = 0.6f;

    /// <summary>
    /// Empty at creation, so the gauge does not show a stale fill before its first run.
    /// </summary>
    void Awake()
    {
        imgTimingGage.fillAmount                = 0f;
    }

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 強制的にタイミングゲージの値を変更（エンディングでゲージを止めた時用)
    /// </summary>
    /// <param name="fillAmountVal">ゲージのFillAmount値( 0-1000 で指定すること)</param>
    public void setToDispTimingGageVal(int fillAmountVal)
    {
        // The scale is 0-1000, so 500 means half full; getTimingGageVal uses the same scale.
        imgTimingGage.fillAmount                = (float)fillAmountVal / 1000f;
    }
    /// <summary>
    /// タイミングゲージオブジェクトのAlpha値変更
    /// </summary>
    /// <param name="alphaVal">透明度 float</param>
    public void changeTimingGageObjectAlpha(float alphaVal)
    {
        this.gameObject.GetComponent<CanvasGroup>().alpha   = alphaVal;
    }

    /// <summary>
    /// ゲージ移動Tweenを作成する
    /// </summary>
    private void setGageMoveSequence()
    {
        // One swing: fills to 1 with InQuad over 0.6 s, holds 0.025 s, then drains to 0 with
        // OutQuad, about 1.225 s in total.
        _gageMoveSequence          = DOTween.Sequence();
        _gageMoveSequence.Append(       DOTween.To(()   => {return imgTimingGage.fillAmount;},
                                            (fillAmount) => {imgTimingGage.fillAmount = fillAmount;},
                                            1f,         GAGE_SPEED).SetEase(Ease.InQuad))
                                .AppendInterval(0.025f)
                                .Append(DOTween.To(()   => {return imgTimingGage.fillAmount;},
                                            (fillAmount) => {imgTimingGage.fillAmount = fillAmount;},
                                            0f,         GAGE_SPEED).SetEase(Ease.OutQuad))
                                .OnComplete (() => {
                                    // Gage Move Tween final処理
                                    // もう１度 ファンクション呼ぶ
                                    playTimingGage();
                                });
    }

    /// <summary>
    /// タイミングゲージを走らせる
    /// </summary>
    /// <param name="setTweenSequence">Tweenを新規作成させるか T: 新規作成　F: 新規作成しない</param>
    public void playTimingGage(bool setTweenSequence = false)
    {
        // The sequence is only created when requested; the first call must pass true or Restart
        // runs on a null sequence.
        if(setTweenSequence)
        {
            setGageMoveSequence();
        }
        // Undoes the 0.3 alpha left by disableTimingGage.
        this.gameObject.GetComponent<CanvasGroup>().alpha      = 1;
        // オブジェクトを表示 開始
        this.gameObject.SetActive(true);
        // ゲージ 値を初期化
        imgTimingGage.fillAmount                = 0;

        // SE タイミングゲージ移動SE
        AudioManager.Instance.PlaySE("se_exhaust", 0f);

        // ゲージ 開始
        _gageMoveSequence.Restart( );

    }

    /// <summary>
    /// ゲージ停止 Tween停止
    /// </summary>
    public void stopTimingGage()
    {
        // Pausing keeps the current fillAmount, so getTimingGageVal afterwards reads where the
        // player stopped.
        _gageMoveSequence.Pause( );
    }

    /// <summary>
    /// 現在のゲージを返す
    /// </summary>
    /// <returns>退避ゲージ値</returns>
    public int getTimingGageVal()
    {
        // Truncates to the 0-1000 scale; a full gauge gives 1000.
        return (int)(imgTimingGage.fillAmount * 1000);
    }


    /// <summary>
    /// ゲージを非表示にする
    /// </summary>
    public void hiddenTimingGage(){
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// ゲージ MISS演出 ゲージ無効化
    /// </summary>
    public void disableTimingGage(){
        // Empties the gauge and dims it to 0.3 alpha without hiding it.
        imgTimingGage.fillAmount = 0;
        this.gameObject.GetComponent<CanvasGroup>().alpha  = 0.3f;
    }
}
