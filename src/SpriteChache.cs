/*
 * Loads sprites once in Awake from Resources. It loads ten digit sprites each for the score and
 * clash displays, plus one bust-up per boss in the boss master list. Each getter returns the
 * serialized spriteClear when its index is out of range. Any slot whose load failed holds null.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteChache : MonoBehaviour
{
    [SerializeField]
    private Sprite spriteClear = null;

    //スコア表示用
    private Sprite[] spriteScoreNum;

    //撃破数表示用
    private Sprite[] spriteClashNum;

    //ボスバストアップ
    private Sprite[] spriteBossBustUp;


    void Awake()
    {
        initScoreNumSprite();
        initClashNumSprite();
        initBossBustUp();
    }


    // Use this for initialization
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
    }

    public Sprite getClear()
    {
        return this.spriteClear;
    }

    private void initScoreNumSprite()
    {
        // Slot i holds the sprite for digit i. A failed load leaves that slot null and only writes
        // a log line.
        this.spriteScoreNum = new Sprite[10];

        string spriteRoot = "Images/Num/ScoreNum/";
        string spriteName = string.Empty;
        Sprite sprite = null;
        for (int i = 0; i < 10; i++)
        {
            spriteName = "ScoreNum" + i;
            sprite = Resources.Load<Sprite>(spriteRoot + spriteName);

            if (sprite != null)
            {
                this.spriteScoreNum[i] = sprite;
            }
            else
            {
                Debug.Log(spriteRoot + spriteName + "の読み込みに失敗しました");
            }
        }

    }

    private void initClashNumSprite()
    {
        this.spriteClashNum = new Sprite[10];

        string spriteRoot = "Images/Num/ClashNum/";
        string spriteName = string.Empty;
        Sprite sprite = null;
        for (int i = 0; i < 10; i++)
        {
            spriteName = "ClashNum" + i;
            sprite = Resources.Load<Sprite>(spriteRoot + spriteName);

            if (sprite != null)
            {
                this.spriteClashNum[i] = sprite;
            }
            else
            {
                Debug.Log(spriteRoot + spriteName + "の読み込みに失敗しました");
            }
        }
    }

    private void initBossBustUp()
    {
        string spriteRoot = "Images/BustUp/";
        string spriteName;

        MBossAccess boss_access = new MBossAccess();
        List<MBossEntity> boss_list = boss_access.selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_ALL,0,0,0);
        // Slots are indexed by BossNo - 1, so the array has one more slot than there are bosses.
        // BossNo 3 loads "BustUpBoss03" into slot 2, and BossNo 12 gives "BustUpBoss012". A BossNo
        // below 1 or above Count+1 lands outside the array.
        this.spriteBossBustUp = new Sprite[boss_list.Count + 1];

        for (int i = 0; i < boss_list.Count; i++)
        {
            spriteName = "BustUpBoss0" + boss_list[i].BossNo;
            Sprite loadbustup = Resources.Load<Sprite>(spriteRoot + spriteName);
            // The load result is stored even when it is null.
            this.spriteBossBustUp[(boss_list[i].BossNo - 1)] = loadbustup;
        }
    }

    public Sprite getScoreNumSprite(int num)
    {
        Sprite target = this.spriteClear;

        // Digits outside 0–9 fall back to spriteClear. A slot left null by a failed load comes
        // back as null.
        if (num >= 0 && num < 10)
        {
            target = spriteScoreNum[num];
        }
        return target;
    }

    public Sprite getClashNumSprite(int num)
    {
        Sprite target = this.spriteClear;

        // Uses the same range check and fallback as getScoreNumSprite.
        if (num >= 0 && num < 10)
        {
            target = spriteClashNum[num];
        }
        return target;
    }

    public Sprite getBossBustUpSprite(int bossNo)
    {
        Sprite target = this.spriteClear;

        // Valid bossNo values run from 1 to the array length, and anything else returns
        // spriteClear. With 3 bosses the length is 4, so bossNo 4 passes and returns slot 3, which
        // may be null.
        if(bossNo >= 1 && this.spriteBossBustUp.Length >= bossNo)
        {
            target = spriteBossBustUp[bossNo - 1];
        }

        return target;
    }
}
