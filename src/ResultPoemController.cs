/*
 * Shows the result poem. Awake clears the mask, effect and text, and startDispResultPoem sets
 * DispSplash on the serialized animator. dispResultPoem loads the sprite named by
 * LocalGameData.dispResultPoemImgNm into both the mask and the effect Image. It tints them red
 * when every attack was VERY_GOOD, and white otherwise, then sets DispPoem. dispResultPoemAfter
 * adds the English poem text for any non-JP localize, sliding and fading it in. It then returns
 * control through GameSceneController.dispResultPoemAfterTran.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ResultPoemController : MonoBehaviour {
    [SerializeField] private Image[] imgResultPoemSplash;
    [SerializeField] private Image imgResultPoemMask;
    [SerializeField] private Image imgResultPoemInner;
    [SerializeField] private Image imgResultPoemEffect;
    [SerializeField] private GameObject objPoemText;
    [SerializeField] private TextMeshProUGUI txtPeomText;
    [SerializeField] private GameObject objUtil;
    [SerializeField] private GameObject objGame;

    private SpriteChache _spriteChache;
    private GameSceneController _gameSceneCtrl;
    private LocalGameData _localGameData;

    [SerializeField] private Animator animator;
    private static readonly int anim_DispSplash = Animator.StringToHash("DispSplash");
    private static readonly int anim_DispPoem = Animator.StringToHash("DispPoem");

    private void Awake() {
        _spriteChache = objUtil.GetComponent<SpriteChache>();
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
        _localGameData = objGame.GetComponent<LocalGameData>();
        // Clearing here, before any display, means the poem Images start with the getClear sprite
        // and an empty text.
        initDisp();
    }

    private void Start() {
    }

    private void Update() {
    }

    // ----- 詩の初期化
    public void initDisp() {
        // Activates the object as well as resetting it, so calling this also makes the poem root
        // visible.
        gameObject.SetActive(true);
        // 詩
        objPoemText.SetActive(false);
        txtPeomText.text = string.Empty;
        imgResultPoemMask.sprite = _spriteChache.getClear();
        imgResultPoemEffect.sprite = _spriteChache.getClear();
    }
    
    // ----- 詩の表示 
    public void startDispResultPoem() {
        gameObject.SetActive(true);
        // 詩のマスク画像
        animator.SetBool(anim_DispSplash, true);
    }

    public void dispResultPoemBase() {
        // This uses the Animator found on this GameObject, not the serialized animator field that
        // startDispResultPoem uses.
        gameObject.GetComponent<Animator>().SetBool(anim_DispSplash, true);
    }

    public void dispResultPoem() {
        // 詩画像の表示
        imgResultPoemMask.sprite = getResultPoemSprite();
        // The effect Image reuses the mask sprite, so both always show the same poem.
        imgResultPoemEffect.sprite = imgResultPoemMask.sprite;
        // オールベリーグッドの演出
        if (_localGameData.allVeryGood) {
            // Red marks an all-VERY_GOOD run. The inner Image gets the same tint as the effect.
            imgResultPoemEffect.color = new Color(1f, 0f, 0f);
            imgResultPoemInner.color = new Color(1f, 0f, 0f);
        } else {
            imgResultPoemEffect.color = new Color(1f, 1f, 1f);
            imgResultPoemInner.color = new Color(1f, 1f, 1f);
        }
        // 詩のマスク画像
        animator.SetBool(anim_DispPoem, true);
    }
    
    // ---- 詩画像 -------
    private Sprite getResultPoemSprite() {
        const string poemPath = "Images/ResultPoem/WhiteText/";
        // The name comes from dispResultPoemImgNm. If Resources finds no sprite at that path, the
        // mask receives null.
        var sprite = Resources.Load <Sprite>(poemPath + _localGameData.dispResultPoemImgNm);
        return sprite;
    }

    public void dispResultPoemSplashAfter() {
        dispResultPoem();
    }
    
    // ----- 詩のSEを鳴らす
    public void playPoemSe() {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_poem");
    }
    
    public void dispResultPoemAfter() {
        // JP players see only the image. All other languages get the text overlay as well.
        if (SingletonMonoBehaviour<GlobalData>.Instance.localize != GlobalData.LOCALIZE.JP) {
            dispPoemText();
        }
        _gameSceneCtrl.dispResultPoemAfterTran();
    }
    
    // ------ 詩の文章をテキストでTMPで表示 -----
    private void dispPoemText() {
        objPoemText.GetComponent<CanvasGroup>().alpha = 0;
        objPoemText.SetActive(true);
        // ----- 詩の文章
        var mPoemLocalizeAccess = new MResultPoemLocalizeAccess();
        // This looks up the US entry for the current poem. When no row comes back, the text
        // object is hidden, but the fade still runs.
        var mPoemLocalizeList = mPoemLocalizeAccess.selectData(MResultPoemLocalizeAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_BY_KEY, 
            _localGameData.mResultPoemEntity.PoemNo, (int)GlobalData.LOCALIZE.US
        );
        if (mPoemLocalizeList.Count > 0) {
            txtPeomText.text = mPoemLocalizeList[0].PoemText;
        } else {
            txtPeomText.gameObject.SetActive(false);
        }
        
        // -------- 詩の文章をフェードインで表示 -----
        var seqDispText = DOTween.Sequence();
        // The text is moved 20 units right and then slides back over 0.75 s while its CanvasGroup
        // fades from 0 to 1, so it ends at its original x.
        var width = 20;
        var duration = .75f;
        objPoemText.transform.localPosition = new Vector2(
                objPoemText.transform.localPosition.x + width,
                objPoemText.transform.localPosition.y
            );
        seqDispText.Append(
                objPoemText.transform.DOLocalMoveX(
                    objPoemText.transform.localPosition.x - width, duration)
            ).Join(DOTween.To(
                    () => objPoemText.GetComponent<CanvasGroup>().alpha, // Getter（取得）
                    (alpha) => objPoemText.GetComponent<CanvasGroup>().alpha = alpha, // Setter（設定）
                    1, // 最終的な値
                    duration
                )
            );
    }
}
