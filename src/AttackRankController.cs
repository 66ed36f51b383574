using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 攻撃ランク コントローラ BOO NICE GOOD VeryGood
/// </summary>
public class AttackRankController : MonoBehaviour {

    /// <summary>
    /// ユーティリティオブジェクト
    /// </summary>
	[SerializeField]    private GameObject                  objUtil;
    /// <summary>
    /// ランク スプライト 画像
    /// </summary>
	[SerializeField]    private Image                       imgAttackRank;
    /// <summary>
    /// ランク スプライト 皮衣格 画像
    /// </summary>
	[SerializeField]    private Image                       imgAttackRankEffect;
    /// <summary>
    /// ランク スプライト Missオブジェクト
    /// </summary>
	[SerializeField]    private GameObject                  objMadScorePlus;
    /// <summary>
    /// PLUS スプライト 画像
    /// </summary>
	[SerializeField]    private Image                       imgPlusScorePlus;
    /// <summary>
    /// ランク スプライト １の位(左) 画像
    /// </summary>
	[SerializeField]    private Image                       imgPlusScoreN___;
    /// <summary>
    /// ランク スプライト ２の位(左) 画像
    /// </summary>
	[SerializeField]    private Image                       imgPlusScore_N__;
    /// <summary>
    /// ランク スプライト ３の位(左) 画像
    /// </summary>
	[SerializeField]    private Image                       imgPlusScore__N_;
    /// <summary>
    /// ランク スプライト ４の位(左) 画像
    /// </summary>
	[SerializeField]    private Image                       imgPlusScore___N;
    /// <summary>
    /// クリアスプライト
    /// </summary>
    [SerializeField]    private Sprite                      clearSprite;
    /// <summary>
    /// ランク BOOスプライト
    /// </summary>
    [SerializeField]    private Sprite                      rankBooSprite;
    /// <summary>
    /// ランク NICEスプライト
    /// </summary>
    [SerializeField]    private Sprite                      rankNiceSprite;
    /// <summary>
    /// ランク GOODスプライト
    /// </summary>
    [SerializeField]    private Sprite                      rankGoodSprite;
    /// <summary>
    /// ランク VeryGoodスプライト
    /// </summary>
    [SerializeField]    private Sprite                      rankVeryGoodSprite;

    /// <summary>
    /// 共通ユーティリティ
    /// </summary>
    private CommonUtil                                      _commonUtil;
    /// <summary>
    /// キープスプライト操作クラス
    /// </summary>
    private SpriteChache                                    _spriteChache;
    /// <summary>
    /// アニメーション
    /// </summary>
    private Animator                                        _animator;

    /// <summary>
    /// References are cached in Awake so startDisp works even if it is called the same frame the
    /// object is activated.
    /// </summary>
    void Awake() {
        _commonUtil             = objUtil.GetComponent<CommonUtil>( );
        _spriteChache           = objUtil.GetComponent<SpriteChache>( );
        _animator               = this.gameObject.GetComponent<Animator>();
    }

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// 初期化
    /// </summary>
    public void initDisp()
    {
        // 非表示
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// アタックランク 開始
    /// </summary>
    /// <param name="attackRank">ランク</param>
    /// <param name="score">スコア</param>
    /// <param name="dispScore">PLUSを表示するかどうか true: 表示する false: 表示しない</param>
    public void startDisp(LocalGameData.ATTACK_RANK attackRank,int score, bool dispScore = true)
    {
        // 表示
        this.gameObject.SetActive(true);
        // ＋の後のスコア 表示を変更する
        setPlusScoreNum(dispScore ? score : 0);

        // スプライト変更
        setSprite(attackRank);

        // 表示アニメーション開始
        _animator.SetBool(anim_DispAttackRank,true);
    }

    /// <summary>
    /// 表示アニメーション終了後 処理
    /// </summary>
    public void dispAfter()
    {
        // Resets the flag so the next startDisp can replay the display animation.
        _animator.SetBool(anim_DispAttackRank, false);
    }

    /// <summary>
    /// ランク スプライト変更
    /// </summary>
    /// <param name="attackRank"></param>
    private void setSprite(LocalGameData.ATTACK_RANK attackRank)
    {
        // Both the main image and the effect image get the same sprite; an unknown rank keeps the
        // last sprites.
        switch(attackRank)
        {
            // The second image uses the same sprite for its effect layer.
            case LocalGameData.ATTACK_RANK.BOO:
                imgAttackRank.sprite        = rankBooSprite;
                imgAttackRankEffect.sprite  = rankBooSprite;
                break;

            case LocalGameData.ATTACK_RANK.NICE:
                imgAttackRank.sprite        = rankNiceSprite;
                imgAttackRankEffect.sprite  = rankNiceSprite;
                break;

            case LocalGameData.ATTACK_RANK.GOOD:
                imgAttackRank.sprite        = rankGoodSprite;
                imgAttackRankEffect.sprite  = rankGoodSprite;
                break;

            case LocalGameData.ATTACK_RANK.VERY_GOOD:
                imgAttackRank.sprite        = rankVeryGoodSprite;
                imgAttackRankEffect.sprite  = rankVeryGoodSprite;
                break;
            
            default:
            break;
        }
    }

    /// <summary>
    /// "ランク＋" の”＋”後の数字を表示
    /// </summary>
    /// <param name="score"></param>
     public void setPlusScoreNum(int score){
        // スコアが0の場合
        if(score <= 0)
        {
            // Zero or negative scores hide the plus sign and all four digits.
            imgPlusScorePlus.gameObject.SetActive(false);
            imgPlusScoreN___.sprite         =   clearSprite;
            imgPlusScore_N__.sprite         =   clearSprite;
            imgPlusScore__N_.sprite         =   clearSprite;
            imgPlusScore___N.sprite         =   clearSprite;
        }else{
            // スプライトにセット
            int _numSen           = _commonUtil.getDigitNum(CommonUtil.DIGIT._____N___ , score );
            // Only four digits are shown, so scores above 9999 lose their higher digits on screen.
            int _numHyaku         = _commonUtil.getDigitNum(CommonUtil.DIGIT.______N__ , score );
            int _numJuu           = _commonUtil.getDigitNum(CommonUtil.DIGIT._______N_ , score );
            int _numIchi          = _commonUtil.getDigitNum(CommonUtil.DIGIT.________N , score );
            // Leading zeros are drawn as digit sprites.
            imgPlusScorePlus.gameObject.SetActive(true);
            imgPlusScoreN___.sprite      =   _spriteChache.getClashNumSprite(_numSen);
            imgPlusScore_N__.sprite      =   _spriteChache.getClashNumSprite(_numHyaku);
            imgPlusScore__N_.sprite      =   _spriteChache.getClashNumSprite(_numJuu);
            imgPlusScore___N.sprite      =   _spriteChache.getClashNumSprite(_numIchi);
        }
    }
    
    /// おまじない
    /// Animator Hash
    private static readonly int anim_DispAttackRank = Animator.StringToHash("DispAttackRank");


}
