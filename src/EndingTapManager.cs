using UnityEngine;

/// <summary>
/// ゲーム画面 ボタンタップ処理スクリプト
/// </summary>
public class EndingTapManager : MonoBehaviour {
    /// <summary>
    /// ゲームオブジェクト
    /// </summary>
	[SerializeField]                private GameObject          objGame;
    /// <summary>
    /// 各機能ユーティリティオブジェクト
    /// </summary>
	[SerializeField]                private GameObject          objUtil;
    /// <summary>
    /// ゲーム画面 メインスクリプト
    /// </summary>
    private EndingSceneManager      _endingSceneMngr;
    /// <summary>
    /// 共通ユーティリティ
    /// </summary>
    private CommonUtil              _commonUtil;

	// Use this for initialization
	void Start ()
    {
        // Both references are resolved in Start, so the tap handlers must not be invoked before
        // Start has run.
        _endingSceneMngr            = objGame.GetComponent<EndingSceneManager>( );
        _commonUtil                 = objUtil.GetComponent<CommonUtil>( );
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 画面タップ時処理
    /// </summary>
    public void screenTap()
    {
        // Pointer-down on the full-screen area; the manager ignores it unless the gauge is
        // running.
        _endingSceneMngr.screenTapTran();
    }
    /// <summary>
    /// 画面タップ解除時処理
    /// </summary>
    public void screenTapOff()
    {
        // Pointer-up; the finishing move starts on release, not on press.
        _endingSceneMngr.screenTapOffTran();
    }
    /// <summary>
    /// シェアボタンタップ時処理
    /// </summary>
    public void tapShare()
    {
        // The sound plays before the share call so the feedback is immediate even if sharing opens
        // a system sheet.
        playButtonSE();
        _commonUtil.OnShare();
    }
    /// <summary>
    /// 前のシーンへ戻るボタンタップ時処理
    /// </summary>
    public void tapResultToTitle()
    {
        playButtonSE();
        _endingSceneMngr.toTitle();
    }

    /// <summary>
    /// ボタンタップ時 効果音再生
    /// </summary>
    private void playButtonSE()
    {
        AudioManager.Instance.PlaySE("se_button", 0f);
    }

}
