/*
 * Spawns a boss prefab after a delay and animates its HP gauge. bossAppear stores the boss number
 * and sets both current and max HP, then a DOVirtual delayed call loads the prefab from Resources
 * and parents it under this object. startDispBossHp sets a target fill ratio of afterHp/maxHp.
 * While _hpGageAnimNow is true, Update moves the displayed fill toward that target each frame;
 * when it arrives, the damage gauge fades, takes the new fill and reports to GameSceneController
 * whether the gauge grew. damage and bossClash forward to the spawned boss's BossAnimation, so
 * they depend on instantiateBoss having run.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossController : MonoBehaviour
{
    private GameObject _objBoss;

    [SerializeField]
    private GameObject objBossHp;

    [SerializeField]
    private GameObject imgBossHpGage;

    [SerializeField]
    private GameObject imgBossHpDamageGage;

    private bool _hpGageAnimNow = false;
    private float _dispHpFillAmount;
    private float _afterHpFillAmount;
    /// <summary>
    /// Fill removed per frame while shrinking, so speed follows the frame rate; for example, going
    /// from 1.0 to 0.5 shows 0.52 on frame 16 and snaps to 0.5 on frame 17.
    /// </summary>
    private const float FILL_AMOUNT_UPD_VAL = .03f;
    /// <summary>
    /// Fill added per frame while growing, so an empty gauge takes about 50 frames to reach 1.0.
    /// </summary>
    private const float FILL_AMOUNT_UPD_PLUS_VAL = .02f;

    [SerializeField]
    private GameObject imgBossHpDamageGageInner;

    public int currentHp;
    public int maxHp;

    private int _bossNo;
    private Vector2 _bossAppearPos;

    private Color _defultHpColor;

    private bool _isGagePlus = false;

    void Awake()
    {
        // Applied as localPosition before the boss is reparented with worldPositionStays false, so
        // the boss sits at (5, 0) relative to this object.
        _bossAppearPos = new Vector2(5f, 0f);
    }

    void Start()
    {
        _defultHpColor = imgBossHpDamageGageInner.GetComponent<Image>().color;
    }

    void Update()
    {
        if (_hpGageAnimNow)
        {
            dispBossHp();
        }
    }

    /// <summary>
    /// Boss出現
    /// </summary>
    /// <param name="bossNo"></param>
    public void bossAppear(int bossNo, int bossMaxHp, float wait)
    {
        _bossNo = bossNo;
        maxHp = bossMaxHp;
        currentHp = bossMaxHp;

        // The wait is in seconds. Boss number and HP are stored at once, so gauge code can use
        // maxHp before the boss object exists.
        DOVirtual.DelayedCall(wait, () =>
        {
            instantiateBoss();
        });
    }
    private void instantiateBoss()
    {
        GameObject prefabBoss = getBossObjectPrfb(_bossNo);

        // bossNo must be 1 to 8, because getBossObjectPrfb returns null for any other value.
        _objBoss = Instantiate(prefabBoss) as GameObject;
        _objBoss.transform.localPosition = _bossAppearPos;

        // 名前の変更(Clone外し)
        _objBoss.name = prefabBoss.name;

        // 指定の親要素に変更
        _objBoss.transform.SetParent(this.gameObject.transform, false);
    }

    private GameObject getBossObjectPrfb(int bossNo)
    {
        GameObject objPrfb = null;

        string path = "Prefabs/Boss/";
        string dir = string.Empty;
        switch (bossNo)
        {
            case 1:
                // Boss 1 switches to the "ObjBoss1x" prefab when GlobalData.Instance.bug is set;
                // every other number maps directly to "ObjBoss" plus the number.
                if (!GlobalData.Instance.bug)
                {
                    dir = "ObjBoss1";
                }
                else
                {
                    dir = "ObjBoss1x";
                }
                break;
            case 2:
                dir = "ObjBoss2";
                break;
            case 3:
                dir = "ObjBoss3";
                break;
            case 4:
                dir = "ObjBoss4";
                break;
            case 5:
                dir = "ObjBoss5";
                break;
            case 6:
                dir = "ObjBoss6";
                break;
            case 7:
                dir = "ObjBoss7";
                break;
            case 8:
                dir = "ObjBoss8";
                break;
            default:
                Debug.Log("Bossオブジェクトの取得に失敗しました");
                return null;
        }
        objPrfb = Resources.Load<GameObject>(path + dir);

        return objPrfb;
    }

    /// <summary>
    /// HPゲージの初期化
    /// </summary>
    public void initBossHpGage()
    {
        // Clears both the displayed and the target ratios as well as both images, so the next
        // startDispBossHp grows the gauge from empty.
        _dispHpFillAmount = 0f;
        _afterHpFillAmount = 0f;

        imgBossHpGage.GetComponent<Image>().fillAmount = 0f;
        imgBossHpDamageGage.GetComponent<Image>().fillAmount = 0f;
    }

    /// <summary>
    /// ゲージ表示
    /// </summary>
    /// <param name="afterHp"></param>
    public void startDispBossHp(int afterHp)
    {
        objBossHp.SetActive(true);
        // 赤ゲージの色を変更しておく
        imgBossHpDamageGage.GetComponent<Image>().color = Color.white;

        // Animation starts from whatever the image currently shows, so a call made mid-animation
        // continues from the partly moved bar.
        _dispHpFillAmount = imgBossHpGage.GetComponent<Image>().fillAmount;

        // Cast before dividing so the ratio is fractional; for example, afterHp 30 with maxHp 120
        // gives a target of 0.25.
        _afterHpFillAmount = (float)afterHp / maxHp;

        // ゲージが増える場合のフラグをオンに
        _isGagePlus = _dispHpFillAmount < _afterHpFillAmount ? true : false;

        // ゲージのアニメフラグをON
        _hpGageAnimNow = true;
    }

    /// <summary>
    /// ボスHPゲージ表示
    /// </summary>
    private void dispBossHp()
    {
        if (!_isGagePlus)
        {
            _dispHpFillAmount -= FILL_AMOUNT_UPD_VAL;
            // The comparison runs after the step, so the bar never passes the target; on the final
            // frame the exact target is written and the animation ends.
            if (_afterHpFillAmount < _dispHpFillAmount)
            {
                imgBossHpGage.GetComponent<Image>().fillAmount = _dispHpFillAmount;
            }
            else
            {
                imgBossHpGage.GetComponent<Image>().fillAmount = _afterHpFillAmount;

                _hpGageAnimNow = false;
            }
        }
        else
        {
            _dispHpFillAmount += FILL_AMOUNT_UPD_PLUS_VAL;

            // float値同士の比較で出来たら検知できない(小数点までは合わないので)
            if (_afterHpFillAmount > _dispHpFillAmount)
            {
                imgBossHpGage.GetComponent<Image>().fillAmount = _dispHpFillAmount;
            }
            else
            {
                imgBossHpGage.GetComponent<Image>().fillAmount = _afterHpFillAmount;

                _hpGageAnimNow = false;
            }
        }

        // HPゲージの色を変更判定
        if (maxHp / 4 >= currentHp)
        {
            imgBossHpDamageGageInner.GetComponent<Image>().color = new Color(1f, 0.5f, 0f);
        }

        // フラグをOFFにして
        if (!_hpGageAnimNow)
        {
            // Runs once, on the frame the animation ends; after that Update no longer calls
            // dispBossHp.
            hiddenDamageGage(_afterHpFillAmount);
        }
    }

    /// <summary>
    /// 赤ゲージをフェードアウト
    /// </summary>
    private void hiddenDamageGage(float afterFillAmount)
    {
        // The damage gauge was set to white in startDispBossHp, so each gauge change shows a white
        // bar that fades to clear over one second before taking the new fill.
        Image imgDamage = imgBossHpDamageGage.GetComponent<Image>();
        DOTween.To(
            () => imgDamage.color,
            color => imgDamage.color = color,
            Color.clear,
            1f
        ).OnComplete(() =>
        {
            // ゲージの減った方！
            imgBossHpDamageGage.GetComponent<Image>().fillAmount = afterFillAmount;
            var gameSceneCtrl = GameObject.Find("ObjGame").GetComponent<GameSceneController>();
            gameSceneCtrl.dispBossHpGageAfterTran(_isGagePlus);
        });
    }

    /// <summary>
    /// 指定時間待ってから呼び出し
    /// </summary>
    /// <param name="wait"></param>
    /// <returns></returns>
    public IEnumerator damage(float wait)
    {
        // Coroutine, so callers start it with StartCoroutine; _objBoss must still exist when the
        // wait ends.
        yield return new WaitForSeconds(wait);

        _objBoss.GetComponent<BossAnimation>().changeToDamage();
    }

    /// <summary>
    /// ボス爆発
    /// </summary>
    public void bossClash()
    {
        // _objBoss is assigned only in instantiateBoss, which runs after the delay given to
        // bossAppear.
        _objBoss.GetComponent<BossAnimation>().changeToClash();
    }

    /// <summary>
    /// ボスのHpゲージの色を元に戻す(現在オレンジになるのはボス5戦目の攻撃時のみ)
    /// </summary>
    public void setDefaultColorToHpGage()
    {
        // _defultHpColor is captured in Start, before any orange change, so this restores the
        // colour set on the image in the scene.
        imgBossHpDamageGageInner.GetComponent<Image>().color = _defultHpColor;
    }

    public void dispObjBossHp(bool isDisp)
    {
        objBossHp.SetActive(isDisp);
    }
}
