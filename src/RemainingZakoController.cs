/*
 * Shows a three-digit count of remaining zako as digit images and animates it toward a target one
 * step at a time. Each step slides the current digit images out and a second set of next-digit
 * images in, moving only the digits whose value changes. It then copies the next sprites into the
 * current images and starts the following step from the DOTween completion callback, until the
 * shown count equals the target. _dispRemainingCount holds the shown count and _remainingCount the
 * target. Counting up ends by calling back GameSceneController, but counting down does not.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RemainingZakoController : MonoBehaviour
{
    [SerializeField] private GameObject objUtil;
    [SerializeField] private GameObject objGame;
    [SerializeField] Image imgRemainingZakoNumN__;
    [SerializeField] Image imgRemainingZakoNum_N_;
    [SerializeField] Image imgRemainingZakoNum__N;
    [SerializeField] Image imgRemainingZakoNextNumN__;
    [SerializeField] Image imgRemainingZakoNextNum_N_;
    [SerializeField] Image imgRemainingZakoNextNum__N;

    private CommonUtil _commonUtil = null;          // CommonUtilスクリプト参照用
    private SpriteChache _spriteChache;       // SpriteChacheスクリプト参照用
    private GameSceneController _gameSceneCtrl;     // GameSceneControllerスクリプト参照用
    private int _remainingCount = 0;                // 残り数
    private int _dispRemainingCount = 0;            // 現在表示中の数
    private float _defaultNumYPos;                  // 初期位置Y座標保存用
    private float _numUpperYPos;                    // 数字上Y座標保存用
    private float _numBottomYPos;                   // 数字下Y座標保存用
    private const float INCREMENT_SPEED = 0.03f;    // 何パーセントずつ増加するのか。この値が大きくなると増加のスピードは速くなる。
    /// <summary>
    /// Per-step tween duration in seconds for counting up, recomputed on each
    /// startDispRemainingZakoCount call.
    /// </summary>
    private float _incrementSpeed;                  // 何パーセントずつ増加するか

    void Awake()
    {
        _commonUtil = objUtil.GetComponent<CommonUtil>();
        _spriteChache = objUtil.GetComponent<SpriteChache>();
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
    }

    void Start()
    {
        // All six images move between these three Y values, taken only from the ones digit's
        // resting Y and height. For example, resting Y 0 and height 40 give slots at 40 above and
        // -40 below.
        _defaultNumYPos = imgRemainingZakoNum__N.transform.localPosition.y;
        _numUpperYPos = _defaultNumYPos + imgRemainingZakoNum__N.rectTransform.sizeDelta.y;
        _numBottomYPos = _defaultNumYPos - imgRemainingZakoNum__N.rectTransform.sizeDelta.y;
    }

    void Update()
    {
    }

    /// <summary>
    /// Sets the shown count and digits at once without animation, and later animated steps count
    /// from this value.
    /// </summary>
    public void dispRemainingZakoCount(int count)
    {
        _dispRemainingCount = count;

        int digit3Num = _commonUtil.getDigitNum(CommonUtil.DIGIT.______N__, count);
        int digit2Num = _commonUtil.getDigitNum(CommonUtil.DIGIT._______N_, count);
        int digit1Num = _commonUtil.getDigitNum(CommonUtil.DIGIT.________N, count);

        imgRemainingZakoNumN__.sprite = _spriteChache.getScoreNumSprite(digit3Num);
        imgRemainingZakoNum_N_.sprite = _spriteChache.getScoreNumSprite(digit2Num);
        imgRemainingZakoNum__N.sprite = _spriteChache.getScoreNumSprite(digit1Num);
    }

    public void startDispRemainingZakoCount(int remainingCount)
    {
        _remainingCount = remainingCount;
        // The panel is dimmed while counting, and numMotionAfter restores full alpha when the
        // target is reached.
        this.gameObject.GetComponent<CanvasGroup>().alpha = 0.75f;
        // Larger targets give shorter steps, at (100 / remainingCount) * 0.03, capped at 0.05 s. A
        // target of 30 gives 0.1, capped to 0.05, and 200 gives 0.015. A target of 0 makes the
        // float division give Infinity, which the cap also turns into 0.05.
        _incrementSpeed = ((100.0f / remainingCount) * INCREMENT_SPEED);
        // 最速を決める
        if (_incrementSpeed > 0.05f)
        {
            _incrementSpeed = 0.05f;
        }

        // When the target equals the shown count, no animation starts and alpha stays at 0.75.
        if (remainingCount > _dispRemainingCount)
        {
            // インクリメント
            incrementNumMotion(_dispRemainingCount + 1);
        }
        else if (remainingCount < _dispRemainingCount)
        {
            // デクリメント
            decrementNumMotion(_dispRemainingCount - 1);
        }
    }

    /// <summary>
    /// 数字をインクリメントアニメーション開始
    /// </summary>
    /// <param name="nextCount"></param>
    public void incrementNumMotion(int nextCount)
    {
        // The next images start below and rise to the rest position while the current images move
        // up and out.
        setNextNumPos(true);
        setNextNumImage(nextCount);

        // アニメーション毎に呼ぶ
        bool flgTenDigit = (_dispRemainingCount / 10 == nextCount / 10) ? false : true;
        bool flgHundredDigit = (_dispRemainingCount / 100 == nextCount / 100) ? false : true;

        // Within this class this is always true, since every call passes the shown count plus one.
        if (_dispRemainingCount < nextCount)
        {
            AudioManager.Instance.PlaySE("se_paint_result");
        }

        // 数字を100%になるまで移動
        Sequence seq = DOTween.Sequence();
        // Join places every tween at the sequence start, so all moving digits slide together over
        // one duration.
        seq.Join(
            imgRemainingZakoNum__N.transform.DOLocalMoveY(_numUpperYPos, _incrementSpeed).SetEase(Ease.Linear)  // 1桁目、現在の数
        ).Join(
            imgRemainingZakoNextNum__N.transform.DOLocalMoveY(_defaultNumYPos, _incrementSpeed).SetEase(Ease.Linear)  // 1桁目、次の数
        );

        if (flgTenDigit)
        {
            // 2桁目
            seq.Join(
                imgRemainingZakoNum_N_.transform.DOLocalMoveY(_numUpperYPos, _incrementSpeed).SetEase(Ease.Linear)
            ).Join(
                imgRemainingZakoNextNum_N_.transform.DOLocalMoveY(_defaultNumYPos, _incrementSpeed).SetEase(Ease.Linear)
            );
        }

        if (flgHundredDigit)
        {
            // 3桁目
            seq.Join(
                imgRemainingZakoNumN__.transform.DOLocalMoveY(_numUpperYPos, _incrementSpeed).SetEase(Ease.Linear)
            ).Join(
                imgRemainingZakoNextNumN__.transform.DOLocalMoveY(_defaultNumYPos, _incrementSpeed).SetEase(Ease.Linear)
            );
        }

        // 表示中の数を更新して再帰処理
        seq.OnComplete(() => numMotionAfter(true, nextCount));
    }

    /// <summary>
    /// 数字をデクリメントアニメーション開始
    /// </summary>
    /// <param name="nextCount"></param>
    public void decrementNumMotion(int nextCount)
    {
        // Mirror of incrementNumMotion: the next images start above and the current images move
        // down. No sound plays, and each move lasts the fixed INCREMENT_SPEED of 0.03 s rather
        // than _incrementSpeed.
        setNextNumPos(false);
        setNextNumImage(nextCount);

        // アニメーション毎に呼ぶ
        bool flgTenDigit = (_dispRemainingCount / 10 == nextCount / 10) ? false : true;
        bool flgHundredDigit = (_dispRemainingCount / 100 == nextCount / 100) ? false : true;

        // 数字を100%になるまで移動
        Sequence seq = DOTween.Sequence();
        seq.Join(
            imgRemainingZakoNum__N.transform.DOLocalMoveY(_numBottomYPos, INCREMENT_SPEED).SetEase(Ease.Linear)  // 1桁目、現在の数
        ).Join(
            imgRemainingZakoNextNum__N.transform.DOLocalMoveY(_defaultNumYPos, INCREMENT_SPEED).SetEase(Ease.Linear)  // 1桁目、次の数
        );

        if (flgTenDigit)
        {
            // 2桁目
            seq.Join(
                imgRemainingZakoNum_N_.transform.DOLocalMoveY(_numBottomYPos, INCREMENT_SPEED).SetEase(Ease.Linear)
            ).Join(
                imgRemainingZakoNextNum_N_.transform.DOLocalMoveY(_defaultNumYPos, INCREMENT_SPEED).SetEase(Ease.Linear)
            );
        }

        if (flgHundredDigit)
        {
            // 3桁目
            seq.Join(
                imgRemainingZakoNumN__.transform.DOLocalMoveY(_numBottomYPos, INCREMENT_SPEED).SetEase(Ease.Linear)
            ).Join(
                imgRemainingZakoNextNumN__.transform.DOLocalMoveY(_defaultNumYPos, INCREMENT_SPEED).SetEase(Ease.Linear)
            );
        }

        // 表示中の数を更新して再帰処理
        seq.OnComplete(() => numMotionAfter(false, nextCount));
    }

    /// <summary>
    /// 数字の次値代入場所Y座標をセット
    /// 
    /// </summary>
    /// <param name="isUpper"></param>
    private void setNextNumPos(bool isUpper)
    {
        // Resets the current images to rest and parks the next images on the side they enter from,
        // below when counting up and above when counting down. Digits without a tween this step
        // therefore keep their current image visible and the next image off the slot.
        if (isUpper)
        {
            imgRemainingZakoNextNumN__.transform.localPosition = new Vector2(imgRemainingZakoNextNumN__.transform.localPosition.x, _numBottomYPos);
            imgRemainingZakoNextNum_N_.transform.localPosition = new Vector2(imgRemainingZakoNextNum_N_.transform.localPosition.x, _numBottomYPos);
            imgRemainingZakoNextNum__N.transform.localPosition = new Vector2(imgRemainingZakoNextNum__N.transform.localPosition.x, _numBottomYPos);
        }
        else {
            imgRemainingZakoNextNumN__.transform.localPosition = new Vector2(imgRemainingZakoNextNumN__.transform.localPosition.x, _numUpperYPos);
            imgRemainingZakoNextNum_N_.transform.localPosition = new Vector2(imgRemainingZakoNextNum_N_.transform.localPosition.x, _numUpperYPos);
            imgRemainingZakoNextNum__N.transform.localPosition = new Vector2(imgRemainingZakoNextNum__N.transform.localPosition.x, _numUpperYPos);
        }
        imgRemainingZakoNumN__.transform.localPosition = new Vector2(imgRemainingZakoNumN__.transform.localPosition.x, _defaultNumYPos);
        imgRemainingZakoNum_N_.transform.localPosition = new Vector2(imgRemainingZakoNum_N_.transform.localPosition.x, _defaultNumYPos);
        imgRemainingZakoNum__N.transform.localPosition = new Vector2(imgRemainingZakoNum__N.transform.localPosition.x, _defaultNumYPos);
    }

    /// <summary>
    /// 数字Imageセット
    /// </summary>
    /// <param name="nextCount"></param>
    private void setNextNumImage(int nextCount)
    {
        // Incoming digits use the score number sprites, as dispRemainingZakoCount does.
        imgRemainingZakoNextNumN__.sprite = _spriteChache.getScoreNumSprite(_commonUtil.getDigitNum(CommonUtil.DIGIT.______N__, nextCount));
        imgRemainingZakoNextNum_N_.sprite = _spriteChache.getScoreNumSprite(_commonUtil.getDigitNum(CommonUtil.DIGIT._______N_, nextCount));
        imgRemainingZakoNextNum__N.sprite = _spriteChache.getScoreNumSprite(_commonUtil.getDigitNum(CommonUtil.DIGIT.________N, nextCount));
    }

    /// <summary>
    /// 数字を移動した後の処理
    /// </summary>
    /// <param name="isIncrement"></param>
    /// <param name="nextCount"></param>
    private void numMotionAfter(bool isIncrement, int nextCount)
    {
        // 数字を戻して、本当の数字にする
        imgRemainingZakoNumN__.sprite = imgRemainingZakoNextNumN__.sprite;
        // Unmoved digits get back the same sprite, because setNextNumImage gave them nextCount's
        // digit, which equals the one shown.
        imgRemainingZakoNum_N_.sprite = imgRemainingZakoNextNum_N_.sprite;
        imgRemainingZakoNum__N.sprite = imgRemainingZakoNextNum__N.sprite;

        _dispRemainingCount = nextCount;
        if (isIncrement)
        {
            // The next images are parked again before recursing or stopping, so they are already
            // in place for the following step.
            setNextNumPos(true);
            // 再帰：残りの数と表示されている数が同じになるまで行う
            if (_dispRemainingCount < _remainingCount)
            {
                // Each step starts inside the previous sequence's completion callback, so counting
                // from 0 to 30 chains 30 sequences.
                incrementNumMotion(_dispRemainingCount + 1);
            }
            else {
                // 処理終了のタイミングで呼ぶ
                this.gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
                // Only the counting-up path reports completion to the scene.
                _gameSceneCtrl.firstDispRemainingZakoCountAfterTran();
            }
        }
        else {
            setNextNumPos(false);
            // 再帰：残りの数と表示されている数が同じになるまで行う
            if (_dispRemainingCount > _remainingCount)
            {
                decrementNumMotion(_dispRemainingCount - 1);
            }
            else {
                // 処理終了のタイミングで呼ぶ
                this.gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
            }
        }
    }

    /// <summary>
    /// パネル削除
    /// </summary>
    public void hiddenRemainingZako()
    {
        // Destroys the panel's GameObject, which removes this component with it.
        Destroy(this.gameObject);
    }
}
