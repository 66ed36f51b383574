/*
 * Shows a panel by activating it and setting its animator's IsDisp flag; dispInterStitial hides
 * the panel and then asks the AdMobManager on ObjGlobalData to display an interstitial ad.
 */
using UnityEngine;
using DG.Tweening;

public class InterStitialController : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

    public void startProgress()
    {
        gameObject.SetActive(true);
        animator.SetBool("IsDisp", true);
    }

    public void playInterstitialSE()
    {
    }

    public void dispInterStitial()
    {
        AdMobManager adMobMngr = GameObject.Find("ObjGlobalData").GetComponent<AdMobManager>();
        closeThis();

        // DOTween runs DelayedCall tweens, not this object, so the ad callback still fires after
        // the panel has been deactivated.
        DOVirtual.DelayedCall(0.01f, () =>
        {
            adMobMngr.dispInterstitial();
        });
    }

    private void closeThis() {
        gameObject.SetActive(false);
    }
}
