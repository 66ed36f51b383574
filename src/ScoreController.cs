/*
 * Shows a running score as five digit sprites, taking digits from CommonUtil.getDigitNum and
 * sprites from SpriteChache. It also maps an attack rank to the points earned when a zako or boss
 * phase is passed.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScoreController : MonoBehaviour {
    
    [SerializeField] private GameObject objUtil;
    [SerializeField] private Image imgScoreNumN____;
    [SerializeField] private Image imgScoreNum_N___;
    [SerializeField] private Image imgScoreNum__N__;
    [SerializeField] private Image imgScoreNum___N_;
    [SerializeField] private Image imgScoreNum____N;
    
    private CommonUtil _commonUtil;
    private SpriteChache _spriteChache;
        
    private void Awake() {
        _commonUtil = objUtil.GetComponent<CommonUtil>();
        _spriteChache = objUtil.GetComponent<SpriteChache>();
    }

    private void Start() {
    }

    private void Update() {
    }

    public void dispScore(int score) {
        // Unlike the result-screen versions, there is no negative branch here, so the score goes
        // straight to the digit lookup.
        var scoreNumN____ = _commonUtil.getDigitNum(CommonUtil.DIGIT.____N____, score);
        var scoreNum_N___ = _commonUtil.getDigitNum(CommonUtil.DIGIT._____N___, score);
        var scoreNum__N__ = _commonUtil.getDigitNum(CommonUtil.DIGIT.______N__, score);
        var scoreNum___N_ = _commonUtil.getDigitNum(CommonUtil.DIGIT._______N_, score);
        var scoreNum____N = _commonUtil.getDigitNum(CommonUtil.DIGIT.________N, score);
        imgScoreNumN____.sprite = _spriteChache.getScoreNumSprite(scoreNumN____);
        imgScoreNum_N___.sprite = _spriteChache.getScoreNumSprite(scoreNum_N___);
        imgScoreNum__N__.sprite = _spriteChache.getScoreNumSprite(scoreNum__N__);
        imgScoreNum___N_.sprite = _spriteChache.getScoreNumSprite(scoreNum___N_);
        imgScoreNum____N.sprite = _spriteChache.getScoreNumSprite(scoreNum____N);
    }

    // 雑魚フェーズの通過の際獲得する得点
    public int getZakoPhaseScore(int clashZakoCount, LocalGameData.ATTACK_RANK attackRank) {
        // Points depend only on the rank: NICE 100, GOOD 300, VERY_GOOD 1000. BOO, or any rank not
        // listed, gives 0. For example, GOOD returns 300 whatever the count argument is.
        var score = 0;
        switch (attackRank) {
            case LocalGameData.ATTACK_RANK.BOO: break;
            case LocalGameData.ATTACK_RANK.NICE: score += 100; break;
            case LocalGameData.ATTACK_RANK.GOOD: score += 300; break;
            case LocalGameData.ATTACK_RANK.VERY_GOOD: score += 1000; break;
        }
        return score;
    }

    // ボスフェーズの通過の際獲得する得点
    public int getBossPhaseScore(LocalGameData.ATTACK_RANK attackRank) {
        // Uses the same rank table as the zako phase, so a boss VERY_GOOD is also 1000.
        var score = 0;
        switch (attackRank) {
            case LocalGameData.ATTACK_RANK.BOO: break;
            case LocalGameData.ATTACK_RANK.NICE: score += 100; break;
            case LocalGameData.ATTACK_RANK.GOOD: score += 300; break;
            case LocalGameData.ATTACK_RANK.VERY_GOOD: score += 1000; break;
        }
        return score;
    }
}
