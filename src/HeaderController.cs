/*
 * Fades this object's CanvasGroup from its current alpha to fully transparent over two seconds
 * using DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class HeaderController : MonoBehaviour {
	
	void Start () {
		
	}
	
	void Update () {
		
	}

    public void hiddenHeader() {
        CanvasGroup canvasGrp = this.gameObject.GetComponent<CanvasGroup>();
        // 100 -> 0
        DOTween.To(() => canvasGrp.alpha, (float alpha) => canvasGrp.alpha = alpha, 0f, 2f);
    }
}
