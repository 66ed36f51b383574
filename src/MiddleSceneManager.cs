/*
 * Runs the loading screen shown between scenes: it reads the target from GlobalData.nextScene,
 * shows a tip and fills a logo-shaped gauge while the target scene loads asynchronously with
 * activation held back. The gauge fills in three stages: first to 20–35%, then, once the load
 * reports 0.9 progress, to 81–86% over a time set by the tip's level, then to 100%. After the full
 * gauge and a 0.5 s pause, a tap on toNextScene releases scene activation. When sceneChangeLoad is
 * false, no tip or gauge is shown and the scene loads directly after 0.1 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;

public class MiddleSceneManager : MonoBehaviour
{

    [SerializeField]
    private GameObject objLoading;

    [SerializeField]
    private Image imgLoadingGageBase;

    [SerializeField]
    private Image imgLoadingGage;

    [SerializeField]
    private GameObject pnlTips;

    [SerializeField]
    private GameObject txtPleaseTapScreen;

    [SerializeField]
    private GameObject objGround;

    [SerializeField]
    private Sprite sprtLoadinTitleLogo_jp;

    [SerializeField]
    private Sprite sprtLoadinTitleLogo_us;

    private TipsController _tipsCtrl;

    /// <summary>
    /// Set by loadingAfter once the gauge is full; toNextScene needs it together with _sceneLoaded
    /// and clears it, so a second tap does nothing.
    /// </summary>
    private bool _screenEnable = false;

	private AsyncOperation _async;

    private string _nextSceneNm = string.Empty;

	/// <summary>
	/// Set by the loadScene coroutine when progress reaches 0.9; Update then starts the middle
	/// gauge stage.
	/// </summary>
	private bool _sceneLoaded = false;

    /// <summary>
    /// Makes Update start the middle gauge stage only once, even though _sceneLoaded stays true on
    /// later frames.
    /// </summary>
    private bool _sceneLoadedAfterFillNow = false;

    private void Awake(){
        _tipsCtrl = pnlTips.GetComponent<TipsController>();
        // The tips panel stays hidden unless Start takes the sceneChangeLoad path.
        pnlTips.gameObject.SetActive(false);
        imgLoadingGage.fillAmount = 0;

        setLoadingTitleLogo();
        txtPleaseTapScreen.SetActive(false);

        objGround.GetComponent<Animator>().enabled = false;
    }

	// Use this for initialization
	void Start(){

        // The loading object stays visible only for the game scene; the ending case sets no tip
        // scene, so the TipsController keeps its default of 0.
        switch(SingletonMonoBehaviour<GlobalData>.Instance.nextScene){
            case GlobalData.SCENE_TYPE.SCENE_TITLE: //タイトルへ
                objLoading.SetActive(false);
                _nextSceneNm = "TitleScene";
                _tipsCtrl.setTipsScene(2);
                break;
            case GlobalData.SCENE_TYPE.SCENE_GAME: //ゲーム画面へ
                _nextSceneNm = "GameScene";
                _tipsCtrl.setTipsScene(3);
                break;
            case GlobalData.SCENE_TYPE.SCENE_ENDING: //エンディングへ
                objLoading.SetActive(false);
                _nextSceneNm = "EndingScene";
                break;
        }

        if(SingletonMonoBehaviour<GlobalData>.Instance.sceneChangeLoad){
            pnlTips.gameObject.SetActive(true);
            _tipsCtrl.setTipsData();
            _tipsCtrl.dispTipsText();

            // The tip is on screen for one second before the gauge starts to move.
            DOVirtual.DelayedCall(1f, () =>{
                firstLoadingFill();
            });
        }else{
            GC.Collect();
            Resources.UnloadUnusedAssets();

            DOVirtual.DelayedCall(0.1f, () =>{
                SceneManager.LoadScene(_nextSceneNm);
            });
        }
	}
	
	// Update is called once per frame
	void Update(){
        // Fires on the first frame after loading reaches 0.9; the fill goes to a random 0.81–0.86
        // and then chains into the full stage.
        if(_sceneLoaded && !_sceneLoadedAfterFillNow){
            _sceneLoadedAfterFillNow = true;
            startLoadingFill(false);
        }
	}

    // ローディング タイトルロゴ 取得
    private void setLoadingTitleLogo(){
        // The US logo is the default, so any locale other than JP or US, such as CH or KR, also
        // gets the English logo.
        imgLoadingGage.sprite = sprtLoadinTitleLogo_us;
        imgLoadingGageBase.sprite = sprtLoadinTitleLogo_us;
        switch(SingletonMonoBehaviour<GlobalData>.Instance.localize){
            case GlobalData.LOCALIZE.JP: //日本語
                imgLoadingGage.sprite = sprtLoadinTitleLogo_jp;
                imgLoadingGageBase.sprite = sprtLoadinTitleLogo_jp;
                break;
            case GlobalData.LOCALIZE.US: //英語
                imgLoadingGage.sprite = sprtLoadinTitleLogo_us;
                imgLoadingGageBase.sprite = sprtLoadinTitleLogo_us;
                break;
        }
    }

    // ローディング初回 配置
    private void firstLoadingFill(){
        //初回のゲージ設定値
        float fillVal = UnityEngine.Random.Range(0.2f, 0.35f);

        // Fills from 0 (set in Awake) to the random first value over 0.75 s, and only on
        // completion frees memory and starts the async load, so loading never overlaps this first
        // stage.
        DOTween.To(() => imgLoadingGage.fillAmount, (float fillAmount) => imgLoadingGage.fillAmount = fillAmount, fillVal, 0.75f)
        .SetEase(Ease.Linear)
        .OnComplete(() =>
        {

            GC.Collect();
            Resources.UnloadUnusedAssets();

            StartCoroutine(loadScene());
        });

    }

    // ローディング 配置
    private void startLoadingFill(bool isFull){
        // Partial stage: target 0.81–0.86, time from the tip's level (1→1 s, 2→1.5 s, 3→2 s,
        // otherwise 1 s). Full stage: target 1 over 0.25–0.35 s. Both wait a random 0.05–0.1 s
        // first; e.g. a level 2 tip moves the gauge from about 0.3 to about 0.83 over 1.5 s.
        float fillVal = isFull ? 1f : UnityEngine.Random.Range(0.81f, 0.86f);
        float disTime = UnityEngine.Random.Range(0.05f, 0.1f);

        float fillTime = 0.1f;
        if(isFull){
            fillTime = UnityEngine.Random.Range(0.25f, 0.35f);
        }else{
            // Uses tipsEntity from setTipsData; the partial stage only runs after loadScene, which
            // only starts on the sceneChangeLoad path where Start already set the tip.
            switch(_tipsCtrl.tipsEntity.TipsLevel){
                case 1:
                    fillTime = 1f;
                    break;
                case 2:
                    fillTime = 1.5f;
                    break;
                case 3:
                    fillTime = 2f;
                    break;
                default:
                    fillTime = 1f;
                    break;
            }

        }

        DOTween.To(() => imgLoadingGage.fillAmount, (float fillAmount) => imgLoadingGage.fillAmount = fillAmount, isFull ? 1f : fillVal, fillTime)
        .SetEase(Ease.Linear)
        .SetDelay(disTime)
        .OnComplete(() =>
        {

            if(isFull){
                if(SingletonMonoBehaviour<GlobalData>.Instance.nextScene == GlobalData.SCENE_TYPE.SCENE_GAME){
                    //ゲーム カウントパターンの取得
                    DGameAccess dGameAccess = new DGameAccess();
                    List<DGameEntity> dGameEntity;
                    // When this query returns no row, no play is counted and
                    // isScoreUpMovieAnnounce keeps whatever value it already had.
                    dGameEntity = dGameAccess.selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 1);
                    
                    if(dGameEntity.Count > 0){

                        //プレイしたステージ回数を加算
                        MStageAccess mStageAccess = new MStageAccess();
                        List<MStageEntity> mStageEntity;
                        mStageEntity = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, dGameEntity[0].CurrentStageNo);
                        // The PlayCount increment comes before checkScoreUpMovieAnnounceGame, so
                        // the even-total test below already counts this play.
                        mStageAccess.updateData(dGameEntity[0].CurrentStageNo, "PlayCount", mStageEntity[0].PlayCount + 1);

                        // The announce check runs only when scoreUp is NONE and the current stage is
                        // not 3; otherwise the flag is cleared.
                        if(SingletonMonoBehaviour<GlobalData>.Instance.scoreUp == GlobalData.SCORE_UP_TYPE.NONE && dGameEntity[0].CurrentStageNo != 3){
                            SingletonMonoBehaviour<GlobalData>.Instance.isScoreUpMovieAnnounce = checkScoreUpMovieAnnounceGame();
                        }else{
                            SingletonMonoBehaviour<GlobalData>.Instance.isScoreUpMovieAnnounce = false;
                        }
                    }
                }
                
                // The 0.5 s pause comes after the gauge is full and before the tap prompt appears
                // and taps are accepted.
                DOVirtual.DelayedCall(0.5f, () =>{
                    loadingAfter();
                });
            }else{
                // Counts this tip as shown once its partial stage is done, then chains into the
                // full stage.
                _tipsCtrl.updateTipsDispCount();
                startLoadingFill(true);
            }
        });

    }

    // ゲージ後に行う工程
    private void loadingAfter(){
        txtPleaseTapScreen.SetActive(true);
        _screenEnable = true;
    }

    // 画面が押された時
    public void toNextScene(){
        // A loaded scene alone is not enough, because the gauge must also have finished. nextScene
        // is reset to SCENE_NONE before activation.
        if (_screenEnable && _sceneLoaded) {
            SingletonMonoBehaviour<GlobalData>.Instance.nextScene = GlobalData.SCENE_TYPE.SCENE_NONE;
            _screenEnable = false;
            nextSceneTran();
        }

    }

    private void nextSceneTran(){
        // Lets the held async operation finish and switch to the target scene, which also ends the
        // wait in loadScene.
        _async.allowSceneActivation = true;
    }

    private IEnumerator loadScene()
    {
        _async = SceneManager.LoadSceneAsync(_nextSceneNm);
        // With activation disabled, Unity holds the load at 0.9 progress, so the loop below waits
        // for 0.9 rather than isDone.
        _async.allowSceneActivation = false;

        while (_async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        _sceneLoaded = true;

        // Stays suspended until the operation completes, which happens only after toNextScene
        // allows activation.
        yield return _async;
    }

    /// <summary>
    /// Returns true only when every stage has PlayCount of at least 1 and the total is even. For
    /// example, counts 1,2,1 sum to 4 and give true; 1,2,2 sum to 5 and give false; any 0 gives
    /// false; an empty list sums to 0 and gives true.
    /// </summary>
    private bool checkScoreUpMovieAnnounceGame(){
        bool result = true;

        MStageAccess mStageAccess = new MStageAccess();
        List<MStageEntity> mStageEntity;
        mStageEntity = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_ALL);

        int playStageSum = 0;
        for (int i = 0; i < mStageEntity.Count; i++) {
            playStageSum += mStageEntity[i].PlayCount;
            if (mStageEntity[i].PlayCount <= 0) {
                result = false;
            }
        }

        if (playStageSum % 2 != 0) {
            result = false;
        }

        return result;
    }

}
