using UnityEngine;
using DG.Tweening;

/// <summary>
/// Drives the Zako Animator through the RunNow bool and the Clash int.
/// </summary>
public class ZakoAnimation : MonoBehaviour {
    [SerializeField]
    private Animator animator;

    private static readonly int anim_RunNow = Animator.StringToHash("RunNow");
    private static readonly int anim_Clash  = Animator.StringToHash("Clash");

    #region MonoBehaviour
    void Awake () {
    }

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
    #endregion


    /// <summary>
    /// Runアニメーションに変更
    /// </summary>
    public void changeToRun(){
        animator.SetBool(anim_RunNow, true);
        // Clash 0 means no crash pattern, so running and crashing never both apply.
        animator.SetInteger(anim_Clash, 0);
    }

    /// <summary>
    /// 散るアニメーションに変更
    /// </summary>
    /// <param name="clashPatern">グラフィックNo</param>
    public void changeToClash(int clashPatern){
        animator.SetBool(anim_RunNow, false);
        // A nonzero pattern picks the crash graphic; passing 0 leaves the Zako neither running nor
        // crashing.
        animator.SetInteger(anim_Clash, clashPatern);
    }

    /// <summary>
    /// ザコを破棄
    /// </summary>
    public void destroyThis(){
        Destroy(gameObject);
    }
}
