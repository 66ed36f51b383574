/*
 * Runs the result screen. Start blanks both five-image score displays, fades the background sprite
 * and the score-up panel to zero alpha, and hides the footer buttons. startDispResultScore stores
 * the result and boss scores and chains delayed coroutine steps: the result score appears, then
 * the WANTED poster. The boss-score step runs only when dispWantedAfterTran is called from
 * outside. It then drains the boss score into the result score tick by tick, fades the boss panel
 * and hands control back through GameSceneController.dispResultScoreAfterTran. The score-up path
 * multiplies the stored game score, counts the shown result score up to it, then fades out and
 * destroys its panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ResultController : MonoBehaviour {

    [SerializeField] private GameObject objUtil;
    [SerializeField] private GameObject objGame;
    [SerializeField] private GameObject objResultPoem;
    /* ----- スコアを表示 ------ */
    [SerializeField] private GameObject objResultBossScore;
    /* ----- WANTED表示 ------ */
    [SerializeField] private GameObject objWanted;
    [SerializeField] private Image imgResultBossWanted;
    [SerializeField] private Image imgResultBossWantedBustUp;
    [SerializeField] private Image imgResultBossWantedBlackMark;
    /// <summary>
    /// These five Images show one digit each of the boss score. The result score has its own set of
    /// five below.
    /// </summary>
    [SerializeField] private Image imgResultBossScoreN____;
    [SerializeField] private Image imgResultBossScore_N___;
    [SerializeField] private Image imgResultBossScore__N__;
    [SerializeField] private Image imgResultBossScore___N_;
    [SerializeField] private Image imgResultBossScore____N;
    [SerializeField] private GameObject objResultScore;
    [SerializeField] private Image imgResultScoreN____;
    [SerializeField] private Image imgResultScore_N___;
    [SerializeField] private Image imgResultScore__N__;
    [SerializeField] private Image imgResultScore___N_;
    [SerializeField] private Image imgResultScore____N;
    /* ----- リザルト画面/フィッター部 ------ */
    [SerializeField] private GameObject objResultFotterButton;
    [SerializeField] private Button btnResultToTitle;
    [SerializeField] private Button btnResultShare;
    [SerializeField] private Button btnResultRestart;
    [SerializeField] private Button btnResultToEnding;
    /* ----- リザルト画面/探偵背景 ------ */
    [SerializeField] private Image imgResultBackGround;
    [SerializeField] private GameObject sprtBackGround;
    /* ----- リザルト画面/ステージのアンロック ------ */
    [SerializeField] private GameObject objStageUnlockAnnounce;
    [SerializeField] private TextMeshProUGUI txtStageOpenAnnounce;
    /* ----- リザルト画面/スコアアップ ------ */
    [SerializeField] private GameObject objScoreUp;
    [SerializeField] private Image imgScoreUpText;
    [SerializeField] private Button btnScoreUpMovie;
    [SerializeField] private Image imgScoreUpMovie;
    [SerializeField] private Sprite spriteScoreUpTextDouble;
    [SerializeField] private Sprite spriteScoreUpTextTriple;
    [SerializeField] private Sprite spriteScoreUpText_jp;
    [SerializeField] private Sprite spriteScoreUpText_us;
    

    private CommonUtil _commonUtil;
    private SpriteChache _spriteChache;
    private LocalGameData _localGameData;
    private GameSceneController _gameSceneCtrl;
    private ResultPoemController _resultPoemCtrl;
    /* ------- 主にアニメで参照している ------ */
    private static readonly int anim_IsDisp = Animator.StringToHash("IsDisp");
    /// <summary>
    /// Shared by the display coroutines. It grows during the boss-score drain and the score-up
    /// count, and checkStageOpen reads it.
    /// </summary>
    private int _resultScore;
    /// <summary>
    /// Counted down to zero by bossScoreToResultScore, which moves the difference into
    /// _resultScore.
    /// </summary>
    private int _bossScore;
    
    // スコアを表示していく順番
    private enum TO_NEXT {
        NONE,
        RESULT_SCORE,
        WANTED,
        BOSS_SCORE
    }

    /// <summary>
    /// Set false when a TRIPLE score-up starts and true again when hiddenScoreUpTween finishes
    /// fading.
    /// </summary>
    public bool resultButtonContentEnable = true;
    /* ------- スコアアップ ------ */
    private bool _compScoreUpTriple;
    /// <summary>
    /// The target that resultScoreIncrement stops at.
    /// </summary>
    private int _finalDispResultScore;

    private void Awake() {
        _commonUtil = objUtil.GetComponent<CommonUtil>();
        _spriteChache = objUtil.GetComponent<SpriteChache>();
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
        _localGameData = objGame.GetComponent<LocalGameData>();
        _resultPoemCtrl = objResultPoem.GetComponent<ResultPoemController>();
    }

    private void Start() {
        // A negative score selects the CLEAR branch, so every digit starts with the getClear
        // sprite.
        dispResultScore(-1);
        dispResultBossScore(-1);
        sprtBackGround.SetActive(false);
        // The background alpha starts at 0 so that dispResulrBackGround fades it in from
        // invisible.
        Color colorAlpha = sprtBackGround.GetComponent<SpriteRenderer>().color;
        colorAlpha.a = 0;
        sprtBackGround.GetComponent<SpriteRenderer>().color = colorAlpha;
        objResultScore.SetActive(false);
        objScoreUp.SetActive(false);
        // Alpha 0 here is the starting point for the fade-in in startScoreUp.
        objScoreUp.GetComponent<CanvasGroup>().alpha = 0;
        btnScoreUpMovie.gameObject.SetActive(false);
        hiddenAllWanted();
        dispResultFotterContent(false);
    }

    private void Update() {
    }

    public void startDispResult() {
        gameObject.SetActive(true);
        // Only activates the object and raises IsDisp on the background Animator. The score
        // sequence starts separately through startDispResultScore.
        imgResultBackGround.gameObject.GetComponent<Animator>().SetBool(anim_IsDisp, true);
    }

    /* ------ リザルトスコア/WANTED の表示 ------ */
    public void startDispResultScore(int resultScore, int bossScore) {
        // The scores are kept in fields because the coroutine steps and later callbacks read them
        // after this call returns.
        _resultScore = resultScore;
        _bossScore = bossScore;
        objResultScore.SetActive(true);
        StartCoroutine(toNextResultScoreContentDisp(0.5f, TO_NEXT.RESULT_SCORE));
    }

    /* WAITのあとスコアの表示を進める */
    private IEnumerator toNextResultScoreContentDisp(float wait, TO_NEXT toNext) {
        // Each step schedules the next one with a new coroutine. RESULT_SCORE is shown after 0.5 s
        // and WANTED 0.5 s after that. BOSS_SCORE is not chained from here; it starts only from
        // dispWantedAfterTran.
        yield return new WaitForSeconds(wait);
        switch (toNext) {
            case TO_NEXT.RESULT_SCORE: {
                dispResultScore(_resultScore);
                StartCoroutine(toNextResultScoreContentDisp(0.5f, TO_NEXT.WANTED));
                yield break;
            }

            case TO_NEXT.WANTED: {
                startDispWanted();
                yield break;
            }
            
            // The boss panel is activated before its digits are set, and the drain into the result
            // score then starts from the full _bossScore.
            case TO_NEXT.BOSS_SCORE: {
                objResultBossScore.SetActive(true);
                dispResultBossScore(_bossScore);
                startBossScoreToResultScore();
                yield break;
            }
        }
    }

    /// <summary>
    /// リザルトのスコア（途中通過の点数など含めたトータル）を表示
    /// </summary>
    /// <param name="score"></param>
    public void dispResultScore(int score) {
        // Any score of 0 or more is split into five digits through getDigitNum, and each digit is
        // mapped to its sprite. A negative score blanks all five Images instead.
        if (score >= 0) {
            var scoreNumN____ = _commonUtil.getDigitNum(CommonUtil.DIGIT.____N____, score);
            var scoreNum_N___ = _commonUtil.getDigitNum(CommonUtil.DIGIT._____N___, score);
            var scoreNum__N__ = _commonUtil.getDigitNum(CommonUtil.DIGIT.______N__, score);
            var scoreNum___N_ = _commonUtil.getDigitNum(CommonUtil.DIGIT._______N_, score);
            var scoreNum____N = _commonUtil.getDigitNum(CommonUtil.DIGIT.________N, score);
            imgResultScoreN____.sprite = _spriteChache.getScoreNumSprite(scoreNumN____);
            imgResultScore_N___.sprite = _spriteChache.getScoreNumSprite(scoreNum_N___);
            imgResultScore__N__.sprite = _spriteChache.getScoreNumSprite(scoreNum__N__);
            imgResultScore___N_.sprite = _spriteChache.getScoreNumSprite(scoreNum___N_);
            imgResultScore____N.sprite = _spriteChache.getScoreNumSprite(scoreNum____N);
            
        // CLEARを表示
        } else {
            imgResultScoreN____.sprite = _spriteChache.getClear();
            imgResultScore_N___.sprite = _spriteChache.getClear();
            imgResultScore__N__.sprite = _spriteChache.getClear();
            imgResultScore___N_.sprite = _spriteChache.getClear();
            imgResultScore____N.sprite = _spriteChache.getClear();
        }
    }

    /// <summary>
    /// ボスのスコアを表示
    /// </summary>
    /// <param name="score"></param>
    public void dispResultBossScore(int score) {
        // Same rule as dispResultScore, applied to the boss-score Images. Negative means blank.
        if (score >= 0) {
            var scoreNumN____ = _commonUtil.getDigitNum(CommonUtil.DIGIT.____N____, score);
            var scoreNum_N___ = _commonUtil.getDigitNum(CommonUtil.DIGIT._____N___, score);
            var scoreNum__N__ = _commonUtil.getDigitNum(CommonUtil.DIGIT.______N__, score);
            var scoreNum___N_ = _commonUtil.getDigitNum(CommonUtil.DIGIT._______N_, score);
            var scoreNum____N = _commonUtil.getDigitNum(CommonUtil.DIGIT.________N, score);
            imgResultBossScoreN____.sprite = _spriteChache.getScoreNumSprite(scoreNumN____);
            imgResultBossScore_N___.sprite = _spriteChache.getScoreNumSprite(scoreNum_N___);
            imgResultBossScore__N__.sprite = _spriteChache.getScoreNumSprite(scoreNum__N__);
            imgResultBossScore___N_.sprite = _spriteChache.getScoreNumSprite(scoreNum___N_);
            imgResultBossScore____N.sprite = _spriteChache.getScoreNumSprite(scoreNum____N);
            
        // CLEARを表示
        } else {
            imgResultBossScoreN____.sprite = _spriteChache.getClear();
            imgResultBossScore_N___.sprite = _spriteChache.getClear();
            imgResultBossScore__N__.sprite = _spriteChache.getClear();
            imgResultBossScore___N_.sprite = _spriteChache.getClear();
            imgResultBossScore____N.sprite = _spriteChache.getClear();
        }
    }

    /* ----- 指名手配関連 ------ */
    private void hiddenAllWanted() {
        // Besides hiding the poster and its black mark, this also blanks the boss digits.
        objWanted.SetActive(false);
        imgResultBossWantedBlackMark.gameObject.SetActive(false);
        dispResultBossScore(-1);
    }

    private void startDispWanted() {
        objWanted.SetActive(true);
        // The portrait is chosen from the boss number that GameSceneController reports at the
        // moment the poster opens.
        imgResultBossWantedBustUp.sprite = getBossBustUpSprite(_gameSceneCtrl.getBossNo());
        objWanted.GetComponent<Animator>().SetBool(anim_IsDisp, true);
    }

    /// <summary>
    /// Any number other than 1-8 leaves the name empty, so the
    /// load comes back null and the blank sprite is used instead.
    /// </summary>
    private Sprite getBossBustUpSprite(int bossNo) {
        var srtPath = "Images/BustUp/";
        var bossFileNm = string.Empty;
        switch (bossNo) {
            case 1: bossFileNm = "BustUpBoss01"; break;
            case 2: bossFileNm = "BustUpBoss02"; break;
            case 3: bossFileNm = "BustUpBoss03"; break;
            case 4: bossFileNm = "BustUpBoss04"; break;
            case 5: bossFileNm = "BustUpBoss05"; break;
            case 6: bossFileNm = "BustUpBoss06"; break;
            case 7: bossFileNm = "BustUpBoss07"; break;
            case 8: bossFileNm = "BustUpBoss08"; break;
        }
        
        // For example, boss 3 loads "Images/BustUp/BustUpBoss03" from Resources.
        var sprite = Resources.Load <Sprite>(srtPath + bossFileNm);
        if (sprite == null) {
            sprite = _spriteChache.getClear();
            Debug.Log("BustUp画像が見つかりませんでした " + srtPath + bossFileNm);
        }
        return sprite;
    }
    
    /* ------ BUTTONエフェクト後呼ばれる ------ */
    public void dispWantedAfterTran() {
        // The boss score appears 0.1 s after this call, through the BOSS_SCORE step.
        StartCoroutine(toNextResultScoreContentDisp(0.1f, TO_NEXT.BOSS_SCORE));
    }
    
    /* ------ ボス通過スコアをリザルトスコアに追加表示をしていく ------ */
    private void startBossScoreToResultScore() {
        // The first tick waits 0.2 s. Every tick after that waits 0.03 s.
        StartCoroutine(bossScoreToResultScore(.2f));
    }
    
    /// <summary>
    /// ボススコアからリザルトスコアに加算
    /// </summary>
    /// <returns></returns>
    private IEnumerator bossScoreToResultScore(float wait) {
        // Each tick moves up to 140 points from the boss score to the result score. Example with
        // boss 300 and result 1000: 160/1140, then 20/1280, then the last tick moves only 20,
        // giving 0/1300. A boss score of 0 moves nothing but still plays one increment sound and
        // goes straight to the finish branch.
        yield return new WaitForSeconds(wait);
        // ０になるまで消す
        var increScore = 140;
        if (_bossScore < increScore) {
            increScore = _bossScore;
            _bossScore = 0;
        // 減らしていく
        } else {
            _bossScore -= increScore;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_incremtnt");
        _resultScore += increScore;
        dispResultBossScore(_bossScore);
        dispResultScore(_resultScore);
        // オートで連続して減らしていく
        if (_bossScore > 0) {
            StartCoroutine(bossScoreToResultScore(.03f));
        } else {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_wanted_hidden");
            // The black mark is shown only once the boss score reaches zero, and the boss panel
            // fades right after.
            imgResultBossWantedBlackMark.gameObject.SetActive(true);
            hiddenBossScoreContent(true);       // ----- ボススコア関連消滅 ------
        }
    }

    // フェードして消す
    private void hiddenBossScoreContent(bool fade = false) {

        // With fade on, the panel waits 0.4 s and then fades its CanvasGroup to 0 over 0.5 s. It
        // stays active with zero alpha. Without fade, it is simply deactivated.
        if (fade) {
            var canvasGrp = objResultBossScore.GetComponent <CanvasGroup>();
            var seqFade = DOTween.Sequence();
            seqFade.Append(DOTween.To(
                    () => canvasGrp.alpha, // Getter（取得）
                    (alpha) => canvasGrp.alpha = alpha, // Setter（設定）
                    0, // 最終的な値
                    0.5f)) // アニメーションする時間
                .PrependInterval(0.4f);
            seqFade.Play().OnComplete(() => {
                    // During a pending score-up the background is left for hiddenScoreUpTween to
                    // bring up instead.
                    if (SingletonMonoBehaviour<GlobalData>.Instance.scoreUp == GlobalData.SCORE_UP_TYPE.NONE) {
                        dispResulrBackGround();
                    }
                    _gameSceneCtrl.dispResultScoreAfterTran();
                }
            );
        } else {
            objResultBossScore.SetActive(false);
        }
    }

    // --- 背景をアップに -------
    private void dispResulrBackGround() {
        // Copying the current color and changing only alpha keeps its RGB values. Alpha goes from
        // 0 (set in Start) to 0.5 over 0.6 s.
        sprtBackGround.SetActive(true);
        Color colorAlpha = sprtBackGround.GetComponent<SpriteRenderer>().color;
        colorAlpha.a = .5f;
        DOTween.To(
            () => sprtBackGround.GetComponent<SpriteRenderer>().color, // Getter（取得）
            (color) => sprtBackGround.GetComponent<SpriteRenderer>().color = color, // Setter（設定）
            colorAlpha, // 終的な値、
            0.6f); // アニメーションする時間
    }
    
    // --- 詩を表示 ------
    public void dispResultPoem() {
        // Passes straight through to ResultPoemController.
        _resultPoemCtrl.startDispResultPoem();
    }

    // --- フッター部を表示 -----
    public void dispResultFotterContent(bool isDisp = true) {
        // 表示
        if (isDisp) {
            // ---タイトルへ戻るなどボタンを有効に（※BossDefeatの時も通過になるので二重対策）
            if (!_localGameData.toFinalResult) {
                // When toFinalResult is set, only the ending button shows. Otherwise title, share
                // and restart show and the ending button is hidden.
                btnResultToTitle.gameObject.SetActive(true);
                btnResultShare.gameObject.SetActive(true);
                btnResultRestart.gameObject.SetActive(true);
                btnResultToEnding.gameObject.SetActive(false);
            } else {
                btnResultToTitle.gameObject.SetActive(false);
                btnResultShare.gameObject.SetActive(false);
                btnResultRestart.gameObject.SetActive(false);
                btnResultToEnding.gameObject.SetActive(true);
            }
        } else {
            btnResultToTitle.gameObject.SetActive(false);
            btnResultShare.gameObject.SetActive(false);
            btnResultRestart.gameObject.SetActive(false);
            btnResultToEnding.gameObject.SetActive(false);
        }
        // Hiding the footer also hides the stage-unlock announcement.
        if (!isDisp) {
            objStageUnlockAnnounce.SetActive(false);
            txtStageOpenAnnounce.gameObject.SetActive(false);
        // 表示処理
        } else {
            // The panel is dropped 30 units and made transparent. It then rises back over 0.2 s
            // while fading in, so it ends where it started.
            var height = 30f;
            var duration = .2f;
            objResultFotterButton.GetComponent<CanvasGroup>().alpha = 0;
            objResultFotterButton.transform.localPosition = new Vector2(
                objResultFotterButton.transform.localPosition.x,
                objResultFotterButton.transform.localPosition.y - height
            );
            var seqDispBtn = DOTween.Sequence();
            seqDispBtn.Append(
                objResultFotterButton.transform.DOLocalMoveY(
                    objResultFotterButton.transform.localPosition.y + height, duration)
                ).Join(DOTween.To(
                    () => objResultFotterButton.GetComponent<CanvasGroup>().alpha, // Getter（取得）
                    (alpha) => objResultFotterButton.GetComponent<CanvasGroup>().alpha = alpha, // Setter（設定）
                    1, // 最終的な値
                    duration
                    )
                ) 
                .OnComplete(() => {
                    // The unlock announcement waits for the slide-in to finish. It is skipped
                    // while the score-up movie button is active.
                    if (checkStageOpen() > 0 && !btnScoreUpMovie.IsActive()) {
                        dispStageOpenAnnounce();
                    }
                });
        }
    }

    // --- ステージアンロック表示/テキスト ------
    private void dispStageOpenAnnounce() {
        // Only JP gets the Japanese text. Every other localize value gets the English line.
        if (SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP) {
            txtStageOpenAnnounce.text = "ステージのアンロックが<br>可能になりました。";
        } else {
            txtStageOpenAnnounce.text = "Unlock of the stage became possible";
        }
        objStageUnlockAnnounce.SetActive(true);
        objStageUnlockAnnounce.GetComponent<Animator>().SetBool(anim_IsDisp, true);
        txtStageOpenAnnounce.gameObject.SetActive(true);
        // Sets the "Effect" flag on the title button's Animator, alongside the announcement.
        btnResultToTitle.gameObject.GetComponent<Animator>().SetBool("Effect", true);
    }
    
    /// <summary>
    /// Returns -1 on stage 3, or when no stage qualifies. Otherwise it returns the StageNo of the
    /// first closed stage (IsOpen == 0), in list order, whose OpenScore is at most the current
    /// total plus _resultScore. Example: a total of 4000 plus a result of 1500 reaches an OpenScore
    /// of 5000. Callers test for a value above 0.
    /// </summary>
    private int checkStageOpen() {
        var selectedStageNo = -1;
        if (_localGameData.dGameEntity.CurrentStageNo != 3) {
            var mStageAccess = new MStageAccess();
            var list = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_ALL, 0);
            for (int i = 0; i < list.Count; i++) {
                if (list[i].IsOpen == 0 && _gameSceneCtrl.getCurrentTotalScore() + _resultScore >= list[i].OpenScore) {
                    selectedStageNo = list[i].StageNo;
                    break;
                }
            }
        }
        return selectedStageNo;
    }

    /* ------ スコアアップ/動画視聴でスコアアップ ------- */
    // エフェクトを強制的に解除し結果表示へ
    public void hiddenScoreUpTween() {
        // The TRIPLE state must be captured before scoreUp is reset to NONE, because the fade
        // callback decides on _compScoreUpTriple.
        if (SingletonMonoBehaviour<GlobalData>.Instance.scoreUp == GlobalData.SCORE_UP_TYPE.TRIPLE) {
            _compScoreUpTriple = true;
        }
        SingletonMonoBehaviour<GlobalData>.Instance.scoreUp = GlobalData.SCORE_UP_TYPE.NONE;
        // The panel fades to alpha 0 over 0.5 s. Its callback may show the background and winning
        // motion, may show the unlock announcement, re-enables the result buttons and then
        // destroys objScoreUp.
        objScoreUp.SetActive(true);
        DOTween.To(
            () => objScoreUp.GetComponent<CanvasGroup>().alpha, // Getter（取得）
            (alpha) => objScoreUp.GetComponent<CanvasGroup>().alpha = alpha, // Setter（設定）
            0, // 最終的な値
            0.5f).OnComplete(() => { // アニメーションする時間
            if (!_compScoreUpTriple) {
                dispResulrBackGround();
                _gameSceneCtrl.toWinningMotion();
            }
            if (checkStageOpen() > 0) {
                dispStageOpenAnnounce();
            }
            resultButtonContentEnable = true;

            Destroy(objScoreUp);
        });
    }
    
    /// <summary>
    /// DOUBLE or TRIPLE multiplies the stored game score in place. Any other value returns without
    /// showing the panel. After a 0.5 s fade-in, the shown result score counts up to the multiplied
    /// score.
    /// </summary>
    public void startScoreUp() {
        switch (SingletonMonoBehaviour<GlobalData>.Instance.scoreUp) {
            case GlobalData.SCORE_UP_TYPE.DOUBLE:
                imgScoreUpText.sprite = spriteScoreUpTextDouble;
                _localGameData.dGameEntity.Score *= 2;
                break;
            case GlobalData.SCORE_UP_TYPE.TRIPLE:
                resultButtonContentEnable = false;
                imgScoreUpText.sprite = spriteScoreUpTextTriple;
                _localGameData.dGameEntity.Score *= 3;
                break;
            default: return;
        }
        objScoreUp.SetActive(true);
        DOTween.To(
            () => objScoreUp.GetComponent<CanvasGroup>().alpha, // Getter（取得）
            (alpha) => objScoreUp.GetComponent<CanvasGroup>().alpha = alpha, // Setter（設定）
            1, // 最終的な値
            0.5f).OnComplete(() => { // アニメーションする時間
            startResultScoreIncrement(_localGameData.dGameEntity.Score);
        });
    }

    /// <summary>
    /// Only sets the target and starts the count. The count begins from the current _resultScore.
    /// </summary>
    public void startResultScoreIncrement(int finalResultScore) {
        // 最終値
        _finalDispResultScore = finalResultScore;
        StartCoroutine(resultScoreIncrement(0.02f));        
    }
    
    /// <summary>
    /// リザルトスコアを「のれん」のように増加させる
    /// </summary>
    /// <returns></returns>
    private IEnumerator resultScoreIncrement(float wait) {
        // Each tick adds 260 until the next step would reach the target, then snaps to it. Example
        // with 1000 toward 1600: 1260, 1520, then 1600. A target below the current value is
        // reached on the first tick. After the last tick, hiddenScoreUpTween runs.
        yield return new WaitForSeconds(wait);
        int effectiveScore = 260;
        var comp = false;
        if (_resultScore + effectiveScore >= _finalDispResultScore) {
            _resultScore = _finalDispResultScore;
            comp = true;
        } else {
            _resultScore += effectiveScore;
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_incremtnt");
        dispResultScore(_resultScore);
        if (!comp) {
            StartCoroutine(resultScoreIncrement(0.03f));        
        } else {
            hiddenScoreUpTween();
        }
    }
    
    /// <summary>
    /// The sprite is chosen by language every time this is called, and the button is only toggled
    /// when disp is false.
    /// </summary>
    public void dispScoreUpMovieButton(bool disp) {
        switch (SingletonMonoBehaviour<GlobalData>.Instance.localize) {
            case GlobalData.LOCALIZE.JP: imgScoreUpMovie.sprite = spriteScoreUpText_jp; break;
            default: imgScoreUpMovie.sprite = spriteScoreUpText_us; break;
        }
        btnScoreUpMovie.gameObject.SetActive(disp);
    }
}
