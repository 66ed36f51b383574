/*
 * Shows the player's total score as digit images and animates it counting down after a stage
 * unlock. The score is stored in DGame row 1, read by getTotalScoreData and written by
 * updateTotalScore. dispTotalScore picks a cached sprite for each decimal place and calls setPos
 * so the used digits start at the left edge. startTotalScoreDecriment stores the target and starts
 * a chain of coroutines. Each coroutine subtracts a fixed step and lowers the stage select's shown
 * unlock cost by the same step. On reaching the target, the chain calls back into
 * TitleSceneManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// トータルスコアクラス
/// </summary>
public class TotalScoreController : MonoBehaviour {

    /// <summary>
    /// dispTotalScore fills this many images, so imgTotalScoreNum needs at least seven entries.
    /// </summary>
    private const int TOTAL_SCORE_DIGIT = 7;    //累計スコアの桁上限

    [SerializeField] private GameObject objUtil;
    [SerializeField] private GameObject pnlStageSelect;
    /// <summary>
    /// setPos places index length-1 at the left edge and index 0 furthest right.
    /// </summary>
    [SerializeField] private Image[] imgTotalScoreNum;      //累計スコアの数字画像

    private Sprite[] scoreNumSprite;                        //ScoreNumのスプライトクラス

    private CommonUtil _commonUtil;
    private SpriteChache _spriteChache;
    private StageSelectController _stageSelectCtrl;
    
    private int _currentDispTotalScore;                     //現在表示されている累計スコア
    private int _finalDispTotalScore;                       //適用された後の累計スコア

    /// <summary>
    /// Each coroutine step adds or subtracts this amount, with DELAY_VAL seconds between steps.
    /// Counting 5000 down to 2000 takes seven steps, reaching 2396 and then 1962, before snapping
    /// to 2000; that is about 0.09 s of waits.
    /// </summary>
    private const int INCREMENT_VAL = 434;
    private const int DECREMENT_VAL = 434;
    private const float DELAY_VAL = 0.015f;
    /// <summary>
    /// X of the leftmost used digit; each following digit sits 40 units to its right.
    /// </summary>
    private const float LEFT_MOST_X = 87.0f;

    // Use this for initialization
    void Awake () {
        // Resolved in Awake rather than Start, so the references are ready when
        // TitleSceneManager.Start already calls dispTotalScore.
        this._commonUtil = this.objUtil.GetComponent<CommonUtil>();
        this._spriteChache = this.objUtil.GetComponent<SpriteChache>();
        this._stageSelectCtrl = this.pnlStageSelect.GetComponent<StageSelectController>();
    }
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// トータルスコア用のスコア数値の初期化
    /// </summary>
    private void initScoreNumSprite()
    {
        //ScoreNumのスプライトを初期化
        scoreNumSprite = new Sprite[10];
        // Loads ScoreNum0 to ScoreNum9 into slots 0 to 9. A file missing from Resources leaves its
        // slot null and writes a log line.
        string filePath = "Images/Num/ScoreNum/";
        string fileName = string.Empty;
        Sprite sprite = null;
        for (int i = 0; i < scoreNumSprite.Length; i++)
        {
            fileName = "ScoreNum" + i;
            sprite = Resources.Load<Sprite>(filePath + fileName);
            if (sprite != null)
            {
                scoreNumSprite[i] = sprite;
            }
            else
            {
                Debug.Log("ScoreNumの読み込みに失敗しましt");
            }
        }
    }

    //トータルスコア表示
    public void dispTotalScore(int scoreNum)
    {
        //各桁の数字画像を設定
        for (int i = 0; i < TOTAL_SCORE_DIGIT; i++)
        {
            // Each image gets the sprite for one decimal place of scoreNum, taken from
            // CommonUtil.getDigitNum and looked up in SpriteChache.
            switch (i)
            {
                case 0:
                    imgTotalScoreNum[i].sprite = this._spriteChache.getScoreNumSprite(this._commonUtil.getDigitNum(CommonUtil.DIGIT.________N, scoreNum));
                    break;
                case 1:
                    imgTotalScoreNum[i].sprite = this._spriteChache.getScoreNumSprite(this._commonUtil.getDigitNum(CommonUtil.DIGIT._______N_, scoreNum));
                    break;
                case 2:
                    imgTotalScoreNum[i].sprite = this._spriteChache.getScoreNumSprite(this._commonUtil.getDigitNum(CommonUtil.DIGIT.______N__, scoreNum));
                    break;
                case 3:
                    imgTotalScoreNum[i].sprite = this._spriteChache.getScoreNumSprite(this._commonUtil.getDigitNum(CommonUtil.DIGIT._____N___, scoreNum));
                    break;
                case 4:
                    imgTotalScoreNum[i].sprite = this._spriteChache.getScoreNumSprite(this._commonUtil.getDigitNum(CommonUtil.DIGIT.____N____, scoreNum));
                    break;
                case 5:
                    imgTotalScoreNum[i].sprite = this._spriteChache.getScoreNumSprite(this._commonUtil.getDigitNum(CommonUtil.DIGIT.___N_____, scoreNum));
                    break;
                case 6:
                    imgTotalScoreNum[i].sprite = this._spriteChache.getScoreNumSprite(this._commonUtil.getDigitNum(CommonUtil.DIGIT.__N______, scoreNum));
                    break;
            }
        }
        // The value recorded here is the one the count-down coroutine steps from next.
        this._currentDispTotalScore = scoreNum;
        this.setPos(this._currentDispTotalScore);
    }

    /// <summary>
    /// トータルスコアのスコア数値の表示位置を設定する
    /// </summary>
    private void setPos(int score)
    {
        // Only images for digits actually present are moved. For 2396, which has four digits,
        // index 3 goes to x 87, index 2 to 127, index 1 to 167 and index 0 to 207, while images
        // for unused places keep their positions. A score longer than the image array only logs.
        int length = score.ToString().Length;
        float posX = TotalScoreController.LEFT_MOST_X;
        float widthSpace = 40;
        if (length <= this.imgTotalScoreNum.Length)
        {
            int start = length -1;
            GameObject objNum = imgTotalScoreNum[start].gameObject;
            for (int i = 0; i < length; i++)
            {
                if (length > this.imgTotalScoreNum.Length)
                {
                    Debug.Log("Eror!! 対象のスコア数値オブジェクトがあしません！");
                    break;
                }
                else
                {
                    objNum = imgTotalScoreNum[(length - 1) - i].gameObject;
                    objNum.transform.localPosition = new Vector2(posX, objNum.transform.localPosition.y);
                    posX += widthSpace;
                }
            }
        }
        else
        {
            Debug.Log("スコアオブジェクトの取得に失敗しました");
        }
    }

    /// <summary>
    /// トータルスコアデクリメント開始
    /// </summary>
    /// <param name="finalScoreNum"></param>
    public void startTotalScoreDecriment(int finalScoreNum)
    {
        // The count-down starts from the value last passed to dispTotalScore, so the display must
        // still show the old score. stageUnlockTran has already saved the new score by the time it
        // calls this.
        this._finalDispTotalScore = finalScoreNum;
        base.StartCoroutine(this.delayDispTotalScore(0, false));
    }

    /// <summary>
    /// 数値表示の遅延処理
    /// </summary>
    /// <param name="wait">ストップウォッチ秒数指定</param>
    /// <returns></returns>
    private IEnumerator delayDispTotalScore(float wait, bool isIncrement = false)
    {
        yield return new WaitForSeconds(wait);

        //インクリメント、デクリメントに合わせてスコアを増減
        int afterScore = isIncrement == true ? _currentDispTotalScore + INCREMENT_VAL : _currentDispTotalScore - DECREMENT_VAL;
        // The shown value is clipped at 0 and never goes negative.
        if (afterScore < 0)
        {
            //マイナスになった場合は０を適用する
            afterScore = 0;
        }
        this.dispTotalScore(afterScore);
        if (isIncrement == true)
        {
            // Counting up continues while the shown value is at most the target; once it passes
            // the target, the exact target is shown.
            if (_currentDispTotalScore <= _finalDispTotalScore)
            {
                base.StartCoroutine(this.delayDispTotalScore(DELAY_VAL, isIncrement));
            }
            else
            {
                this.dispTotalScore(_finalDispTotalScore);
            }
        }
        else
        {
            //デクリメントの場合の処理
            //解放待ちのステージのOPENまでに必要な分スコア表示のデクリメント表示
            int unlockStage = this._stageSelectCtrl.getUnlockStage();
            // Each step also lowers the shown unlock cost of the stage being opened, 2 or 3, by
            // the same amount. For any other stage, work stays 0 and 0 is passed on.
            int work = 0;
            switch (unlockStage)
            {
                case 2:
                    work = this._stageSelectCtrl.currentDispStageB_OpenTermScore - DECREMENT_VAL;
                    break;
                case 3:
                    work = this._stageSelectCtrl.currentDispStageC_OpenTermScore - DECREMENT_VAL;
                    break;
            }
            this._stageSelectCtrl.setOpenTermScore(unlockStage, work);

            // Stops once the shown value is no longer above the target, then snaps to the exact
            // target, because the last step can undershoot it.
            if (_currentDispTotalScore > _finalDispTotalScore)
            {
                base.StartCoroutine(this.delayDispTotalScore(DELAY_VAL, isIncrement));
            }
            else
            {
                // TitleSceneManager is found through the object name ObjTitleManager, so that
                // scene object must keep this name.
                this.dispTotalScore(_finalDispTotalScore);
                //累計スコアのスコア遷移が終わった後、ステージのアンロック状態を表示する
                GameObject.Find("ObjTitleManager").GetComponent<TitleSceneManager>().totalScoreDecrementAfterTran();
            }
        }
    }

    /// <summary>
    /// DBから累計スコアを取得する
    /// </summary>
    /// <returns></returns>
    public int getTotalScoreData()
    {
        int totalScore = 0;

        DGameAccess access = new DGameAccess();
        // Returns 0 when row 1 is absent.
        List<DGameEntity> resultList = access.selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 1);
        if (resultList.Count > 0)
        {
            totalScore = resultList[0].TotalScore;
        }

        return totalScore;
    }

    /// <summary>
    /// 累計スコアを更新する
    /// </summary>
    /// <param name="totalScore"></param>
    public void updateTotalScore(int totalScore)
    {
        DGameAccess access = new DGameAccess();
        // Changes only the stored value; the display follows through dispTotalScore or the
        // count-down.
        access.updateData(1, "TotalScore", totalScore);
    }
}
