using UnityEngine;

/// <summary>
/// Drives the boss animator and reports animation milestones back to GameSceneController.
/// </summary>
public class BossAnimation : MonoBehaviour
{
    private GameSceneController _gameSceneCtrl;

    [SerializeField]
    private Animator animator;

    private static readonly int anim_DamageNow = Animator.StringToHash("DamageNow");
    private static readonly int anim_RunNow = Animator.StringToHash("RunNow");
    private static readonly int anim_IsClash = Animator.StringToHash("IsClash");

    private void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        // Found by name in Start, so an animation event that fires before Start would see a null
        // controller.
        _gameSceneCtrl = GameObject.Find("ObjGame").GetComponent<GameSceneController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 降り立った後(AnimationEvent)
    /// </summary>
    public void appearAfter()
    {
        changeToRun();
        // ボス出現後の処理を実行
        _gameSceneCtrl.bossAppearAfterTran();
    }

    /// <summary>
    /// 走行状態へ変更
    /// </summary>
    public void changeToRun()
    {
        // DamageNow is cleared first so that a boss leaving the damage state goes straight back to
        // running.
        animator.SetBool(anim_DamageNow, false);
        animator.SetBool(anim_RunNow, true);
    }

    /// <summary>
    /// ダメージ状態へ変更
    /// </summary>
    public void changeToDamage()
    {
        animator.SetBool(anim_DamageNow, true);
    }

    /// <summary>
    /// ボス撃破へ変更(攻撃ヒット後)
    /// </summary>
    public void changeToClash()
    {
        // オブジェクト撃破へ
        animator.SetBool(anim_IsClash, true);
    }

    /// <summary>
    /// Tells the scene controller before destroying the boss, because the callback runs on this
    /// object.
    /// </summary>
    public void clashAfter()
    {
        _gameSceneCtrl.bossClashAfterTran();
        destroyThis();
    }

    /// <summary>
    /// ボス撃破完了(AnimationEvent)
    /// </summary>
    public void destroyThis()
    {
        Destroy(gameObject);
    }
}
