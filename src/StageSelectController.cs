/*
 * Drives the stage-select panel: it reads each stage's open state and unlock score through
 * MStageAccess, and each boss's encounter counts through MBossAccess, then sets button enablement,
 * lock overlays, boss tints and digit sprites from them. Start must run before dispThis, because
 * setDataText uses _commonUtil and _spriteChache and flushAfter uses _titleSceneMngr. An unlock
 * runs in steps: startUnlockMotion(stage, false) records _unlockStage and shakes that lock, and a
 * later call with isHigh true switches to the stronger shake and fades the BGM. After 0.4 s,
 * dispUnlockFlash fades a flash in, and flushAfter stops the shake, starts the score boost,
 * redraws the panel, fades the flash out and hands control back to TitleSceneManager. Choosing a
 * stage writes CurrentStageNo, and overGroundTweenToNextStage dims the screen before loading
 * MidScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class StageSelectController : MonoBehaviour {

	// アタッチオブジェクト
	[SerializeField]
	private Canvas canvas;
	[SerializeField]
	private GameObject objUtil;
	[SerializeField]
	private GameObject objTitleMngr;

	[SerializeField]
	private Button btnStage1;
	[SerializeField]
	private Button btnStage2;
	[SerializeField]
	private Button btnStage3;
	/// <summary>
	/// One image per boss of stage 1, in the order the boss query returns rows; rows beyond the
	/// array length are skipped by getStageBossImage.
	/// </summary>
	[SerializeField]
	private Image[] imgStageA_Boss;
	[SerializeField]
	private Image[] imgStageB_Boss;
	[SerializeField]
	private Image[] imgStageC_Boss;
	[SerializeField]
	private Image imgStageA_NmBase;
	[SerializeField]
	private Image imgStageB_NmBase;
	[SerializeField]
	private Image imgStageC_NmBase;
	[SerializeField]
	private Button btnUnlockStageB;
	[SerializeField]
	private Button btnUnlockStageC;
	[SerializeField]
	private GameObject objOpenTermStage2;
	[SerializeField]
	private GameObject objOpenTermStage3;
	/// <summary>
	/// Six digit images per stage; setOpenTermScore writes slots 0 to 5, so each array needs at
	/// least six entries.
	/// </summary>
	[SerializeField]
	private Image[] imgStageB_UnlockScoreNum;
	[SerializeField]
	private Image[] imgStageC_UnlockScoreNum;
	[SerializeField]
	private Button btnClose;
	[SerializeField]
	private GameObject objLock1;
	[SerializeField]
	private GameObject objLock2;
	[SerializeField]
	private GameObject objLock3;
	[SerializeField]
	private Image imgUnlockFlash;
	[SerializeField]
	private Image imgOverGround;
	[SerializeField]
	private TextMeshProUGUI txtScoreUpAnnounceStgA;
	[SerializeField]
	private TextMeshProUGUI txtScoreUpAnnounceStgB;
	[SerializeField]
	private TextMeshProUGUI txtStageOpenTerm;

	[SerializeField]
	private TextMeshProUGUI txtDebugStageA;
	[SerializeField]
	private TextMeshProUGUI txtDebugStageB;
	[SerializeField]
	private TextMeshProUGUI txtDebugStageC;

	private TitleSceneManager _titleSceneMngr;
	private CommonUtil _commonUtil;
	private SpriteChache _spriteChache;
	/// <summary>
	/// Set only by a non-high startUnlockMotion call and reset to -1 when the flash fade-out
	/// completes; 0 before any unlock, which matches no lock case.
	/// </summary>
	private int _unlockStage;	// どのステージのロック解除か記録

	// ステージ数はここで指定
	private const int STAGE_COUNT = 3;

	/// <summary>
	/// Holds the last unlock score drawn for stage 2, after negatives were clamped to 0.
	/// </summary>
	public int currentDispStageB_OpenTermScore;
	public int currentDispStageC_OpenTermScore;

	// Use this for initialization
	void Start () {
		// インスタンス取得
		_titleSceneMngr = objTitleMngr.GetComponent<TitleSceneManager> ();
		// Both helpers are read from the same objUtil object.
		_commonUtil = objUtil.GetComponent<CommonUtil> ();
		_spriteChache = objUtil.GetComponent<SpriteChache> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// 表示
	public void dispThis() {
		// hiddenThis parks the panel at x = 500 and deactivates it; this brings it back to the
		// origin before redrawing.
		this.gameObject.transform.position = new Vector2 (0f, 0f);
		this.gameObject.SetActive (true);

		// Redraws from the database first, so every show reflects the current open states and boss
		// counts.
		initDisp ();

		// Only JP gets the Japanese strings; any other localize value falls back to English.
		if (SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP) {
			txtScoreUpAnnounceStgA.text = "ステージクリアでMAD SCORE ×2";
			txtScoreUpAnnounceStgB.text = "ステージクリアでMAD SCORE ×2";
			txtStageOpenTerm.text = "ステージのUNLOCKにはMAD SCOREが必要";
		} else {
			txtScoreUpAnnounceStgA.text = "MAD SCORE×2 by clearing the stage";
			txtScoreUpAnnounceStgB.text = "MAD SCORE×2 by clearing the stage";
			txtStageOpenTerm.text = "MAD SCORE is required to unlock stage";
		}
	}

	// 非表示
	public void hiddenThis() {
		this.gameObject.transform.position = new Vector2 (500f, 0f);
		this.gameObject.SetActive (false);
		// The overlay is also turned off here, because buttonAllEnable leaves it active.
		imgOverGround.gameObject.SetActive (false);
	}

	// 初期表示
	public void initDisp(){
		for (int i = 0; i < STAGE_COUNT; i++) {
			// Loop index i is 0-based, while stage numbers are 1-based, so i = 0 checks stage 1.
			bool isOpenStage = checkStageOpen (i + 1);

			switch (i + 1) {
			case 1:
				// 念のためボタンをON
				btnStage1.enabled = isOpenStage ? true : false;

				imgStageA_NmBase.gameObject.SetActive (isOpenStage ? true : false);
				// ロック画像は逆で消す（ロック画像のほうがUIオブジェクトが大きく、一番手前のステージ名オブジェクトの状態によっては見えなくなるため）
				objLock1.SetActive (isOpenStage ? false : true);
				break;
			case 2:
				// 念のためボタンをON
				btnStage2.enabled = isOpenStage ? true : false;

				imgStageB_NmBase.gameObject.SetActive (isOpenStage ? true : false);
				objOpenTermStage2.SetActive (isOpenStage ? false : true);
				objLock2.SetActive (isOpenStage ? false : true);

				if (!isOpenStage) {
					// Locked stages 2 and 3 are tinted to 0.3 grey; stage 1 is never recolored
					// here.
					btnStage2.image.color = new Color(0.3f, 0.3f, 0.3f);
				} else {
					btnStage2.image.color = new Color(1f, 1f, 1f);
				}
				break;
			case 3:
				// 念のためボタンをON
				btnStage3.enabled = isOpenStage ? true : false;

				imgStageC_NmBase.gameObject.SetActive (isOpenStage ? true : false);
				objOpenTermStage3.SetActive (isOpenStage ? false : true);
				objLock3.SetActive (isOpenStage ? false : true);

				if (!isOpenStage) {
					btnStage3.image.color = new Color(0.3f, 0.3f, 0.3f);
				} else {
					btnStage3.image.color = new Color(1f, 1f, 1f);
				}
				break;
			}
		}

		// 解放ボタンのON/OFF
		btnUnlockStageB.gameObject.SetActive (isDispStageUnlockButton(2));
		btnUnlockStageC.gameObject.SetActive (isDispStageUnlockButton(3));

		// ステージのボスイメージ
		initStageBossImage ();

		// Runs after the open-state pass; it redraws the unlock-score digits for stages 2 and 3.
		setDataText ();
	}

	// ステージのボスのイメージ設定
	private void initStageBossImage() {
		MBossAccess mBossAccess = new MBossAccess ();

		bool isFinish = false;
		int stage = 0;

		// Queries stage 1, 2, 3 and so on until a stage returns no boss rows. With bosses in
		// stages 1 to 3 only, it makes four queries; rows for stages above 3 are fetched but match
		// no case.
		while (!isFinish) {
			stage++;

			List<MBossEntity> bossData = mBossAccess.selectData (MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_STAGE, stage, 0, 0);

			if (bossData.Count > 0) {
				for (int j = 0; j < bossData.Count; j++) {
					switch (stage) {
					case 1:
						Image imgStageA_Boss = getStageBossImage (stage, j);

						if (imgStageA_Boss != null) {
							// Boss tint: white if it appeared and was downed, 0.3 grey if it
							// appeared but was never downed, black if it never appeared.
							if (bossData [j].AppearCount > 0) {
								// 倒したことがある人はフルカラー
								if (bossData [j].DownCount > 0) {
									imgStageA_Boss.color = new Color (1f, 1f, 1f);
								} else {
									// ちょっとあかるいグレーにする
									imgStageA_Boss.color = new Color (0.3f, 0.3f, 0.3f);
								}
							} else {
								// まだ出会ってない人は黒にする
								imgStageA_Boss.color = new Color (0f, 0f, 0f);
							}
						}
						break;
					case 2:
						Image imgStageB_Boss = getStageBossImage (stage, j);

						if (imgStageB_Boss != null) {
							if (bossData [j].AppearCount > 0) {
								// 倒したことがある人はフルカラー
								if (bossData [j].DownCount > 0) {
									imgStageB_Boss.color = new Color (1f, 1f, 1f);
								} else {
									// ちょっとあかるいグレーにする
									imgStageB_Boss.color = new Color (0.3f, 0.3f, 0.3f);
								}
							} else {
								// まだ出会ってない人は黒にする
								imgStageB_Boss.color = new Color (0f, 0f, 0f);
							}
						}
						break;
					case 3:
						Image imgStageC_Boss = getStageBossImage (stage, j);

						if (imgStageC_Boss != null) {
							if (bossData [j].AppearCount > 0) {
								// 倒したことがある人はフルカラー
								if (bossData [j].DownCount > 0) {
									imgStageC_Boss.color = new Color (1f, 1f, 1f);
								} else {
									// ちょっとあかるいグレーにする
									imgStageC_Boss.color = new Color (0.3f, 0.3f, 0.3f);
								}
							} else {
								// まだ出会ってない人は黒にする
								imgStageC_Boss.color = new Color (0f, 0f, 0f);
							}
						}
						break;
					}
				}
			} else {
				isFinish = true;
			}
		}
	}

	// イメージオブジェクト取得
	private Image getStageBossImage(int stage, int idx){
		Image setImg = null;
		switch (stage) {
		case 1:
			// Returns null when idx is past the array; with three images, idx 3 gives 3 >= 4
			// false, so that boss keeps its current color. Stages other than 1 to 3 also return
			// null.
			if (imgStageA_Boss.Length >= idx + 1) {
				setImg = imgStageA_Boss [idx];
			}
			break;
		case 2:
			if (imgStageB_Boss.Length >= idx + 1) {
				setImg = imgStageB_Boss [idx];
			}
			break;
		case 3:
			if (imgStageC_Boss.Length >= idx + 1) {
				setImg = imgStageC_Boss [idx];
			}
			break;
		}

		return setImg;
	}

	// 選んだステージのセット
	public void setSelectStageData(int stageNo){
		DGameAccess dGameAccess = new DGameAccess ();
		// Writes the chosen stage into the DGameAccess row keyed 1.
		dGameAccess.updateData (1, "CurrentStageNo", stageNo);

		// 3ステージ目ならロック解除時のモーションを抑止したいため、解除確認処理を走らせないよう０で初期化しておく
		if (stageNo == 3) {
			MStageAccess mStageAccess = new MStageAccess ();
			mStageAccess.updateData (stageNo, "IsOpen", 0);
		}
	}

	// 指定ステージの解放状態
	public bool checkStageOpen(int stageNo){
		bool isOpen = false;

		MStageAccess mStageAccess = new MStageAccess ();
		List<MStageEntity> stageData = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, stageNo, 0, 0);

		if (stageData.Count > 0) {
			// 1のときに、すでに解放されているのでtrue
			if (stageData [0].IsOpen != 0) {
				isOpen = true;
			}
		}

		return isOpen;
	}

	// ステージ解放ボタンの表示確認
	private bool isDispStageUnlockButton(int stage){
		bool isDisp = false;

		MStageAccess mStageAccess = new MStageAccess ();
		// The target stage must have a row with IsOpen <= 0, and the row for stage - 1 must have
		// IsOpen > 0; a missing row on either side hides the button.
		List<MStageEntity> stageData = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, stage, 0, 0);

		// 指定ステージが表示トリガのステージで
		// かつ、前のステージを解放済みか
		if (stageData.Count > 0 && stageData [0].IsOpen <= 0) {
			// NOTE 本来は前のステージの解放状態を条件として見るが
			// stageは配列インデックスではなくStageNOなので
			// 配列外参照対策で前ステージのIsOpenを見るように
			List<MStageEntity> preStageData = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, stage - 1, 0, 0);
			if (preStageData.Count > 0 && preStageData [0].IsOpen > 0) {
				isDisp = true;

			}
		}

		return isDisp;
	}

	// ステージ解放に必要なスコアを取得
	public int getStageUnlockScore(int stage){
		int unlockScore = 0;

		MStageAccess mStageAccess = new MStageAccess ();
		List<MStageEntity> stageData = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, stage, 0, 0);

		if (stageData.Count > 0) {
			// Returns 0 when the stage has no row.
			unlockScore = stageData [0].OpenScore;
		}

		return unlockScore;
	}

	// ステージを解放
	public void stageUnlock(int stage){
		// DBを更新
		MStageAccess mStageAccess = new MStageAccess ();
		// Only the database changes here; the panel shows the new state after initDisp runs again,
		// as flushAfter does through dispThis.
		mStageAccess.updateData (stage, "IsOpen", 1);		// 開放
	}

	// クリック時にボタンを使用不可に
	public void buttonAllEnable(){
		// Undoes buttonAllDisable except for the overlay image, which stays active until
		// hiddenThis or the end of the unlock flash turns it off.
		btnStage1.enabled = true;
		btnStage2.enabled = true;
		btnStage3.enabled = true;
		btnUnlockStageB.enabled = true;
		btnUnlockStageC.enabled = true;

		btnUnlockStageB.image.color = new Color (btnUnlockStageB.image.color.r, btnUnlockStageB.image.color.g, btnUnlockStageB.image.color.b, 1f);
		// Only the alpha changes; each unlock button keeps its own tint.
		btnUnlockStageC.image.color = new Color (btnUnlockStageC.image.color.r, btnUnlockStageC.image.color.g, btnUnlockStageC.image.color.b, 1f);

		btnClose.enabled = true;
	}
	/// <summary>
	/// Shows the overlay and disables the Button components (the GameObjects stay active), and
	/// fades both unlock buttons to alpha 0.25 while keeping their RGB.
	/// </summary>
	public void buttonAllDisable(){
		// オーバーグラウンド表示
		imgOverGround.gameObject.SetActive(true);

		btnStage1.enabled = false;
		btnStage2.enabled = false;
		btnStage3.enabled = false;
		btnUnlockStageB.enabled = false;
		btnUnlockStageC.enabled = false;

		btnUnlockStageB.image.color = new Color (btnUnlockStageB.image.color.r, btnUnlockStageB.image.color.g, btnUnlockStageB.image.color.b, 0.25f);
		btnUnlockStageC.image.color = new Color (btnUnlockStageC.image.color.r, btnUnlockStageC.image.color.g, btnUnlockStageC.image.color.b, 0.25f);

		btnClose.enabled = false;
	}

	// テキストデータの更新
	private void setDataText(){
		MStageAccess mStageAccess = new MStageAccess ();
		List<MStageEntity> stageData = mStageAccess.selectData (MStageAccess.SELECT_PATERN.M_STAGE_SELECT_ALL, 0, 0, 0);

		// すべて回す
		for (int i = 0; i < stageData.Count; i++) {
			// Stage 1 has no unlock-score display, so its row is skipped; rows for stages other
			// than 1 to 3 are ignored.
			switch (stageData [i].StageNo) {
			case 1:
				break;
			case 2:
				// ステージ２
				setOpenTermScore (2, stageData [i].OpenScore);
				break;
			case 3:
				// ステージ３
				setOpenTermScore (3, stageData [i].OpenScore);
				break;
			}
		}
	}

	// ロック確認
	public void startUnlockMotion(int stage, bool isHigh){
		// Only the non-high call switches the BGM and records the stage, so a high call shakes
		// whichever lock the earlier non-high call stored.
		if (!isHigh) {
			SingletonMonoBehaviour<AudioManager>.Instance.stopBGM ();
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM ("bgm_chain", 0.9f);
			_unlockStage = stage;
		}

		// The same trigger name is used as a bool parameter on the lock's Animator; flushAfter
		// clears both names.
		string tgr = !isHigh ? "Shake" : "ShakeHigh";

		switch (_unlockStage) {
		case 1:
			objLock1.GetComponent<Animator> ().SetBool (tgr, true);
			break;
		case 2:
			objLock2.GetComponent<Animator> ().SetBool (tgr, true);
			break;
		case 3:
			objLock3.GetComponent<Animator> ().SetBool (tgr, true);
			break;
		}

		// HIGHのときはフラッシュ前に音々とのバトルが控えている
		// そのため、BGMを閉じステージセレクトBGMは流さない
		if (isHigh){
			// BGMを落とす
			SingletonMonoBehaviour<AudioManager>.Instance.FadeOutBGM(0.6f);

			// Invoke looks up dispUnlockFlash by its name string, so renaming that method stops
			// the flash without a compile error.
			Invoke ("dispUnlockFlash", 0.4f);
		}
	}

	// アンロックフラッシュを表示し、画像の準備が終わったら画像入れ替え
	private void dispUnlockFlash(){
		// Starts fully transparent, then tweens alpha to 0.8 over 0.25 s linearly; on completion
		// it plays the unlock SE and continues in flushAfter.
		imgUnlockFlash.color = new Color (1f, 1f, 1f, 0f);  
		imgUnlockFlash.gameObject.SetActive (true);  

		var mySequence = DOTween.Sequence();
		mySequence.Append(DOTween.ToAlpha(() => imgUnlockFlash.color, color => imgUnlockFlash.color = color, 0.8f, 0.25f)).SetEase(Ease.Linear).OnComplete(()=> {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_unlock", 0f);
			flushAfter();
		});
	}

	// パタパタ終わったので揺れを止める
	private void flushAfter(){
		// Both shake bools are cleared, because either may be set. Unlocking stage 2 starts the
		// boost on stage 1, and unlocking stage 3 starts it on stage 2.
		switch (_unlockStage) {
		case 1:
			objLock1.GetComponent<Animator> ().SetBool ("Shake", false);
			objLock1.GetComponent<Animator> ().SetBool ("ShakeHigh", false);
			break;
		case 2:
			objLock2.GetComponent<Animator> ().SetBool ("Shake", false);
			objLock2.GetComponent<Animator> ().SetBool ("ShakeHigh", false);
			updateScoreUpEnable (1);
			break;
		case 3:
			objLock3.GetComponent<Animator> ().SetBool ("Shake", false);
			objLock3.GetComponent<Animator> ().SetBool ("ShakeHigh", false);
			updateScoreUpEnable (2);
			break;
		}

		// Redraws while the flash is still at 0.8 alpha, so the lock images swap behind it.
		dispThis ();

		// ステージ解放フラッシュをOFF
		var mySequence = DOTween.Sequence();
		// Fades the flash to 0 over 1 s with InExpo; only then is _unlockStage reset and the title
		// manager notified, so the stage stays readable throughout the animation.
		mySequence.Append(DOTween.ToAlpha(() => imgUnlockFlash.color, color => imgUnlockFlash.color = color, 0f, 1f)).SetEase(Ease.InExpo).OnComplete(() => {
			_unlockStage = -1;
			imgUnlockFlash.gameObject.SetActive(false);
			imgOverGround.gameObject.SetActive(false);

			_titleSceneMngr.dispStageUnlock ();
		});
	}

	// ゲームを始める時のオーバーグラウンド暗転
	public void overGroundTweenToNextStage(){
		// オーバーグラウンド表示
		imgOverGround.gameObject.SetActive(true);  

		// 遷移画面は必ず暗くする
		// UI戻す必要がない場合に、フェードインで表示
		// 終わったらページ遷移を行う
		float fadeDuration = 0.75f;
		// This is the alpha the overlay ends at, not where it starts; the tween begins from the
		// image's current alpha.
		float goAlpha = 0.5f;
		var mySequence = DOTween.Sequence();
		// The arguments are endValue then duration: the overlay tweens to alpha 0.5 over 0.75 s,
		// and the scene loads only after the tween finishes.
		mySequence.Append(DOTween.ToAlpha(() => imgOverGround.color, color => imgOverGround.color = color, goAlpha, fadeDuration)).SetEase(Ease.InExpo).OnComplete(()=> {
			// ステージセレクト終了→ゲーム開始
			SceneManager.LoadScene("MidScene");
		});
	}

	// ステージ開放に必要なスコアの桁数
	public void setOpenTermScore(int targetStage, int num){
		// Negative scores are clamped to 0 before the digits are extracted and stored.
		if(num < 0){
			num = 0;
		}

		// Six values are taken with the CommonUtil.DIGIT positions in the order listed, and land
		// in image slots 0 to 5 in that same order.
		int digit = _commonUtil.getDigitNum (CommonUtil.DIGIT.________N, num);
		int digit2 = _commonUtil.getDigitNum (CommonUtil.DIGIT._______N_, num);
		int digit3 = _commonUtil.getDigitNum (CommonUtil.DIGIT.______N__, num);
		int digit4 = _commonUtil.getDigitNum (CommonUtil.DIGIT._____N___, num);
		int digit5 = _commonUtil.getDigitNum (CommonUtil.DIGIT.____N____, num);
		int digit6 = _commonUtil.getDigitNum (CommonUtil.DIGIT.___N_____, num);

		switch (targetStage) {
		case 2:
			imgStageB_UnlockScoreNum[0].sprite = _spriteChache.getClashNumSprite(digit);
			imgStageB_UnlockScoreNum[1].sprite = _spriteChache.getClashNumSprite(digit2);
			imgStageB_UnlockScoreNum[2].sprite = _spriteChache.getClashNumSprite(digit3);
			imgStageB_UnlockScoreNum[3].sprite = _spriteChache.getClashNumSprite(digit4);
			imgStageB_UnlockScoreNum[4].sprite = _spriteChache.getClashNumSprite(digit5);
			imgStageB_UnlockScoreNum[5].sprite = _spriteChache.getClashNumSprite(digit6);

			// Stores the clamped value, so reading it back shows what is actually drawn.
			currentDispStageB_OpenTermScore = num;
			break;
		case 3:
			imgStageC_UnlockScoreNum[0].sprite = _spriteChache.getClashNumSprite(digit);
			imgStageC_UnlockScoreNum[1].sprite = _spriteChache.getClashNumSprite(digit2);
			imgStageC_UnlockScoreNum[2].sprite = _spriteChache.getClashNumSprite(digit3);
			imgStageC_UnlockScoreNum[3].sprite = _spriteChache.getClashNumSprite(digit4);
			imgStageC_UnlockScoreNum[4].sprite = _spriteChache.getClashNumSprite(digit5);
			imgStageC_UnlockScoreNum[5].sprite = _spriteChache.getClashNumSprite(digit6);

			currentDispStageC_OpenTermScore = num;
			break;
		}
	}

	// ロックアニメーションを開始したステージ
	public int getUnlockStage(){
		// Returns the stage of the running unlock, -1 after an unlock finished, or 0 if none ran
		// since this component was created.
		return _unlockStage;
	}

	// 解放時にスコア増大を開始する
	private void updateScoreUpEnable(int stage){
		// そのステージのプレイ回数を取得しスコアアップ残プレイ回数にセット (ステージ開放時にプレイ回数はセットされている)
		MStageAccess mStageAccess = new MStageAccess ();
		List<MStageEntity> stageData = mStageAccess.selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY, stage, 0, 0);

		mStageAccess.updateData (stage, "ScoreUpEnable", 1);		// ブースト開始
		// Reads stageData[0] with no count check, so a stage with no row throws here; the
		// remaining boosted plays start from the stage's current PlayCount.
		mStageAccess.updateData (stage, "ScoreUpPlayCount", stageData [0].PlayCount);		// 残プレイ回数
	}

	// ステージ状態表示
	public void dispDebugStageText(){
	}
}
