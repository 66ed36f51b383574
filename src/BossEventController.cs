/*
 * Runs a boss dialogue. A bust-up image slides and fades in, a speech bubble fades in and starts
 * swaying, and then the line is typed one character at a time with a sound effect. Event rows come
 * from MBossEventAccess, keyed by boss number, situation and event number; the text comes from
 * MBossEventTextAccess, which is also keyed by location. When a line finishes, GameSceneController
 * is switched to BOSS_EVENT_NEXT tap mode. From there, checkNextBossEvent tells whether a further
 * event number exists, dispBossEvent shows it, and hiddenBossEvent slides the picture out and
 * hands control back. setBossEventContent fills _eventText and _textDispSpeed, and the typing
 * routine reads them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BossEventController : MonoBehaviour
{
    [SerializeField]
    private GameObject objGame;

    [SerializeField]
    private Image imgBossEventBustUp;

    [SerializeField]
    private TextMeshProUGUI txtEventBossNm;

    [SerializeField]
    private Image imgFukidashi;

    [SerializeField]
    private TextMeshProUGUI txtEvent;

    [SerializeField]
    private Sprite clear;

    private GameSceneController _gameSceneCtrl;
    private LocalGameData _localGameData;

    private int _location = 1;
    private int _bossNo;
    private int _currentEventNo;

    private int _situation = 1;

    private int _textDispSpeed;
    private string _eventText;
    private Vector2 _defaultBossEventBustUpPos;

    private static readonly int anim_SwayOn = Animator.StringToHash("SwayOn");

    void Awake()
    {
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
        _localGameData = objGame.GetComponent<LocalGameData>();

        // Captured in Awake, before any tween moves the image, so hiddenBossEvent can put the
        // bust-up back in its layout position.
        _defaultBossEventBustUpPos = imgBossEventBustUp.transform.localPosition;

        init();
    }
    void Start()
    {

    }

    void Update()
    {

    }

    private void init()
    {
        imgBossEventBustUp.sprite = clear;
        imgFukidashi.sprite = clear;

        txtEvent.text = string.Empty;
    }

    public void startBossEvent(int location, int bossNo, int situation)
    {
        _location = location;
        _bossNo = bossNo;
        _situation = situation;
        // Every dialogue run starts at event number 1; later numbers arrive through dispBossEvent.
        _currentEventNo = 1;

        // If this object has never been active, activating it runs Awake now, which clears the
        // sprites and text before the lines below set them.
        this.gameObject.SetActive(true);

        // The event's bust-up is set before it slides in; clear only when no event row matches.
        List<MBossEventEntity> lstEv = new MBossEventAccess().selectData(MBossEventAccess.SELECT_PATERN.M_BOSS_EVENT_SELECT_BY_KEY, _bossNo, _situation, _currentEventNo);
        imgBossEventBustUp.sprite = lstEv.Count > 0 ? getEventImg(lstEv[0].EventImgNm) : clear;

        // 各テキストとバストアップ設定
        txtEventBossNm.text = _localGameData.bossNm;
        txtEvent.text = string.Empty;

        dispEventBustUp();
    }

    private void dispEventBustUp()
    {
        // Alpha is driven through a CanvasGroup on the bust-up, so that component must be present;
        // starting at 0 makes the slide also a fade-in.
        imgBossEventBustUp.GetComponent<CanvasGroup>().alpha = 0;
        imgBossEventBustUp.gameObject.SetActive(true);

        // Slides to local x -30 over 0.25 s; Join runs the alpha tween from 0 to 1 in parallel
        // with the move.
        float x = -1 * 30f;
        float dispMoveTime = .25f;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(imgBossEventBustUp.transform.DOLocalMoveX(x, dispMoveTime).SetEase(Ease.Linear))
            .Join(
            DOTween.To(
                () => imgBossEventBustUp.GetComponent<CanvasGroup>().alpha,
                alpha => imgBossEventBustUp.GetComponent<CanvasGroup>().alpha = alpha,
                1.0f,
                dispMoveTime))
            .OnComplete(() =>
            {
                bossEventDispAnimAfter();
            });
    }

    /// <summary>
    /// AnimationController
    /// </summary>
    public void bossEventDispAnimAfter()
    {
        // Loads the bubble sprite, text colour and _eventText before the bubble appears, so the
        // typed line belongs to _currentEventNo.
        setBossEventContent();

        //  吹き出し
        imgFukidashi.color = new Color(1f, 1f, 1f, 0f);
        imgFukidashi.gameObject.SetActive(true);

        // 吹き出しをフェードイン
        DOTween.To(
            () => imgFukidashi.color,
            color => imgFukidashi.color = color,
            new Color(1f, 1f, 1f, 1f),
            .45f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                // Swayアニメを開始する
                imgFukidashi.GetComponent<Animator>().SetBool(anim_SwayOn, true);

                // 0.3秒後にテキスト開始
                DOVirtual.DelayedCall(.30f, () =>
                {
                    startDispBossEventText(_eventText);
                }, true);
            });

    }

    /// <summary>
    /// 「次へ」ボタンを押した後の動作
    /// </summary>
    public void dispBossEvent(int eventNo)
    {
        // Unlike startBossEvent, there is no slide-in or bubble fade; only the content and the
        // typing restart.
        _currentEventNo = eventNo;
        setBossEventContent();
        startDispBossEventText(_eventText);
    }

    /// <summary>
    /// 文言と再度開のアニメ設定
    /// </summary>
    public void setBossEventContent()
    {
        MBossEventAccess mBossEventAccess = new MBossEventAccess();
        List<MBossEventEntity> lstEv = mBossEventAccess.selectData(MBossEventAccess.SELECT_PATERN.M_BOSS_EVENT_SELECT_BY_KEY, _bossNo, _situation, _currentEventNo);
        // When no event row matches, nothing is reassigned, and the previous images, speed and
        // _eventText stay as they were.
        if (lstEv.Count > 0)
        {

            _textDispSpeed = lstEv[0].TextDispSpeed;

            // 画像
            imgBossEventBustUp.sprite = getEventImg(lstEv[0].EventImgNm);
            // 吹き出し
            imgFukidashi.sprite = getFukidashi(lstEv[0].FukidashiType);

            // 吹き出しのタイプから文言色を決定
            setEventTextColor(lstEv[0].FukidashiType);

            // テキストはM_Boss_Event_Textから取ってくる
            MBossEventTextAccess mBossEventTextAccess = new MBossEventTextAccess();
            // Text rows add _location to the key, so the same event can carry different text for
            // each location.
            List<MBossEventTextEntity> lstText = mBossEventTextAccess.selectData(MBossEventTextAccess.SELECT_PATERN.M_BOSS_EVENT_TEXT_SELECT_BY_KEY, _location, _bossNo, _situation, _currentEventNo);
            if (lstText.Count > 0)
            {
                _eventText = lstText[0].EventText;
            }
        }
    }

    /// <summary>
    /// テキスト表示開始
    /// </summary>
    /// <param name="eventText"></param>
    private void startDispBossEventText(string eventText)
    {
        // 初期化
        txtEvent.text = string.Empty;

        dispBossEventText(eventText);
    }

    private void dispBossEventText(string dispText, bool wait = false)
    {
        // Default delay per character; it is kept when _textDispSpeed is not 1, 2 or 3.
        float waitTime = 0.05f;

        // ローカライズの影響
        if (GlobalData.Instance.localize == GlobalData.LOCALIZE.JP)
        {
            // Speeds 1 to 3 set the delay per character (smaller for non-JP text, below); any
            // other value keeps 0.05s.
            switch (_textDispSpeed)
            {
                case 1:
                    waitTime = 0.085f;
                    break;
                case 2:
                    waitTime = 0.050f;
                    break;
                case 3:
                    waitTime = 0.035f;
                    break;
            }
        }
        else
        {
            switch (_textDispSpeed)
            {
                case 1:
                    waitTime = 0.030f;
                    break;
                case 2:
                    waitTime = 0.020f;
                    break;
                case 3:
                    waitTime = 0.012f;
                    break;
            }
        }

        // wait is true only for the call made right after a "<br>" was appended. It adds a pause
        // of 0.4 s for JP text or 0.085 s otherwise before the next character.
        if(wait)
        {
            if (GlobalData.Instance.localize == GlobalData.LOCALIZE.JP)
            {
                waitTime += .4f;
            }
            else
            {
                waitTime += .085f;
            }
        }

        // The length of the text shown so far is the index of the next character in dispText, so
        // only this routine should write txtEvent while a line is typing.
        var currentDispText = txtEvent.text;

        // The final true makes the delay ignore Time.timeScale, so typing continues even when the
        // game's time scale is zero.
        DOVirtual.DelayedCall(waitTime, () =>
        {
            // テキストに文字を１文字ずつ追加して格納
            string dispString = dispText.Substring(currentDispText.Length, 1);

            bool isWait = false;

            if (dispString == "<")
            {
                // A "<br>" tag is appended as one four-character step, so the line break never
                // appears half-typed.
                if(dispText.Substring(currentDispText.Length, 4) == "<br>")
                {
                    // ウェイトする
                    isWait = true;
                    
                    dispString = dispText.Substring(currentDispText.Length, 4);

                }

            }
            var txt = currentDispText + dispString;
            // txtに代入
            txtEvent.text = txt;


            // Typing ends when the shown text equals dispText exactly; 0.25 s later the tap mode
            // switches to BOSS_EVENT_NEXT.
            if (txtEvent.text == dispText)
            {
                // 終了までの時間を少し待ってから呼び出し
                DOVirtual.DelayedCall(.25f, () =>
                {
                    bossEventDispAfter();
                }, true);
            }
            else
            {
                if (txtEvent.text.Length <= 1 || txtEvent.text.Length % 1 == 0)
                {
                    // 文字送りSE
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_increment_zako", 0f);
                }
                // Each character schedules the next through a delayed call, so the line types as a
                // chain of callbacks rather than a loop.
                dispBossEventText(dispText, isWait);
            }
        }, true);

    }

    private Sprite getFukidashi(int fukidashiType)
    {
        Sprite spt = null;

        string path = "Images/Event/";
        string fileNm = string.Empty;

        // Bubble types 1, 2 and 3 map to the A, B and C sprites.
        switch (fukidashiType)
        {
            case 1:
                fileNm = "FukidashiA";
                break;
            case 2:
                fileNm = "FukidashiB";
                break;
            case 3:
                fileNm = "FukidashiC";
                break;
        }

        spt = Resources.Load<Sprite>(path + fileNm);

        return spt;
    }

    private Sprite getEventImg(string imgNm)
    {
        Sprite spt;

        string path = "Images/BustUp/";

        spt = Resources.Load<Sprite>(path + imgNm);

        return spt;
    }

    private void setEventTextColor(int fukidashiType)
    {
        Color setColor;
        // Type 2 gives red text and types 1 and 3 give black; any other type returns and keeps the
        // previous colour.
        switch (fukidashiType)
        {
            case 1:
                setColor = Color.black;
                break;
            case 2:
                setColor = Color.red;
                break;
            case 3:
                setColor = Color.black;
                break;
            default:
                return;
        }
        txtEvent.color = setColor;
    }

    /// <summary>
    /// ImageのScript「BossEventController」から呼び出し
    /// </summary>
    public void hiddenBossEvent()
    {
        // The bubble is hidden at once, while the bust-up fades out over 0.25 s.
        imgFukidashi.gameObject.SetActive(false);

        // 右へスライド
        float x = imgBossEventBustUp.transform.localPosition.x - _defaultBossEventBustUpPos.x;
        float dispMoveTime = .25f;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(imgBossEventBustUp.transform.DOLocalMoveX(x, dispMoveTime).SetEase(Ease.Linear))
             .Join(
                DOTween.To(
                    () => imgBossEventBustUp.GetComponent<CanvasGroup>().alpha,
                    alpha => imgBossEventBustUp.GetComponent<CanvasGroup>().alpha = alpha,
                    0f,
                    dispMoveTime)
            )
            .OnComplete(() =>
            {
                imgBossEventBustUp.gameObject.SetActive(false);

                // Resetting to the recorded position lets the next dispEventBustUp slide in from
                // the same starting place.
                imgBossEventBustUp.gameObject.transform.localPosition = _defaultBossEventBustUpPos;

                // Called only after the fade completes, so the scene resumes once the bust-up is
                // fully hidden.
                _gameSceneCtrl.hiddenBossEventAfterTran();
            });
    }

    public bool checkNextBossEvent(int eventNo)
    {
        // True when an event row exists for eventNo under the current boss and situation; the text
        // table is not checked.
        bool isDisp = false;

        MBossEventAccess mBossEventAccess = new MBossEventAccess();
        List<MBossEventEntity> lstEv = mBossEventAccess.selectData(MBossEventAccess.SELECT_PATERN.M_BOSS_EVENT_SELECT_BY_KEY, _bossNo, _situation, eventNo);
        if (lstEv.Count > 0)
        {
            isDisp = true;
        }

        return isDisp;
    }

    public void bossEventDispAfter()
    {
        // Switching the tap mode lets the player's next tap advance or close the dialogue.
        _gameSceneCtrl.setScreenTapMode(GameSceneController.SCREEN_TAP_MODE.BOSS_EVENT_NEXT);
    }

    public int getCurrentEventNo()
    {
        return _currentEventNo;
    }
}
