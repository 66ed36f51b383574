/*
 * Controls the stage backdrop. It loads a sky sprite for a stage number from Resources, recolours
 * every cloud through its CloudController, and runs DOTween alpha fades on the sky and on a black
 * overlay. changeBackGround starts three tweens together, each lasting bgChangeTweenTime: the
 * overlay clears, the sky fades out and is deactivated, and the clouds tween to the target stage's
 * colours. dispBlackGroundTween darkens the overlay instead and, when it finishes, passes control
 * to the EndingSceneManager on the "ObjGame" object.
 */
using DG.Tweening;
using UnityEngine;

public class BackGroundController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer sprtSky;

    [SerializeField]
    private GameObject sprtGround;

    [SerializeField]
    private SpriteRenderer sprtBlackGround;

    [SerializeField]
    private GameObject[] objCloud;

    /// <summary>
    /// Duration in seconds shared by the overlay clear, the sky fade and each cloud's colour tween,
    /// so all three parts of changeBackGround end together.
    /// </summary>
    [SerializeField]
    private float bgChangeTweenTime;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 背景Sky設定
    /// </summary>
    /// <param name="stage"></param>
    public void setBackGroundSky(int stage)
    {
        string path = "Images/BackGround/";
        string dir = string.Empty;

        // Stages 1 to 3 pick the daytime, sunset and midnight skies; any other value returns early
        // and leaves the current sprite in place.
        switch (stage)
        {
            case 1:
                dir = "BG_Sky_DayTime";
                break;
            case 2:
                dir = "BG_Sky_SunSet";
                break;
            case 3:
                dir = "BG_Sky_MidNight";
                break;
            default:
                return;
        }
        // 読み込み
        sprtSky.sprite = Resources.Load<Sprite>(path + dir);
    }

    /// <summary>
    /// 雲の色設定
    /// </summary>
    /// <param name="stage"></param>
    public void setCloudColor(int stage)
    {
        // Each element of objCloud must carry a CloudController, since GetComponent is called on
        // every cloud each time.
        for (var i = 0; i < objCloud.Length; i++)
        {
            objCloud[i].GetComponent<CloudController>().initColor(stage);
        }
    }

    /// <summary>
    /// 背景スクロール停止
    /// </summary>
    public void stopScroll()
    {
        // Iterates only the direct children of sprtGround's transform and writes one log line per
        // child.
        foreach (Transform childTrans in sprtGround.transform)
        {
            Debug.Log("背景スクロールをStopしました");
        }
    }

    /// <summary>
    /// 背景変更実行
    /// </summary>
    /// <param name="toStage"></param>
    public void changeBackGround(int toStage)
    {
        // 黒を透明に
        hiddenBlackGroundTween();

        // SkyをFadeOut
        hiddenSkyTween();

        //  雲の色変更Tween
        changeCloudColorTween(toStage);
    }
    
    /// <summary>
    /// 背景ブラックアウトTween
    /// </summary>
    /// <param name="tweenTime"></param>
    public void dispBlackGroundTween(float tweenTime)
    {
        // Only the alpha is tweened, to 0.75 over tweenTime, so the overlay darkens but stays
        // partly see-through; "ObjGame" is looked up by name when the tween completes, so it must
        // exist with an EndingSceneManager at that moment.
        DOTween.ToAlpha(
            () => sprtBlackGround.color,
            color => sprtBlackGround.color = color,
            0.75f,
            tweenTime
        ).OnComplete(() =>
        {
            var endingSceneCtrl = GameObject.Find("ObjGame").GetComponent<EndingSceneManager>();
            endingSceneCtrl.winningAfterTran();
        });
    }

    /// <summary>
    /// 背景ブラックアウト解除Tween
    /// </summary>
    public void hiddenBlackGroundTween()
    {
        // 黒を透明に
        DOTween.ToAlpha(
            () => sprtBlackGround.color,
            color => sprtBlackGround.color = color,
            0f,
            bgChangeTweenTime
        ).OnComplete(() =>
        {
        });
    }

    /// <summary>
    /// 雲の色変更Tween
    /// </summary>
    /// <param name="toStage"></param>
    public void changeCloudColorTween(int toStage)
    {
        for (var i = 0; i < objCloud.Length; i++)
        {
            // Every cloud gets the same target stage and duration, so all clouds finish their
            // colour change together.
            objCloud[i].GetComponent<CloudController>().changeCloudColorTween(toStage, bgChangeTweenTime);
        }
    }

    /// <summary>
    /// Skyの変更Tween
    /// </summary>
    public void hiddenSkyTween()
    {
        // The sky is faded out and then hidden, so sprtSky stays usable for setBackGroundSky or a
        // second change.
        DOTween.ToAlpha(
            () => sprtSky.color,
            color => sprtSky.color = color,
            0f,
            bgChangeTweenTime
        ).OnComplete(() =>
        {
            // After the fade to alpha 0 the sky object is also deactivated; setBackGroundSky only
            // swaps the sprite and changes neither the active state nor the alpha.
            sprtSky.gameObject.SetActive(false);
        });
    }
}
