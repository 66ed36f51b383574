using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the splash and thank-you animations; their animation events call the After methods.
/// </summary>
public class ThankYouController : MonoBehaviour {

    /// <summary>
    /// エンディングアニメーション
    /// </summary>
	[SerializeField]    private Animator            animator;
    /// <summary>
    /// ゲームオブジェクト
    /// </summary>
	[SerializeField]    private GameObject          objGame;

    /// <summary>
    /// エンディング 管理Script
    /// </summary>
    private EndingSceneManager  _endingSceneMngr;

	// Use this for initialization
	void Start () {
        _endingSceneMngr        = objGame.gameObject.GetComponent<EndingSceneManager>( );
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 雲 というか スプラッシュ 表示
    /// </summary>
    public void dispThankYouSplash()
    {
        // The animation's event calls dispThankYouSplashAfter when the splash finishes.
        animator.SetBool("DispThankYouSplash",true);
    }
    /// <summary>
    /// 雲 というか スプラッシュ 表示後処理
    /// </summary>
    public void dispThankYouSplashAfter()
    {
        dispThankYou();
    }

    /// <summary>
    /// Thank you表示
    /// </summary>
    private void dispThankYou()
    {
        animator.SetBool("DispThankYou",true);
    }

    /// <summary>
    /// Thank you表示後アニメーション
    /// </summary>
    public void dispThankYouAfter()
    {
        // Waits 5 s, ignoring Time.timeScale, before the share and back buttons appear.
        DOVirtual.DelayedCall(5, () => {
            _endingSceneMngr.dispObjFotterButton();
		},true);
    }

    /// <summary>
    /// 効果音 THANK YOU
    /// </summary>
    public void playThankYouSE()
    {
        // SE
        AudioManager.Instance.PlaySE("se_poem", 0f);
    }
}
