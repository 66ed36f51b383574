/*
 * Runs the step-by-step how-to-play overlay. Tutorial records are loaded one number at a time for
 * the current language, and each record's text is typed out one character per delayed call. When
 * typing finishes, the next record is loaded and its number picks the next step: step 2 starts a
 * demo timing gauge, step 3 makes the gauge stop on its next cycle, and step 4 shows the close
 * button. The next button (tutorialNext) continues the flow: it brings the hand in, or switches
 * the background, and then types the current record's text. _mTutorialEntity is the state these
 * steps share, and it becomes null when no further record exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TutorialController : MonoBehaviour {
    [SerializeField]
    private GameObject objGame;
    [SerializeField]
    private Image imgBackGround;
    [SerializeField]
    private Image imgTutorialFrame;
    [SerializeField]
    private Image imgTutorial;
    [SerializeField]
    private Button btnTutorialClose;
    [SerializeField]
    private Button btnTutorialNext;
    [SerializeField]
    private TextMeshProUGUI txtTutorialTitle;
    [SerializeField]
    private GameObject objTimingGage;
    [SerializeField]
    private Image imgTimingGage;
    [SerializeField]
    private Image imgTimingGageFrame;
    [SerializeField]
    private Image imgTimingGageRank0;
    [SerializeField]
    private Image imgTimingGageRank1;
    [SerializeField]
    private Image imgTimingGageRank2;
    [SerializeField]
    private Image imgTimingGageRank3;
    [SerializeField]
    private GameObject objTutorialHand;
    [SerializeField]
    private Image imgTutorialHand;
    [SerializeField]
    private Image imgTutorialHandShadow;
    [SerializeField]
    private Image imgTutorialTapEffect;
    [SerializeField]
    private Image imgTutorialShuchuSen;
    [SerializeField]
    private Image imgTutorialAttackRank;
    [SerializeField]
    private Image imgTutorialChudon;
    [SerializeField]
    private Sprite sprtChudonJp;
    [SerializeField]
    private Sprite sprtChudonUs;
    [SerializeField]
    private Image imgTutorialPlayerRun;
    [SerializeField]
    private Image imgTutorialPlayerJump;
    [SerializeField]
    private GameObject objTutorialZako;
    [SerializeField]
    private Sprite spriteBackGround1;
    [SerializeField]
    private Sprite spriteBackGround2;


    [SerializeField]
    private TextMeshProUGUI txtTutorial;
    [SerializeField]
    private TextMeshProUGUI txtTutorialSubText;

    /// <summary>
    /// Taken in Start and used by closeThis to hand control back to the game scene.
    /// </summary>
    GameSceneController _gameSceneCtrl;
    /// <summary>
    /// The demo gauge sequence. It is replaced by timingGageMoveToStop once the stop flag is set.
    /// </summary>
    Sequence _gageMoveSequence;

    /// <summary>
    /// Fixed at 0.6 s per half-sweep by init, independent of the stage speed table.
    /// </summary>
    float _speed;
    /// <summary>
    /// Once true, the next time playTimingGage runs, the gauge moves to a fixed stop point instead
    /// of sweeping.
    /// </summary>
    bool _gageStop;

    /// <summary>
    /// The record currently being shown. It is null if the lookup found no record.
    /// </summary>
    MTutorialEntity _mTutorialEntity;

    void Start () {
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
    }
    
    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Resets every view element and flag so that reopening the tutorial starts from record 1.
    /// </summary>
    public void init(){
        _speed = 0.6f;
        _gageStop = false;

        // Restores the first background, which changeBackGround may have replaced on an earlier
        // run.
        imgTutorial.sprite = spriteBackGround1;

        //テキスト初期化
        btnTutorialClose.gameObject.SetActive(false);
        btnTutorialNext.gameObject.SetActive(false);
        txtTutorial.text = string.Empty;
        txtTutorialSubText.text = string.Empty;

        //画像初期化
        imgTutorialAttackRank.gameObject.SetActive(false);
        imgTutorialPlayerRun.gameObject.SetActive(true);
        imgTutorialPlayerJump.gameObject.SetActive(false);
        objTutorialZako.SetActive(true);
        objTutorialHand.SetActive(false);
        imgTutorialShuchuSen.gameObject.SetActive(false);
        imgTutorialChudon.gameObject.SetActive(false);

        //初期値
        txtTutorialTitle.text = "HOW TO PLAY";
        // English assets are the default, and the Japanese check below overrides them.
        imgTutorialChudon.sprite = sprtChudonUs;
        //日本語の場合
        if(SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP){
            txtTutorialTitle.text = "操作方法";
            imgTutorialChudon.sprite = sprtChudonJp;
        }

        //データ設定
        setTutorialData((int)SingletonMonoBehaviour<GlobalData>.Instance.localize, 1);

    }

    //チュートリアル表示
    public void dispTutorial(){
        // init must run before the animation so that _mTutorialEntity is loaded before OnComplete
        // reads its text.
        init();

        // The frame starts invisible so the tween below can fade it in.
        imgTutorialFrame.GetComponent<CanvasGroup>().alpha = 0f;
        //オブジェクトを表示
        gameObject.SetActive(true);
        this.gameObject.transform.localPosition = new Vector2(0, 0);
        imgBackGround.gameObject.SetActive(true);
        imgTutorial.gameObject.SetActive(true);

        float _interval = 0.25f;

        //フレーム動かす
        Sequence _frameSeq = DOTween.Sequence();
        // Scales the frame to 1.025 while fading it to full opacity over 0.25 s, then settles it
        // back to scale 1 over another 0.25 s.
        _frameSeq.Append(imgTutorialFrame.transform.DOScale(new Vector2(1.025f, 1.025f), _interval)).Join(DOTween.To(() => imgTutorialFrame.GetComponent<CanvasGroup>().alpha, (float alpha) => {
            imgTutorialFrame.GetComponent<CanvasGroup>().alpha = alpha;
        }, 1f, _interval)).Append(imgTutorialFrame.transform.DOScale(new Vector2(1.00f, 1.00f), _interval)).OnComplete(() => {
            // Waits 0.25 s after the frame settles, then begins typing record 1. If no record was
            // found, _mTutorialEntity is null here.
            DOVirtual.DelayedCall(0.25f, () => {
                startDispTutorialText(_mTutorialEntity.TutorialText);
            }, true);
        });
    }

    private void dispTutorialAfter(){
        DOVirtual.DelayedCall(1.00f, () => {
            //クローズボタンを表示
            btnTutorialClose.gameObject.SetActive(true);
        }, true);
    }

    /// <summary>
    /// 自分オブジェクト非表示
    /// </summary>
    public void closeThis(){
        // Hides the overlay, then notifies the game scene controller.
        gameObject.SetActive(false);
        _gameSceneCtrl.closeTutorialAfter();
    }

    //ゲージ動きのみ作成
    public void setGageMoveSequence(){
        // Same cycle as the game gauge: rise over _speed, a 0.025 s hold, fall over _speed, then
        // OnComplete calls playTimingGage, which starts the next cycle.
        _gageMoveSequence = DOTween.Sequence();
        _gageMoveSequence.Append(DOTween.To(() => imgTimingGage.fillAmount, (float fillAmount) => {
            imgTimingGage.fillAmount = fillAmount;
        }, 1f, _speed).SetEase(Ease.InSine)).AppendInterval(0.025f).Append(DOTween.To(() => imgTimingGage.fillAmount, (float fillAmount) => {
            imgTimingGage.fillAmount = fillAmount;
        }, 0f, _speed).SetEase(Ease.OutSine)).OnComplete(() => {
            //ゲージオブジェクトを表示
            playTimingGage();
        });
    }

    /// <summary>
    /// playTimingGage(true) is called from step 2. The later calls come from the sequence's own
    /// OnComplete and reuse or replace _gageMoveSequence.
    /// </summary>
    public void playTimingGage(bool setTweenSequence = false){
        if(setTweenSequence){
            setGageMoveSequence();
        }

        //オブジェクトを表示
        objTimingGage.GetComponent<CanvasGroup>().alpha = 1f;
        objTimingGage.SetActive(true);

        //最初はゲージを開始位置へ
        imgTimingGage.fillAmount = 0f;

        //ゲージ停止フラグ判定
        if(!_gageStop){
            //ゲージを動かす
            _gageMoveSequence.Restart();
        }
        else{
            // Stops at 86% fill, within a rank band, to demonstrate a good tap.
            timingGageMoveToStop(0.86f);
        }
    }

    /// <summary>
    /// タイミングゲージ移動
    /// </summary>
    /// <param name="val">停止位置</param>
    private void timingGageMoveToStop(float val){
        // Replaces the looping sequence, so after this the gauge no longer cycles.
        _gageMoveSequence = DOTween.Sequence();

        // The duration scales with the distance: 0.6 × 0.86 = 0.516 s to reach 0.86.
        float _speedVal = _speed * val;
        _gageMoveSequence.Append(DOTween.To(() => imgTimingGage.fillAmount, (float fillAmount) => {
            imgTimingGage.fillAmount = fillAmount;
        }, val, _speedVal).SetEase(Ease.InSine)).OnComplete(() => {
            //解説に進む
            handTapToEffect();
        });
    }

    /// <summary>
    /// Runs after the next button is pressed on step 2: the tap effect is hidden, and the hand
    /// slides 50 units left over 1 s before the step's text is typed.
    /// </summary>
    public void dispHand(){
        imgTutorialTapEffect.gameObject.SetActive(false);
        objTutorialHand.gameObject.SetActive(true);
        
        //手前に移動させる
        float _moveSpeed = 1.00f;
        // The target is computed from the current x, so every call moves the hand a further 50
        // units left.
        objTutorialHand.transform.DOLocalMoveX(objTutorialHand.transform.localPosition.x - 50, _moveSpeed).OnComplete(() => {
            startDispTutorialText(_mTutorialEntity.TutorialText);
        });
    }

    private void handTapToEffect(){
        // Moves the hand onto its shadow's position so it looks like it is pressing, and shows the
        // rank and tap effect at the same time.
        imgTutorialHand.transform.localPosition = imgTutorialHandShadow.transform.localPosition;
        imgTutorialAttackRank.gameObject.SetActive(true);
        imgTutorialTapEffect.gameObject.SetActive(true);

        DOVirtual.DelayedCall(0.50f, () => {
            dispTutorialNext();
        }, true);
    }

    /// <summary>
    /// Public way to set the same flag that step 3 sets.
    /// </summary>
    public void gageStop(){
        _gageStop = true;
    }

    /// <summary>
    /// 決定ボタンを押下後の背景に切り替え
    /// </summary>
    private void changeBackGround(){
        // Shows the post-tap scene: the jump sprite replaces the run sprite, the enemy object is
        // hidden in the end, and the impact text and speed lines appear.
        imgTutorialAttackRank.gameObject.SetActive(false);
        objTutorialZako.SetActive(true);

        imgTutorial.sprite = spriteBackGround2;

        imgTutorialPlayerRun.gameObject.SetActive(false);
        imgTutorialPlayerJump.gameObject.SetActive(true);
        objTutorialZako.SetActive(false);
        dispChudon();
        dispShuchuSen();
    }

    private void dispChudon(){
        imgTutorialChudon.gameObject.SetActive(true);

        float _moveY = 3f;
        float _moveTime = 0.1f;
        Vector2 _chudonPos = imgTutorialChudon.transform.localPosition;
        
        Sequence _chudonSeq = DOTween.Sequence();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_explosion");
        // The impact text bounces 3 units up and down around its start position, 0.1 s each way,
        // and loops without end.
        _chudonSeq.Append(imgTutorialChudon.transform.DOLocalMoveY(_chudonPos.y + _moveY, _moveTime)).SetEase(Ease.Linear).Append(imgTutorialChudon.transform.DOLocalMoveY(_chudonPos.y - _moveY, _moveTime)).SetEase(Ease.Linear).SetLoops(-1);
    }

    /// <summary>
    /// 集中線を表示
    /// </summary>
    private void dispShuchuSen(){
        imgTutorialShuchuSen.gameObject.SetActive(true);
    }

    private void setTutorialData(int location, int tutorialNo){
        //チュートリアルマスタから文章を取得
        MTutorialAccess _mTutorialAccess = new MTutorialAccess();
        // Takes the language enum as an int together with the tutorial number; the third key is
        // unused and passed as 0.
        List<MTutorialEntity> getList = _mTutorialAccess.selectData(
            MTutorialAccess.SELECT_PATERN.M_TUTORIAL_SELECT_BY_KEY,
            location,
            tutorialNo,
            0
        );

        //データを保持しておく
        //条件に合うチュートリアルデータがない場合はNULL
        _mTutorialEntity = getList.Count > 0 ? getList[0] : null;
    }

    /// <summary>
    /// チュートリアルテキスト表示開始
    /// </summary>
    /// <param name="dispText">表示テキスト</param>
    private void startDispTutorialText(string dispText){
        // Clears the text first, because dispTutorialText continues from the text already shown.
        txtTutorial.text = string.Empty;
        dispTutorialText(dispText);
    }
    
    /// <summary>
    /// チュートリアルメインテキスト表示
    /// </summary>
    /// <param name="dispText">表示テキスト</param>
    /// <param name="wait"><br>が連続しているかどうかを判定する。trueの場合はwait無しで処理する。</param>
    private void dispTutorialText(string dispText, bool wait = false){
        // Delay between characters: 0.02 s, or 0.05 s for Japanese.
        float _waitTime = 0.02f;
        //Ver1.5.1 - 言語がJPの場合はwaitを1テンポ遅らせる
        if(SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP){
            _waitTime = 0.05f;
        }

        // The current text is captured before the delay, and its length is the index of the next
        // character to append.
        string currentDispText = txtTutorial.text;
        DOVirtual.DelayedCall(_waitTime, () => {
            //表示テキストの文字列を取得する
            //1文字処理
            string appendStr = dispText.Substring(currentDispText.Length, 1);
            //改行判定
            bool isBreakLine = false;
            // A "<br>" tag is appended as one 4-character unit, so the tag is never shown
            // half-typed. For example, "Hi<br>Go" is typed in 5 steps: H, i, <br>, G, o.
            if(appendStr == "<" && dispText.Substring(currentDispText.Length, 4) == "<br>"){
                isBreakLine = true;
                // Replaces the single "<" with the whole tag.
                appendStr = dispText.Substring(currentDispText.Length, 4);
            }

            //テキストを表示する
            string _currentStr = currentDispText + appendStr;
            // Typing is complete when the shown text equals the source text exactly.
            txtTutorial.text = _currentStr;
            //テキストの表示が完了したかを判定する
            if(txtTutorial.text == dispText){
                // A short pause after the last character before the step logic runs.
                DOVirtual.DelayedCall(0.25f, () => {
                    //テキスト表示後の処理
                    tutorialTextDispAfter();
                }, true);
            }
            else {
                //SE再生
                //1文字ごとに再生
                if(txtTutorial.text.Length <= 1 || (txtTutorial.text.Length % 1) == 0){
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_increment_zako");   
                }

                // Recurses for the next character. Each call schedules exactly one more delayed
                // call, so the typing runs one step at a time.
                dispTutorialText(dispText, isBreakLine);
            }
        }, true);
    }

    /// <summary>
    /// チュートリアルメインテキスト表示完了後の処理
    /// </summary>
    private void tutorialTextDispAfter(){
        //Noによって処理を変更
        //tutorialTemp.xlsxのNoを参照
        
        //サブテキストを表示
        txtTutorialSubText.text = _mTutorialEntity.TutorialSubText;

        //次のチュートリアルデータを設定
        setTutorialData((int)SingletonMonoBehaviour<GlobalData>.Instance.localize, _mTutorialEntity.TutorialNo + 1);

        // The switch reads the record just loaded for the next number, not the one whose text was
        // typed.
        if(_mTutorialEntity != null){
            // For example, after record 1 is typed, record 2 is loaded and case 2 starts the gauge
            // demo.
            switch(_mTutorialEntity.TutorialNo){
                // Starts the sweeping gauge and shows the next button 0.5 s later. Pressing the
                // button leads to dispHand.
                case 2:
                    playTimingGage(true);
                    //次ボタンを表示
                    DOVirtual.DelayedCall(0.50f, () => {
                        dispTutorialNext();
                    }, true);
                    break;
                // The gauge stops at its next cycle start, and handTapToEffect then shows the next
                // button.
                case 3:
                    //ゲージストップ
                    _gageStop = true;
                    break;
                // Final step: the close button slides in after 1 s.
                case 4:
                    //クローズボタンを表示
                    DOVirtual.DelayedCall(1.00f, () => {
                        dispTutorialClose();
                    }, true);
                    break;
                default:
                    break;
            }
        }
        else {
            //クローズボタンを表示
            btnTutorialClose.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 次へボタン表示
    /// </summary>
    private void dispTutorialNext(){
        //右から左に移動しながら0→1に変化させる
        float _moveX = 15f;
        // Fade-in duration in seconds.
        float _interval = 0.25f;

        //位置調整
        btnTutorialNext.transform.localPosition = new Vector2(btnTutorialNext.transform.localPosition.x + _moveX, btnTutorialNext.transform.localPosition.y);
        //透明化
        Color btnColor = btnTutorialNext.image.color;
        // The button's current colour is discarded and replaced with transparent white.
        btnColor = new Color(1, 1, 1, 0);
        btnTutorialNext.image.color = btnColor;

        //ボタンを表示
        btnTutorialNext.gameObject.SetActive(true);

        //フレーム動かす
        Sequence _nextSeq = DOTween.Sequence();
        // Fades in while sliding back 15 units. The target x is read after the +15 shift, so the
        // button ends where it began: for example, x 100 becomes 115 and tweens back to 100.
        _nextSeq.Append(DOTween.To(
            () => btnColor,
            (Color color) => {
                btnColor = color;
                btnTutorialNext.image.color = color;
            }, new Color(1, 1, 1, 1), _interval)).Join(btnTutorialNext.transform.DOLocalMoveX(btnTutorialNext.transform.localPosition.x - _moveX, _interval));
    }

    /// <summary>
    /// 次へボタン押下時の処理
    /// </summary>
    public void tutorialNext(){
        // Hides the button and clears both texts before the next step begins.
        btnTutorialNext.gameObject.SetActive(false);
        txtTutorial.text = string.Empty;
        txtTutorialSubText.text = string.Empty;

        //テンポ開けて次の処理を実行する
        switch(_mTutorialEntity.TutorialNo){
            // Record 2: the hand slides in 0.2 s later, and its OnComplete types record 2's text.
            case 2:
                DOVirtual.DelayedCall(0.20f, () => {
                    dispHand();
                }, true);
                break;
            // Record 3: the scene switches at once, and record 3's text is typed after 0.2 s.
            case 3:
                //背景を切り替え
                changeBackGround();
                //テキストを再表示
                DOVirtual.DelayedCall(0.20f, () => {
                    startDispTutorialText(_mTutorialEntity.TutorialText);
                }, true);
                break;
            case 4:
                break;
        }
    }

    /// <summary>
    /// 閉じるボタン表示
    /// </summary>
    private void dispTutorialClose(){
        //右から左に移動しながら0→1に変化させる
        float _moveX = 15f;
        // Same slide-in and fade as the next button, applied to the close button.
        float _interval = 0.25f;

        //位置調整
        btnTutorialClose.transform.localPosition = new Vector2(btnTutorialClose.transform.localPosition.x + _moveX, btnTutorialClose.transform.localPosition.y);
        //透明化
        Color btnColor = btnTutorialClose.image.color;
        btnColor = new Color(1, 1, 1, 0);
        btnTutorialClose.image.color = btnColor;

        //ボタンを表示
        btnTutorialClose.gameObject.SetActive(true);

        //フレーム動かす
        Sequence _closeSeq = DOTween.Sequence();
        // The tween targets a local copy of the colour and writes each step to the image, so
        // btnColor keeps up with the tween.
        _closeSeq.Append(DOTween.To(() => btnColor, (Color color) => {
            btnColor = color;
            btnTutorialClose.image.color = color;
        }, new Color(1, 1, 1, 1), _interval)).Join(btnTutorialClose.transform.DOLocalMoveX(btnTutorialClose.transform.localPosition.x - _moveX, _interval));
    }
}
