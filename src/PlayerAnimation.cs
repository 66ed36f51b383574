/*
 * Drives the player's Animator through standby, run, attack, landing, winning, failure and revival
 * states by setting parameters through cached hashes. Each method named with an After suffix hands
 * control back, in the game scene to GameSceneController and in the ending to EndingSceneManager,
 * both taken from objGame. Attacks follow a fixed order. changeToAttackStandby sets the stance,
 * attackStandbyAfter raises a flag that checkAttackStandbyComp reports, and playerAttack clears
 * that flag and selects the attack strength. The GameSceneController reference is fetched in
 * Start, so forwarding calls must come after it.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {
    [SerializeField] private Animator animator;
    [SerializeField] private GameObject objGame;

    // パラメータのハッシュ値
    static readonly int anim_StandBy = Animator.StringToHash("StandBy");
    static readonly int anim_StandByOk = Animator.StringToHash("StandbyOk");
    static readonly int anim_RunNow = Animator.StringToHash("RunNow");
    static readonly int anim_ToAttack = Animator.StringToHash("ToAttack");
    static readonly int anim_Attack = Animator.StringToHash("Attack");
    static readonly int anim_AttackStandByOk = Animator.StringToHash("AttackStandbyOk");
    static readonly int anim_LaningNow = Animator.StringToHash("LandingNow");
    static readonly int anim_Winning = Animator.StringToHash("Winning");
    static readonly int anim_Failed = Animator.StringToHash("Failed");
    static readonly int anim_Revival = Animator.StringToHash("Revival");

    // GameSceneControllerスクリプト参照
    private GameSceneController _gameSceneCtrl;

    void Start () {
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
	}

    void Update () {
	}

    /// <summary>
    /// 開始演出#6
    /// </summary>
    public void standbyAfter()
    {
        // Marks standby as finished and resets the attack and landing parameters to the run state,
        // then lets the scene continue its start sequence.
        animator.SetBool(anim_StandByOk, true);
        changeToRun();
        _gameSceneCtrl.playerStandbyAfterTran();
    }

    /// <summary>
    /// 攻撃演出開始
    /// 
    /// 構え
    /// </summary>
    public void changeToAttackStandby()
    {
        // Attack set to 9 with ToAttack cleared selects the ready stance. In this class Attack
        // uses 0 for run and 1 to 3 for attack strengths.
        animator.SetBool(anim_ToAttack, false);
        animator.SetInteger(anim_Attack, 9);
    }

    /// <summary>
    /// 攻撃演出演出終了かチェックする準備
    /// </summary>
    public void attackStandbyAfter()
    {
        // From here until playerAttack clears it, checkAttackStandbyComp returns true.
        animator.SetBool(anim_AttackStandByOk, true);
    }

    /// <summary>
    /// 攻撃演出開始
    /// 
    /// 攻撃の激しさのアニメーションへ
    /// </summary>
    /// <param name="attackRank"></param>
    public void playerAttack(LocalGameData.ATTACK_RANK attackRank)
    {
        // NONE matches no case, so Attack keeps its current value, but the two lines after the
        // switch still run. BOO starts the failure motion instead of setting Attack.
        switch (attackRank)
        {
            // 判定タイミング前
            // 落胆
            case LocalGameData.ATTACK_RANK.BOO:
                changeToFailed();
                break;
            // 判定タイミング１
            case LocalGameData.ATTACK_RANK.NICE:
                animator.SetInteger(anim_Attack, 1);
                AudioManager.Instance.PlaySE("se_explosion");
                break;
            // 判定タイミング２
            case LocalGameData.ATTACK_RANK.GOOD:
                animator.SetInteger(anim_Attack, 2);
                AudioManager.Instance.PlaySE("se_explosion");
                break;
            // 判定タイミング３
            case LocalGameData.ATTACK_RANK.VERY_GOOD:
                animator.SetInteger(anim_Attack, 3);
                AudioManager.Instance.PlaySE("se_explosion");
                break;
        }

        // This runs for every rank. It clears the completion flag so polling returns false until
        // attackStandbyAfter runs again, then raises ToAttack.
        animator.SetBool(anim_AttackStandByOk, false);
        animator.SetBool(anim_ToAttack, true);
    } 

    /// <summary>
    /// 攻撃演出が終了したか
    /// </summary>
    /// <returns></returns>
    public bool checkAttackStandbyComp()
    {
        var isAttackStandbyComplete = false;

        // Only reads the Animator bool and leaves it unchanged, so repeated polling has no side
        // effect.
        if (animator.GetBool(anim_AttackStandByOk))
        {
            isAttackStandbyComplete = true;
        }

        return isAttackStandbyComplete;
    }

    /// <summary>
    /// 落下から走る動きへ遷移
    /// </summary>
    public void changeToRun()
    {
        // changeToRun and changeToLanding differ only in LandingNow. Both clear ToAttack and reset
        // Attack to 0, so no attack motion stays selected.
        animator.SetBool(anim_ToAttack, false);
        animator.SetInteger(anim_Attack, 0);
        animator.SetBool(anim_LaningNow, false);
    }

    /// <summary>
    /// 走る動きから着地へ遷移
    /// </summary>
    public void changeToLanding()
    {
        animator.SetBool(anim_ToAttack, false);
        animator.SetInteger(anim_Attack, 0);
        animator.SetBool(anim_LaningNow, true);
    }

    /// <summary>
    /// 着地演出終了
    /// </summary>
    public void landingAfter()
    {        
        _gameSceneCtrl.landingAfterTran();
    }

    /// <summary>
    /// エフェクト演出を呼ぶ
    /// </summary>
    public void startFireEffect()
    {
        _gameSceneCtrl.startFireEffectTran();
    }

    /// <summary>
    /// プレイヤーの動きがClashプレハブの演出を呼ぶ
    /// </summary>
    public void startClash()
    {
        _gameSceneCtrl.startClashTran();
    }

    /// <summary>
    /// 勝利演出開始
    /// </summary>
    public void changeWinning()
    {
        AudioManager.Instance.PlaySE("se_breaking");
        animator.SetBool(anim_Winning, true);
    }

    /// <summary>
    /// 勝利演出終了
    /// </summary>
    public void winningAfter()
    {
        _gameSceneCtrl.winningAfterTran();
    }

    /// <summary>
    /// 敗北演出開始
    /// </summary>
    public void changeToFailed()
    {
        animator.SetBool(anim_Failed, true);
    }

    /// <summary>
    /// 敗北演出終了
    /// </summary>
    public void failedAfter()
    {
        _gameSceneCtrl.failedMotionAfterTran();
    }

    /// <summary>
    /// 復活ボタン、押下時のモーション
    /// </summary>
    public void changeRevivalSlide()
    {
        // Failed is cleared before Revival is raised so the failure state is left.
        // revivalSlideAfter lowers Revival once the motion ends.
        animator.SetBool(anim_Failed, false);
        animator.SetBool(anim_Revival, true);
        AudioManager.Instance.PlaySE("se_breaking");
    }

    /// <summary>
    /// 復活モーション終了
    /// </summary>
    public void revivalSlideAfter()
    {
        animator.SetBool(anim_Revival, false);
        _gameSceneCtrl.revivalAfterTran();
    }

    // =================================================================================
    // エンディング

    /// <summary>
    /// StandByへ
    /// </summary>
    public void endingStandBy()
    {
        // The ending methods drive the same Animator but report to EndingSceneManager rather than
        // GameSceneController.
        animator.SetBool(anim_StandBy, true);
    }

    /// <summary>
    /// StandBy終了
    /// </summary>
    public void endingStandbyAfter()
    {
        animator.SetBool(anim_RunNow, true);

        // EndingSceneManager is looked up on objGame on each call rather than cached.
        var ending = objGame.GetComponent<EndingSceneManager>();
        ending.startTimingGageTweenTran();
    }

    /// <summary>
    /// 勝利演出開始
    /// </summary>
    public void endingWinning()
    {
        animator.SetBool(anim_Winning, true);
    }

    /// <summary>
    /// 勝利演出終了
    /// </summary>
    public void endingWinningAfter()
    {
        var ending = objGame.GetComponent<EndingSceneManager>();
        ending.winningAfterTran();
    }
}
