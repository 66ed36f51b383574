using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// ボス登場画面 コントローラー
/// </summary>
public class AppearBossController : MonoBehaviour {

    /// <summary>
    /// ユーティリティオブジェクト
    /// </summary>
	[SerializeField]    private GameObject          objUtil;
    /// <summary>
    /// ボスアイキャッチ画像
    /// </summary>
	[SerializeField]    private Image               imgBossBustUp;
    /// <summary>
    /// ボス名
    /// </summary>
	[SerializeField]    private TextMeshProUGUI     txtAppearBossNm;

    /// <summary>
    /// キープスプライト操作クラス
    /// </summary>
    private SpriteChache _spriteChache;

	/// <summary>
	/// The cache is taken in Awake because init deactivates this object in Start, and later calls
	/// need it ready.
	/// </summary>
	void Awake() {
        _spriteChache   = objUtil.GetComponent<SpriteChache>( );

	}

    // Use this for initialization
    void Start () {
        // Clears the bust-up image and the name, then hides the screen until
        // dispAppearBossContent.
        init();
    }
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// 初期化
    /// </summary>
    private void init()
    {
        // 画像をNULLに
        imgBossBustUp.sprite    = null;
        // Cleared so a previous boss name is never visible when the screen is shown again.
        txtAppearBossNm.text    = string.Empty;
        // 非表示
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// ボス登場画面 表示
    /// </summary>
    /// <param name="bossNo">ボス番号</param>
    /// <param name="bossNm">ボス名</param>
    public void dispAppearBossContent(int bossNo, string bossNm)
    {
        // コンテンツを表示
        setAppearBossContent(bossNo, bossNm);
        // ゲームオブジェクトを表示
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// ボス登場画面 表示コンテンツをセット
    /// </summary>
    /// <param name="bossNo">ボス番号</param>
    /// <param name="bossNm">ボス名</param>
    private void setAppearBossContent(int bossNo, string bossNm)
    {
        // ボス画像
        imgBossBustUp.sprite        = _spriteChache.getBossBustUpSprite(bossNo);
        // ボスアイキャッチ 位置
        setBossBustUpPos(bossNo);
        // ボス名前セット
        txtAppearBossNm.text        = bossNm;
    }

    /// <summary>
    /// ボスBustUp 画像位置調整
    /// </summary>
    /// <param name="bossNo">ボス番号</param>
    private void setBossBustUpPos(int bossNo)
    {
        // Per-boss offsets of the bust-up image; numbers outside 1-8 keep the previous position.
        switch(bossNo)
        {
            // JAZAKAM
            case 1:
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(0,-50);
            break;

            // ゴンドラ
            case 2:
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(52,-50);
            break;

            // SKY BASE
            case 3:
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(52,-35);
            break;

            // スピードドルフィン
            case 4:
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(65,-30);
            break;

            // 魂消
            case 5:
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(5,-50);
            break;

            // FUNBARI
            case 6:
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(20,-30);
            break;

            // 言っちゃ
            case 7:
                // Bosses 7 and 8 share the same offset.
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(42,-25);
            break;

            // 言っちゃ
            case 8:
                imgBossBustUp.gameObject.transform.localPosition          = new Vector2(42,-25);
             break;
            default:
                 break;
        }
    }
}
