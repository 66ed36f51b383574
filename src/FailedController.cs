/*
 * Plays the failure sequence. startDispFailed hides everything, shows the failure text, and
 * reveals three dots one by one, waiting one second before each. After the third dot and one more
 * wait, it calls GameSceneController.faileDispAfterTran. The tap prompt is shown separately
 * through dispPleaseTapScreen. objGame must hold a GameSceneController, which Start caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// ゲーム失敗の演出を担当するクラス
/// </summary>
public class FailedController : MonoBehaviour {

    [SerializeField]
    GameObject objGame = null;

    [SerializeField]
    GameObject imgFailedText = null;
    [SerializeField]
    GameObject imgFailedComma1 = null;
    [SerializeField]
    GameObject imgFailedComma2 = null;
    [SerializeField]
    GameObject imgFailedComma3 = null;

    [SerializeField]
    GameObject txtPleaseTapScreen = null;

    GameSceneController _gameSceneCtrl;

	// Use this for initialization
	void Start () {
        _gameSceneCtrl = objGame.GetComponent<GameSceneController>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 全部非表示にする
    /// </summary>
    public void initDisp()
    {
        imgFailedText.SetActive(false);
        imgFailedComma1.SetActive(false);
        imgFailedComma2.SetActive(false);
        imgFailedComma3.SetActive(false);

        txtPleaseTapScreen.SetActive(false);
    }

    /// <summary>
    /// 演出を開始して処理を実行する
    /// </summary>
    public void startDispFailed()
    {
        initDisp();

        imgFailedText.SetActive(true);

        StartCoroutine(delayDispFailedComma(1f, 1));

    }

    /// <summary>
    /// 1から順に点を表示して、秒数を待ってから次の点を表示する
    /// </summary>
    /// <returns></returns>
    IEnumerator delayDispFailedComma(float wait, int commaNum)
    {
        // Each coroutine waits, shows its dot, and starts the next one with commaNum+1. Dots 1 and
        // 2 continue the chain and dot 3 ends it. A value outside 1 to 3 shows nothing and goes
        // straight to the delayed callback.
        yield return new WaitForSeconds(wait);


        bool toNext = false;

        switch (commaNum)
        {
            case 1:
                imgFailedComma1.SetActive(true);
                toNext = true;
                break;
            case 2:
                imgFailedComma2.SetActive(true);
                toNext = true;
                break;
            case 3:
                imgFailedComma3.SetActive(true);
                break;
            default:

                break;

        }

        if (toNext)
        {
            StartCoroutine(delayDispFailedComma(wait, commaNum + 1));
        }
        else
        {
            // The DOTween delayed call adds one more wait after the last dot, so with wait 1 the
            // callback arrives about 4 seconds after startDispFailed.
            DOVirtual.DelayedCall(wait, () => {
                _gameSceneCtrl.faileDispAfterTran();
            });
        }

    }

    /// <summary>
    /// 画面をタップしてください、と表示する
    /// </summary>
    public void dispPleaseTapScreen()
    {
        txtPleaseTapScreen.SetActive(true);
    }
}
