using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アニメーションコントローラ
/// </summary>
public class AnimationController : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }

	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// 表示されているインスタンスを削除する
    /// </summary>
    public void destroyThis()
    {
        // Called from an animation event to remove a one-shot effect when its clip ends.
        Destroy(gameObject);
    }

    /// <summary>
    /// WANTED! アニメーション 終了後処理
    /// </summary>
    public void dispWantedAfter()
    {
        // Finds the result panel by name; it must be active in the scene or Find returns null.
        GameObject  objResultPanel          = GameObject.Find("PnlResult");
        ResultController _resultController  = objResultPanel.GetComponent<ResultController>();
        _resultController.dispWantedAfterTran();
    }

    /// <summary>
    /// 背景の斜線 フェードさせる
    /// </summary>
    public void backZakoFade()
    {
        gameObject.GetComponent<Animator>().SetBool("Fade",true);
    }

    /// <summary>
    /// 背景の斜線アニメーション終了後
    /// </summary>
    public void backZakoAppearAfter()
    {
        gameObject.GetComponent<Animator>().SetBool("Appeared",true);
    }

    /// <summary>
    /// リザルト背景 アニメーション後
    /// </summary>
    public void dispResultBackGroundAfter()
    {
        // Relies on an object named ObjGame holding GameSceneController in the current scene.
        GameSceneController _gameSceneCtl = GameObject.Find("ObjGame").GetComponent<GameSceneController>();
        _gameSceneCtl.dispResultBackGroundAfterTran();
    }

    /// <summary>
    /// リザルト 筆塗りSE
    /// </summary>
    public void playPoemBasePaintSE()
    {
        // SE
        AudioManager.Instance.PlaySE("se_paint_result", 0f);

    }

    /// <summary>
    /// リザルト 詩 SE
    /// </summary>
    public void playDispResultPoemSE()
    {
        // SE
        AudioManager.Instance.PlaySE("se_disp_result_poem", 0f);
    }


    /// <summary>
    /// リザルト背景 アニメーション後
    /// </summary>
    public void dispResultPoemAfter()
    {
        GameSceneController _gameSceneCtl = GameObject.Find("ObjGame").GetComponent<GameSceneController>();
        _gameSceneCtl.dispResultPoemAfterTran();
    }

    /// <summary>
    /// 表示アニメーション後の処理
    /// </summary>
    public void dispAfter()
    {
        // Sets an Animator integer whose name is the empty string to 0.
        this.gameObject.GetComponent<Animator>().SetInteger("" , 0);
    }

        /// <summary>
    /// 言語変更後の処理
    /// </summary>
    public void languageChangeAfter()
    {
        // Only usable in the title scene, where ObjTitleManager exists.
        GameObject objTitleManager = GameObject.Find("ObjTitleManager");
        TitleSceneManager _titleSceneMngr = objTitleManager.GetComponent<TitleSceneManager>();
        _titleSceneMngr.languageChangeProgressAfter();


    }
}
