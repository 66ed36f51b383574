/*
 * Runs one play session of a stage: Awake caches controllers from Inspector objects, Start sets up
 * the data, gauge, score and music, and then the session moves forward through chained steps. Many
 * public methods are not called within this class, so other components call them as entry points
 * when their own step ends. Taps go to screenTapTran and screenTapOffTran, which read
 * _screenTapMode and _attackTapStatus to decide what an input does. An attack runs attack, then
 * startPlayerJump, startClashTran and landingAfterTran, and repeats until no minor enemies remain.
 * The boss phase then runs through caution, appearance, events, the HP gauge, and finally results
 * or failure. Scene changes all load "MidScene" after setting GlobalData.nextScene, and Update
 * reacts to reward-movie results.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using TMPro;

public class GameSceneController : MonoBehaviour {

	/// <summary>
	/// Selects the branch that screenTapTran takes, and NONE makes taps do nothing. TO_TITLE is set
	/// to 9 explicitly, so it does not follow BOSS_EVENT_NEXT (2) in sequence.
	/// </summary>
	public enum SCREEN_TAP_MODE
	{
		NONE = 0,
		ATTACK ,
		BOSS_EVENT_NEXT,
		TO_TITLE = 9,
	}

	/// <summary>
	/// Tracks the press and release of one attack. screenTapOffTran acts only when the status is
	/// TAP_NOW, so a release with no matching press in ATTACK mode is ignored.
	/// </summary>
	public enum ATTACK_TAP_STATUS
	{
		NONE = 0,
		TAP_NOW ,
		TAP_OFF
	}

    /// <summary>
    /// Awake fetches one controller component from each of these objects. Each object must carry
    /// that component, or the cached field below is null.
    /// </summary>
    [HeaderAttribute("スクリプト参照用のオブジェクト")]
    [SerializeField] private GameObject objScore;
	[SerializeField] private GameObject objRemainingZako;
	[SerializeField] private GameObject objAppearBoss;
	[SerializeField] private GameObject objPlayer;
	[SerializeField] private GameObject objZakoBack;
	[SerializeField] private GameObject objZakoFront;
	[SerializeField] private GameObject objBoss;
	[SerializeField] private GameObject objFireEffect;
	[SerializeField] private GameObject objTimingGage;
	[SerializeField] private GameObject objCaution;
	[SerializeField] private GameObject objHeader;
	[SerializeField] private GameObject objAttackRank;
	[SerializeField] private GameObject objStageBackGround;
	[SerializeField] private GameObject pnlFailed;
	[SerializeField] private GameObject pnlResult;
	[SerializeField] private GameObject objBossEvent;
	[SerializeField] private GameObject objContinueAlert;
	[SerializeField] private GameObject objCutIn;
	[SerializeField] private GameObject objTutorial;

	[HeaderAttribute("子オブジェクトのスクリプト")]
	[SerializeField] private DataController dataCtrl;
	[SerializeField] private LocalGameData localGameData;
	[SerializeField] private MainTransaction mainTran;

    /// <summary>
    /// Shown only when the score-up type is DOUBLE (see dispScoreUpAnnounce).
    /// </summary>
    [SerializeField] private TextMeshProUGUI txtScoreUpAnnounce;

    //キャッシュ用
    private GlobalData _globalData;
    /// <summary>
    /// These fields stay null when ObjGlobalData is not found. toTitle, restart, toEnding,
    /// faileDispAfterTran and the CONTINUE branch of Update all use _globalData.
    /// </summary>
    private AdMobManager _admobMngr;

	private ScoreController _scoreCtrl;
	private RemainingZakoController _remainingZakoCtrl;
	private AppearBossController _appearBossCtrl;

	private PlayerAnimation _playerAnimation;
	private ZakoFrontController _zakoFrontCtrl;
	private ZakoBackController _zakoBackCtrl;

	private BossController _bossCtrl;
	private FireEffectController _fireEffectCtrl;

	private TimingGageController _timingGageCtrl;

	private CautionController _cautionCtrl;

	private FailedController _failedCtrl;

	private ResultController _resultCtrl;

	private HeaderController _headerCtrl;

	private AttackRankController _attackRankCtrl;

	private BossEventController _bossEventCtrl;

	private BackGroundController _backGroundCtrl;

	private ContinueAlertController _continueAlertCtrl;

	private CutInController _cutInCtrl;

	private TutorialController _tutorialCtrl;

	/// <summary>
	/// Carries the clash count from startPlayerJump, which sets it, to startClashTran, which reads
	/// it later in the same attack.
	/// </summary>
	private int _clashZakoCount = 0;

	/// <summary>
	/// This is the gate for tap input. Steps that finish a phase set it to ATTACK, and
	/// screenTapOffTran and startPlayerJump reset it to NONE, so further taps do nothing while the
	/// animations play.
	/// </summary>
	private SCREEN_TAP_MODE _screenTapMode = SCREEN_TAP_MODE.NONE;

    private ATTACK_TAP_STATUS _attackTapStatus = ATTACK_TAP_STATUS.NONE; 

	private void Awake(){
		// Application.targetFrameRate only takes effect when vSync is off, so vSyncCount is
		// cleared first.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 45; 

		_scoreCtrl = objScore.GetComponent<ScoreController>();
		_remainingZakoCtrl = objRemainingZako.GetComponent<RemainingZakoController>();
		_appearBossCtrl = objAppearBoss.GetComponent<AppearBossController>();

		_playerAnimation = objPlayer.GetComponent<PlayerAnimation>();
		_zakoBackCtrl = objZakoBack.GetComponent<ZakoBackController>();
		_zakoFrontCtrl = objZakoFront.GetComponent<ZakoFrontController>();

		_bossCtrl = objBoss.GetComponent<BossController>();
		_fireEffectCtrl = objFireEffect.GetComponent<FireEffectController>();

		_timingGageCtrl = objTimingGage.GetComponent<TimingGageController>();
		_cautionCtrl = objCaution.GetComponent<CautionController>();
		_failedCtrl = pnlFailed.GetComponent<FailedController>();
		_resultCtrl = pnlResult.GetComponent<ResultController>();
		_headerCtrl = objHeader.GetComponent<HeaderController>();
		_attackRankCtrl = objAttackRank.GetComponent<AttackRankController>();
		_backGroundCtrl = objStageBackGround.GetComponent<BackGroundController>();
		_bossEventCtrl = objBossEvent.GetComponent<BossEventController>();
		_continueAlertCtrl = objContinueAlert.GetComponent<ContinueAlertController>();

		_cutInCtrl = objCutIn.GetComponent<CutInController>();

		_tutorialCtrl = objTutorial.GetComponent<TutorialController>();

        //永続オブジェクトを重ねて参照（いざというとき）
        GameObject objGlobalData = GameObject.Find("ObjGlobalData");
        // If the object is missing, both cached fields stay null.
        if(objGlobalData != null){
            _globalData = objGlobalData.GetComponent<GlobalData>();
            _admobMngr = objGlobalData.GetComponent<AdMobManager>();
        }
	}

	// Use this for initialization
	void Start () {
		// Game data is initialised first because every later line in Start reads from
		// localGameData.
		dataCtrl.initGameData();
		dataCtrl.checkToUpdateAlbumZakoData(localGameData.dGameEntity.AppearZako);
		_backGroundCtrl.setBackGroundSky(localGameData.dGameEntity.CurrentStageNo);
		_backGroundCtrl.setCloudColor(localGameData.dGameEntity.CurrentStageNo);

		// The gauge is built from the current ranges, then hidden until the first attack phase
		// turns it on.
		_timingGageCtrl.setGageBase(localGameData.Range.Nice,localGameData.Range.Good,localGameData.Range.VeryGood,false);
		_timingGageCtrl.hiddenTimingGage();

		_scoreCtrl.dispScore(localGameData.dGameEntity.Score);

		// The counter starts at 0, and playerStandbyAfterTran later animates it to the real
		// remaining count.
		_remainingZakoCtrl.dispRemainingZakoCount(0);

		// At the start the speed is set with boss number 0 and no boss battle.
		_timingGageCtrl.setTimingGageSpeed(localGameData.dGameEntity.CurrentStageNo,0,false,false);

		_attackRankCtrl.initDisp();

		_bossCtrl.initBossHpGage();
		_bossCtrl.dispObjBossHp(false);
        
        dispScoreUpAnnounce();

		_tutorialCtrl.init();
		//Bgm
		switch (localGameData.dGameEntity.CurrentStageNo){
			case 1:
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_stageA",0.9f);
				break;
			case 2:
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_stageB",0.9f);
				break;
			case 3:
				SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_stageC",0.9f);
				break;
			// Any other stage number starts no music here. The boss phase later plays its own
			// tracks in cautionAfterTran.
			default:

				break;
		}
	}
	
	// Update is called once per frame
    private void Update () {
        //動画広告関連
        if(SingletonMonoBehaviour<AdfuriMovieController>.Instance.viewMovieNow && SingletonMonoBehaviour<AdfuriMovieController>.Instance.viewMovieFinished){           
            // This block runs once for each finished movie, because all three controller flags are
            // cleared at the end. compMovieStatus chooses between the reward path and the failure
            // alert.
            if(SingletonMonoBehaviour<AdfuriMovieController>.Instance.compMovieStatus){
                switch(SingletonMonoBehaviour<AdfuriMovieController>.Instance.movieType){
                    case AdfuriMovieController.MOVIE_TYPE.CONTINUE:
                        // faileDispAfterTran reads this flag. When it is true, it offers only the
                        // return to the title, not another continue.
                        _globalData.isContinueGame = true;
                        DOVirtual.DelayedCall(0.5f, delegate {
                            SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.AD_MOVIE_CONTINUE);
                            restart();       
                        });
                        break;
                    case AdfuriMovieController.MOVIE_TYPE.SCORE_UP:
                        DOVirtual.DelayedCall(0.1f,delegate{
                            // The score-up type is raised to TRIPLE before startScoreUp, so the
                            // result screen uses the new value.
                            SingletonMonoBehaviour<GlobalData>.Instance.scoreUp = GlobalData.SCORE_UP_TYPE.TRIPLE;
                            SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.AD_MOVIE_SCORE_UP);
                            _resultCtrl.startScoreUp();
                        });
                        break;
                    default:
                        break;
                }
            }
            else{//報酬失敗
                _continueAlertCtrl.dispContinueAlert(ContinueAlertController.ALERT_TYPE.MOVIE_PLAY_FAILED);
            }
            // The flags are reset whatever the outcome was, so the next frame does not handle the
            // same movie again.
            SingletonMonoBehaviour<AdfuriMovieController>.Instance.viewMovieNow = false;
            SingletonMonoBehaviour<AdfuriMovieController>.Instance.viewMovieFinished = false;
            SingletonMonoBehaviour<AdfuriMovieController>.Instance.compMovieStatus = false;
        }
    }

	public void screenTapTran(){
		// In ATTACK mode the gauge is frozen first, so attack() reads the value from the moment of
		// the tap, one short tween delay later.
		switch (_screenTapMode){
			case SCREEN_TAP_MODE.ATTACK:
                _attackTapStatus = ATTACK_TAP_STATUS.TAP_NOW;
                _timingGageCtrl.stopTimingGage();
                DOVirtual.DelayedCall(0.01f, delegate {
				    attack();
                });
				break;
			case SCREEN_TAP_MODE.BOSS_EVENT_NEXT:
				// The mode is cleared before the next page shows, so taps made during the page's
				// display do not skip ahead. Example: the current event is 2, so event 3 is
				// checked. If it exists, it is shown. If not, the boss album entry is updated and
				// the event view is hidden.
				_screenTapMode = SCREEN_TAP_MODE.NONE;
				if(_bossEventCtrl.checkNextBossEvent(_bossEventCtrl.getCurrentEventNo() + 1)){
					_bossEventCtrl.dispBossEvent(_bossEventCtrl.getCurrentEventNo() + 1);
				}
				else{
					dataCtrl.checkToUpdateAlbumBossData(localGameData.dGameEntity.AppearBossNo);
					_bossEventCtrl.hiddenBossEvent();
				}
				break;
			case SCREEN_TAP_MODE.TO_TITLE:
				_globalData.sceneChangeLoad = false;
				toTitle();
				break;
			case SCREEN_TAP_MODE.NONE:
			default:
				break;
        }
	}

	public void screenTapOffTran(){
		// Releasing the tap ends attack input. The jump starts right away if the standby animation
		// has finished, or after 0.4 s if it has not.
		if(_screenTapMode == SCREEN_TAP_MODE.ATTACK && _attackTapStatus == ATTACK_TAP_STATUS.TAP_NOW){
			_screenTapMode = SCREEN_TAP_MODE.NONE;
            _attackTapStatus = ATTACK_TAP_STATUS.TAP_OFF;
            if(_playerAnimation.checkAttackStandbyComp()){
                startPlayerJump();
            }
            else{
                DOVirtual.DelayedCall(0.4f, delegate {
                    startPlayerJump();
                });
            }
			
		}
        
	}

    private void dispScoreUpAnnounce(){
        // The English text is set first and then replaced when the language is JP. The <br> tag
        // gives a TextMeshPro line break.
        if(SingletonMonoBehaviour<GlobalData>.Instance.scoreUp == GlobalData.SCORE_UP_TYPE.DOUBLE){
            txtScoreUpAnnounce.gameObject.SetActive(true);
            txtScoreUpAnnounce.text = "MAD SCORE ×2<br>by clearing the stage";
            if(SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP){
                txtScoreUpAnnounce.text = "ステージクリアで<br>MAD SCORE ×2";
            }     
        }else{
            txtScoreUpAnnounce.gameObject.SetActive(false);
        }
    }

	private void attack(){
		//アタックランク処理
		localGameData.attack_rank = mainTran.get(_timingGageCtrl.getTimingGageVal());
		// The flag can only change from true to false here: one rank other than VERY_GOOD clears
		// it for the rest of the session.
		if (localGameData.allVeryGood){//全部VERY GOODだったら
			if (localGameData.attack_rank != LocalGameData.ATTACK_RANK.VERY_GOOD){
				localGameData.allVeryGood = false;
			}
		}

		//加算スコア
		if (!localGameData.isBossBattle){
			// The minor-enemy score takes this attack's clash count; startPlayerJump stores the
			// same count in _clashZakoCount later.
			localGameData.plusScore = _scoreCtrl.getZakoPhaseScore(mainTran.getZakoClashCount(localGameData.attack_rank),localGameData.attack_rank);
		}
		else{
			// In the boss phase the score depends on the rank alone, with no clash count.
			localGameData.plusScore = _scoreCtrl.getBossPhaseScore(localGameData.attack_rank);
		}

		// The rank and its points are shown before the score total is updated, which happens in
		// startPlayerJump.
		_attackRankCtrl.startDisp(localGameData.attack_rank,localGameData.plusScore,true);
        
		// A BOO stops the music and sends a failure event for stages 1 to 3, split between the
		// minor-enemy and boss phases, then plays the failure motion. Any other rank moves the
		// player to attack standby.
		if (localGameData.attack_rank == LocalGameData.ATTACK_RANK.BOO){
            SingletonMonoBehaviour<AudioManager>.Instance.stopBGM();
			if (!localGameData.isBossBattle){
                switch (localGameData.dGameEntity.CurrentStageNo){
                    case 1:
                        SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_A_FAILED_ZAKO);
                        break;
                    case 2:
                        SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_B_FAILED_ZAKO);
                        break;
                    case 3:
                        SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_C_FAILED_ZAKO);
                        break;
                    default:
                        break;
                }
			}
			else{
                switch (localGameData.dGameEntity.CurrentStageNo){
                    case 1:
                        SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_A_FAILED_BOSS);
                        break;
                    case 2:
                        SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_B_FAILED_BOSS);
                        break;
                    case 3:
                        SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_C_FAILED_BOSS);
                        break;
                    default:
                        break;
                }
			}
			_playerAnimation.changeToFailed();
		}
		else{
			_playerAnimation.changeToAttackStandby();
		}
	}

	public void playerStandbyAfterTran(){
		// The back row shows every enemy the stage defines, and the counter animates to the
		// remaining count.
		_zakoBackCtrl.zakoDispAll(localGameData.mStageEntity.AppearZako);
		_remainingZakoCtrl.startDispRemainingZakoCount(localGameData.dGameEntity.RemainingZako);
	}

	public void firstDispRemainingZakoCountAfterTran(){
		//チュートリアル判定
		if(localGameData.mSystemEntity.TutorialComp == 0){
			DOVirtual.DelayedCall(0.5f,delegate{
				_tutorialCtrl.dispTutorial();
			});
		}
		else{
			// The back row fades, and the front row fills 0.3 s later.
			_zakoBackCtrl.backZakoFade();
			DOVirtual.DelayedCall(0.3f,delegate{
				zakoDispAll();
			});
		}
	}

	private void zakoDispAll(){
		_zakoFrontCtrl.zakoDispAll(localGameData.mStageEntity.AppearZako);
	}

	public void startPlayerJump(){
		// Input stays off until a later step sets ATTACK again.
		_screenTapMode = SCREEN_TAP_MODE.NONE;
		if (!localGameData.isBossBattle){
			// The clash count is worked out again from the same rank and kept for startClashTran,
			// and the remaining enemies are reduced by that count.
			_clashZakoCount = mainTran.getZakoClashCount(localGameData.attack_rank);

			dataCtrl.updateRemainingZako(_clashZakoCount);
		}
		else{
			// A BOO deals no damage, but plusScore is still added below.
			if(localGameData.attack_rank != LocalGameData.ATTACK_RANK.BOO){
				//ダメージ値
				localGameData.damageVal = mainTran.getDamage(localGameData.attack_rank);
				// HP can drop below zero. Example: 30 HP with 50 damage gives -20, and
				// startClashTran treats any value of 0 or less as defeated.
				_bossCtrl.currentHp -= localGameData.damageVal;
                StartCoroutine(_bossCtrl.damage(0.3f));
			}
		}
        //共通処理
		localGameData.dGameEntity.Score += localGameData.plusScore;
		_playerAnimation.playerAttack(localGameData.attack_rank);
	}

	public void startFireEffectTran(){
		_fireEffectCtrl.startFireEffect(3);
	}

	public void startClashTran(){
		if (!localGameData.isBossBattle){
			// The front row clashes the count stored in startPlayerJump, then the counter animates
			// to the reduced remaining value.
			_zakoFrontCtrl.clashZako(_clashZakoCount);

			//残りザコ数表示テキスト
			_remainingZakoCtrl.startDispRemainingZakoCount(localGameData.dGameEntity.RemainingZako);
		}
		else{
            _bossCtrl.startDispBossHp(_bossCtrl.currentHp);
			// The HP gauge animates to the new value first, then a defeated boss starts its clash
			// sequence.
			if (_bossCtrl.currentHp <= 0){
				_bossCtrl.bossClash();
			}
		}

		_scoreCtrl.dispScore(localGameData.dGameEntity.Score);
	}

	public void landingAfterTran(){
        //次のタイミングゲージに必要な情報を設定する
		_timingGageCtrl.setToDispTimingGageVal(0);
		// The fourth argument is true once HP is at or below a quarter of the maximum. Example:
		// MaxHp 100 with HP 25 gives true, and HP 26 gives false. In the minor-enemy phase this
		// value is still computed, but isBossBattle is false.
		_timingGageCtrl.setTimingGageSpeed(localGameData.dGameEntity.CurrentStageNo,localGameData.dGameEntity.AppearBossNo,localGameData.isBossBattle,localGameData.mBossEntity.MaxHp / 4 >= _bossCtrl.currentHp);

		// The attack range is updated from this attack's rank before the gauge is rebuilt, so the
		// new ranges are the ones drawn.
		dataCtrl.updateAttackRange(localGameData.attack_rank);
		_timingGageCtrl.setGageBase(localGameData.Range.Nice,localGameData.Range.Good,localGameData.Range.VeryGood,true);

		//ザコ表示開始
		if (!localGameData.isBossBattle){
			// After a BOO in the minor-enemy phase, the enemies do not move forward and the gauge
			// plays for the landing.
			if (localGameData.attack_rank == LocalGameData.ATTACK_RANK.BOO){//ブー
				_timingGageCtrl.playTimingGage(false);//着地時のタイミングゲージ
			}
			else{
				DOVirtual.DelayedCall(0.5f,delegate{
                    startZakoToFrontTran();
                });
			}			
		}
		else{//ボス
            // Play resumes only while the boss has HP left. At 0 or below, the clash sequence
            // started in startClashTran takes over.
            if(_bossCtrl.currentHp > 0){
               DOVirtual.DelayedCall(0.5f,delegate{
                   bossBattleLandingAfterTran();
                });
            }
		}

		_playerAnimation.changeToRun();
	}

	public void finaFireAfterTran(){
		// Moves the player into the landing animation.
		_playerAnimation.changeToLanding();
	}

	public void startZakoToFrontTran(){
		// While enemies remain, the back row is trimmed against the front-row limit, the front row
		// moves up and is refilled, and zakoDispReplenishmentAfterTran then turns input back on.
		// At zero the boss phase begins: the music fades, the gauge dims to half alpha, and the
		// caution starts 1.2 s later.
		if (localGameData.dGameEntity.RemainingZako > 0){
			// The back-row cleanup depends on the remaining count.
			_zakoBackCtrl.checkToDestroy(localGameData.dGameEntity.RemainingZako,ZakoFrontController.ZAKO_DISP_LIMIT);
			_zakoFrontCtrl.zakoToFront();

			//次のザコ追加分
			_zakoFrontCtrl.zakoDispReplenishment(localGameData.dGameEntity.RemainingZako,localGameData.mStageEntity.AppearZako);
		}
		else{
            //ボス戦開始
			SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM(0.8f);
			_timingGageCtrl.changeTimingGageObjectAlpha(0.5f);
			DOVirtual.DelayedCall(1.2f,delegate{startCaution();});
		}
	}

	public void zakoDispReplenishmentAfterTran(){
		// The gauge is rebuilt and restarted, and taps attack again.
		_timingGageCtrl.setGageBase(localGameData.Range.Nice,localGameData.Range.Good,localGameData.Range.VeryGood,false);
		_timingGageCtrl.playTimingGage(true);
		_screenTapMode = SCREEN_TAP_MODE.ATTACK;
	}

	private void bossBattleLandingAfterTran(){
		// Resumes boss attacks after a landing. landingAfterTran calls it only while HP is above
		// zero.
		_timingGageCtrl.playTimingGage(true);
		_screenTapMode = SCREEN_TAP_MODE.ATTACK;
	}

	public void startCaution(){
		// From this point attack, startPlayerJump, startClashTran and landingAfterTran all take
		// their boss branches. It runs again for the last boss, from hiddenBossEventAfterTran.
		localGameData.isBossBattle = true;
		_cautionCtrl.startDispCaution();
	}

	public void cautionAfterTran(){
        // Boss numbers 1 to 6 get the normal boss track, and 7 and above get the last-battle
        // track. Only boss 7 adds a 2.0 s delay to its appearance.
        if(localGameData.dGameEntity.AppearBossNo <= 6){
           SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_boss",0.9f);
        }else{
           SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_lastbattle",0.9f);
        }
		float appMoveTime = 0.0f;//遅延用の時間
		if(localGameData.dGameEntity.AppearBossNo == 7){
			appMoveTime = 2.0f;
		}

		_bossCtrl.bossAppear(localGameData.dGameEntity.AppearBossNo,localGameData.mBossEntity.MaxHp,appMoveTime);
	}

	public void bossAppearAfterTran(){
		// The minor-enemy counter is hidden for the rest of the boss phase.
		objRemainingZako.SetActive(false);

		// For the last boss, the name and a full HP gauge in the default colour are shown right
		// away. Other bosses first record their appearance and run an event whose situation
		// depends on how many times they have appeared.
		if (localGameData.isLastBossBattle){//ラスボス
			_appearBossCtrl.dispAppearBossContent(localGameData.dGameEntity.AppearBossNo,localGameData.bossNm);

			_bossCtrl.setDefaultColorToHpGage();
			_bossCtrl.startDispBossHp(_bossCtrl.maxHp);
		}
		else{
			dataCtrl.updateLastAppearBoss(localGameData.dGameEntity.AppearBossNo);
			_bossEventCtrl.startBossEvent((int)SingletonMonoBehaviour<GlobalData>.Instance.localize,localGameData.dGameEntity.AppearBossNo,dataCtrl.getBossEventSituation(localGameData.dGameEntity.AppearBossNo,localGameData.mBossEntity.AppearCount));
		}
	}

	//ボスアピアランスを隠した後の処理
	public void hiddenBossEventAfterTran(){
		// The appearance count goes up each time a boss event closes, including the last-boss
		// events and the closing event before the final result.
		dataCtrl.updateBossAppearCount(localGameData.mBossEntity.AppearCount + 1);

		// Routes to one of three places: the last boss gets a new caution, the closing event leads
		// to the final result, and any other boss shows its name and fills its HP gauge.
		if (localGameData.isLastBossBattle){//ラスボス
			startCaution();
		}
		else{
			if (localGameData.toFinalResult){
                _timingGageCtrl.hiddenTimingGage();
                _resultCtrl.startDispResult();
			}
			else{
				_appearBossCtrl.dispAppearBossContent(localGameData.dGameEntity.AppearBossNo,localGameData.bossNm);

				_bossCtrl.startDispBossHp(_bossCtrl.maxHp);
			}
		}

	}

	public void dispBossHpGageAfterTran(bool isToFull = false){
		// This acts only when the gauge was filled to full. The gauge is rebuilt twice, once
		// before and once after recoverTimingGageBeforeBossBattle, so the second build uses the
		// restored ranges. Attacks resume 0.5 s later.
		if (isToFull){//ボス最終戦の場合
			_timingGageCtrl.setGageBase(localGameData.Range.Nice,localGameData.Range.Good,localGameData.Range.VeryGood,false);
			_timingGageCtrl.changeTimingGageObjectAlpha(1.0f);
			dataCtrl.recoverTimingGageBeforeBossBattle();
			_timingGageCtrl.setGageBase(localGameData.Range.Nice,localGameData.Range.Good,localGameData.Range.VeryGood,true);
            DOVirtual.DelayedCall(0.5f,delegate{
				_timingGageCtrl.playTimingGage(true);
				_screenTapMode = SCREEN_TAP_MODE.ATTACK;
			});
		}
	}

	public void bossClashAfterTran(){
		// Example trace: defeating boss 7 sets boss 8 and the last-battle flag, then event 1
		// plays. Closing it calls startCaution, cautionAfterTran plays the last-battle track with
		// no delay, and bossAppearAfterTran takes the last-boss branch. Defeating boss 8 sets
		// toFinalResult, then event 2 plays, and closing it opens the result.
		dataCtrl.updateBossDownCount(localGameData.mBossEntity.DownCount + 1);
		if (localGameData.dGameEntity.AppearBossNo == 7){//ラスボス戦へ
			localGameData.isLastBossBattle = true;
			localGameData.dGameEntity.AppearBossNo = 8;
			dataCtrl.initBossData(localGameData.dGameEntity.AppearBossNo);

            DOVirtual.DelayedCall(1.0f,delegate{
				startLastBossEvent();
			});
		}
		else if (localGameData.dGameEntity.AppearBossNo == 8){//ラスボス戦終了
			localGameData.isLastBossBattle = false;
			localGameData.toFinalResult = true;
			_headerCtrl.hiddenHeader();
            SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_C_CLEAR);
            DOVirtual.DelayedCall(1.0f, delegate {
                startLastBossClashAfterEvent();
            });
        }
        else{
			// For any other boss the result opens directly. A clear event is sent only for stages
			// 1 and 2, and the next boss is unlocked.
			_timingGageCtrl.hiddenTimingGage();
			_headerCtrl.hiddenHeader();
			_resultCtrl.startDispResult();
            //通常ボスクリア時
            switch (localGameData.dGameEntity.CurrentStageNo){
                case 1:
                    SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_A_CLEAR);
                    break;
                case 2:
                    SingletonMonoBehaviour<UnityAnalyticsManager>.Instance.sendCustomEvent(UnityAnalyticsManager.EVENT_TYPE.STAGE_B_CLEAR);
                    break;
            }
			dataCtrl.openUpperBoss(localGameData.dGameEntity.AppearBossNo);
		}

		// In every branch the HP gauge is hidden and the music fades.
		_bossCtrl.dispObjBossHp(false);

		SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM (1.0f);
	}

	public void dispResultBackGroundAfterTran(){
		pnlResult.SetActive(true);
		// The final result keeps the music that is already playing.
		if(!localGameData.toFinalResult){
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_result");
		}

		// The display receives the stage score and the boss bonus as separate values, and the
		// bonus is added afterwards. Example: 1200 and 300 are shown, and the score becomes 1500.
		_resultCtrl.startDispResultScore(localGameData.dGameEntity.Score,localGameData.mBossEntity.Score);
  
        localGameData.dGameEntity.Score += localGameData.mBossEntity.Score;
	}

	public void dispResultScoreAfterTran(){
		// With no score-up, a normal result goes to the winning motion and the final result shows
		// its footer after 1 s. With any score-up, startScoreUp runs instead.
		if(SingletonMonoBehaviour<GlobalData>.Instance.scoreUp == GlobalData.SCORE_UP_TYPE.NONE){
			if(!localGameData.toFinalResult){
				toWinningMotion();
			}
			else{
				DOVirtual.DelayedCall(1.0f,
				delegate{
					_resultCtrl.dispResultFotterContent(true);
				});
			}
		}
		else{//ボーナス付き
			_resultCtrl.startScoreUp();
		}
	}

	public void toWinningMotion(){
		// Starts the winning animation, which leads on to winningAfterTran.
		_playerAnimation.changeWinning();
	}

	public void winningAfterTran(){
		// The background stops scrolling before the result poem is shown.
		_backGroundCtrl.stopScroll();
		_resultCtrl.dispResultPoem();
	}

	public void dispResultPoemAfterTran(){
        // The score-up movie button is offered only when the announcement flag is on, a reward
        // movie is ready and the network can be reached. The footer appears 1 s later in every
        // case.
        if(SingletonMonoBehaviour<GlobalData>.Instance.isScoreUpMovieAnnounce && SingletonMonoBehaviour<AdfuriMovieController>.Instance.isPreparedMovieReward() && Application.internetReachability != NetworkReachability.NotReachable){
            _resultCtrl.dispScoreUpMovieButton(true);
        }
        DOVirtual.DelayedCall(1.0f,
			delegate{
				_resultCtrl.dispResultFotterContent(true);
			});
	}

	public void toTitle(){
		// toTitle, restart and toEnding all save the total score, set the next scene, and load the
		// intermediate "MidScene". Only restart sets sceneChangeLoad to true. The music fades over
		// 0.3 s here, 2.0 s on restart, and is not faded on ending.
		SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM(0.3f);
		dataCtrl.updateTotalScore(localGameData.dGameEntity.Score);
		_globalData.nextScene = GlobalData.SCENE_TYPE.SCENE_TITLE;
		_globalData.sceneChangeLoad = false;
        SceneManager.LoadScene("MidScene");
	}

	public void restart(){
		SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM(2.0f);
		dataCtrl.updateTotalScore(localGameData.dGameEntity.Score);
		_globalData.nextScene = GlobalData.SCENE_TYPE.SCENE_GAME;
		_globalData.sceneChangeLoad = true;
        SceneManager.LoadScene("MidScene");
	}

	public void toEnding(){
		dataCtrl.updateTotalScore(localGameData.dGameEntity.Score);
		_globalData.nextScene = GlobalData.SCENE_TYPE.SCENE_ENDING;
		_globalData.sceneChangeLoad = false;
		SceneManager.LoadScene("MidScene");
    }

	public void failedMotionAfterTran(){
		// The failure panel is shown, and the gauge dims to half alpha 0.3 s later.
		SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM(1.0f);

		pnlFailed.SetActive(true);
		_failedCtrl.startDispFailed();

		DOVirtual.DelayedCall(0.3f,
			delegate{
				_timingGageCtrl.changeTimingGageObjectAlpha(0.5f);
			});
	}

	public void faileDispAfterTran(){
		// Stages other than 3 always wait for a tap to return to the title. In stage 3, a loss to
		// boss 8 shows the cut-in button, which leads to cutInEndAfterTran and then
		// revivalAfterTran. A continue that was already used leads to the title. Otherwise a ready
		// reward movie with network access brings up a confirmation with taps turned off, and
		// Update handles the movie's result.
		if (localGameData.dGameEntity.CurrentStageNo != 3){
			_failedCtrl.dispPleaseTapScreen();
			_screenTapMode = SCREEN_TAP_MODE.TO_TITLE;
		}
		else{
			if (localGameData.dGameEntity.AppearBossNo == 8){
                _cutInCtrl.dispPushButton();
            }
            else if (_globalData.isContinueGame){
				_failedCtrl.dispPleaseTapScreen();
				_screenTapMode = SCREEN_TAP_MODE.TO_TITLE;
			}
			else if(!_globalData.isContinueGame){
                //報酬付き動画を見れるか（ネット接続、報酬付き動画が準備できているか）
                if(Application.internetReachability != NetworkReachability.NotReachable && AdfurikunMovieRewardUtility.instance.isPreparedMovieReward()){
                    _screenTapMode = SCREEN_TAP_MODE.NONE;
                    //コンファーム
                    SingletonMonoBehaviour<AdfuriMovieController>.Instance.movieType = AdfuriMovieController.MOVIE_TYPE.CONTINUE;
                    _continueAlertCtrl.dispContinueAlert(ContinueAlertController.ALERT_TYPE.CONFIRM_PLAY_MOVIE);
                }
                else{
                    _failedCtrl.dispPleaseTapScreen();
                    _screenTapMode = SCREEN_TAP_MODE.TO_TITLE;
                }
			}
			else{
				_failedCtrl.dispPleaseTapScreen();
				_screenTapMode = SCREEN_TAP_MODE.TO_TITLE;
			}
		}
	}

	private void startLastBossEvent(){
		// Event situation 1 is used for the last boss's entrance.
		_bossEventCtrl.startBossEvent((int)SingletonMonoBehaviour<GlobalData>.Instance.localize,localGameData.dGameEntity.AppearBossNo,1);
	}

	private void startLastBossClashAfterEvent(){
		// Event situation 2 is used after the last boss is defeated.
		_bossEventCtrl.startBossEvent((int)SingletonMonoBehaviour<GlobalData>.Instance.localize,localGameData.dGameEntity.AppearBossNo,2);
	}

	public int getCurrentTotalScore(){
		// Returns the stored total score from the game entity, not the current session score.
		return localGameData.dGameEntity.TotalScore;
	}

	//デバッグ用テスト
	public void debugTran(int debugNum){
		// Case 1 sets the counter to 0, case 2 sets the boss HP to 100 out of 100, case 3
		// subtracts 20 HP, and case 4 simulates a tap. Any other number does nothing.
		switch(debugNum){
			case 1://ザコ仕留め
				_remainingZakoCtrl.startDispRemainingZakoCount(0);
				break;
			case 2:
				_bossCtrl.maxHp = 100;
				_bossCtrl.currentHp = 100;
				_bossCtrl.startDispBossHp(_bossCtrl.currentHp);
				break;
			case 3:
				//ダメージにてBOSSのHPバーを減らす
				_bossCtrl.currentHp -= 20;
				_bossCtrl.startDispBossHp(_bossCtrl.currentHp);
                break;
			case 4:
				screenTapTran();
                break;
        }
	}

	/// <summary>
	/// BOSS_EVENT_NEXT is never set inside this class, so this is how another component switches
	/// taps to paging through boss events.
	/// </summary>
	public void setScreenTapMode(SCREEN_TAP_MODE screenTapMode){
		_screenTapMode = screenTapMode;
	}

	public int getBossNo(){
		// Returns the current boss number, which becomes 8 during the last battle.
		return localGameData.dGameEntity.AppearBossNo;
	}

	private void dispAdMobBanner(bool isDisp){
    }

	public void cutInEndAfterTran(){
		// The current track restarts 0.25 s after the revival slide begins.
		DOVirtual.DelayedCall(0.25f,
			delegate{
				SingletonMonoBehaviour<AudioManager>.Instance.playRestartCurrentBGM();
			});

		_playerAnimation.changeRevivalSlide();
	}

	public void revivalAfterTran(){
		// After revival the gauge plays again and taps attack.
		_timingGageCtrl.playTimingGage(true);
		_screenTapMode = SCREEN_TAP_MODE.ATTACK;
	}

	//2018-10-19追加
    //チュートリアル終わった後の処理
    public void closeTutorialAfter(){
		//チュートリアル完了フラグを更新
		dataCtrl.updateTutorialComp();

		//チュートリアル削除後の表記を見せるまで待つ
		DOVirtual.DelayedCall(1.0f,delegate{
			// Runs firstDispRemainingZakoCountAfterTran again, which reads TutorialComp once more
			// to choose its branch.
			firstDispRemainingZakoCountAfterTran();
		});
	}

	//動画再生
	public void playAdMovie(){
        // faileDispAfterTran sets the movie type to CONTINUE before its confirmation, so the
        // branch Update takes depends on what was set before playback.
        AdfurikunMovieRewardUtility.instance.playMovieReward();
	}

	//デバッグ用
	public void debugTran(){
		// The text object is looked up by name. It shows the three conditions that
		// dispResultPoemAfterTran checks, one per line.
		TextMeshProUGUI txtDebug = GameObject.Find("TxtDebug001").GetComponent<TextMeshProUGUI>();
		string debugText = "isScoreUpMovieAnnounce:" + (SingletonMonoBehaviour<GlobalData>.Instance.isScoreUpMovieAnnounce ? "true" : "false") ;
		debugText += "<br>isPreparedMovieReward():" + (SingletonMonoBehaviour<AdfuriMovieController>.Instance.isPreparedMovieReward() ? "true" : "false" );
        debugText += "<br>internetReachability:" + (Application.internetReachability != NetworkReachability.NotReachable ? "true" : "false" );
		txtDebug.text = debugText;
	}


}
