/*
 * Spawns and rotates up to five foreground enemy objects as children of this object, each with a
 * number, a depth order from 1 to 5 and one of five fixed X positions. Awake finds the scene
 * controller and the shared game data on objGame, loads three prefabs and fills a per-order table
 * of scale, Y and Z. Spawns are queued as coroutines with small staggered delays. A batch's final
 * spawn, or a refill with nothing to spawn, reports back through
 * GameSceneController.zakoDispReplenishmentAfterTran. Captured objects switch to a clash animation
 * by order, and zakoToFront renumbers and repositions the survivors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZakoFrontController : MonoBehaviour
{
	[SerializeField] private GameObject objGame;

	// おばくんが出現する位置の指定
	public enum ZAKO_POS
	{
		/// <summary>
		/// getNextZakoPos rotates CENTER, RIGHT, MID_LEFT, MID_RIGHT, LEFT, and NONE only starts
		/// the rotation.
		/// </summary>
		NONE = 0,//未定
		LEFT,
		MID_LEFT,
		CENTER,
		MID_RIGHT,
		RIGHT,
	}
	public struct zako_order_transform
	{
		public float yPos;
		public float zPos;
		public float scale;
	}
	private struct zako_x_pos
	{
		public float pos_left_x;
		public float pos_left_mid_x;
		public float pos_center_x;
		public float pos_right_mid_x;
		public float pos_right_x;
	}

	/// <summary>
	/// This value also sets the table size and the highest order that setSortingLayer maps to a
	/// named layer.
	/// </summary>
	public const int ZAKO_DISP_LIMIT = 5;    // おばくんの表示数
	/// <summary>
	/// These are passed to the int form of Random.Range, which excludes the maximum, so each step
	/// adds 1 or 2 hundredths of a second.
	/// </summary>
	public const int APPEAR_DELAY_MIN = 1;    // 登場開始遅延時間最小
	public const int APPEAR_DELAY_MAX = 3;    // 登場開始遅延時間最大

	private GameObject _objZakoA_prfb;
	private GameObject _objZakoB_prfb;
	private GameObject _objZakoC_prfb;
	
	private GameSceneController _gameSceneCtrl;
	private LocalGameData _localGameData;

	public zako_order_transform[] aryOrderTransform;
	private zako_x_pos _zakoX_pos;

	private int zakoClashCount;		// ゾンビ捕まえた数

	/// <summary>
	/// Holds the highest number spawned; refill numbers continue from it.
	/// </summary>
	private int dispLastZakoNum = -1;					// 最後に出現したおばくん

	// Use this for initialization
	void Awake ()
	{
		// objGame must be assigned and must carry GameSceneController and LocalGameData before
		// Awake runs.
		this._gameSceneCtrl = objGame.GetComponent<GameSceneController>();
		this._localGameData = objGame.gameObject.GetComponent<LocalGameData>();

		// Prefab
		string prefabPath = "Prefabs/Zako/";
		this._objZakoA_prfb = Resources.Load<GameObject>( prefabPath + "ObjZakoA" );
		this._objZakoB_prfb = Resources.Load<GameObject>( prefabPath + "ObjZakoB" );
		this._objZakoC_prfb = Resources.Load<GameObject>( prefabPath + "ObjZakoC" );

		this.aryOrderTransform = new zako_order_transform[ZAKO_DISP_LIMIT];
		this.dispLastZakoNum = -1;

		this.initZakoScaleStruct();
		this.initZakoXPosStruct();
		this.initZakoYPosStruct();
		this.initZakoZPosStruct();
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// scale初期化
	/// </summary>
	private void initZakoScaleStruct()
	{
		// Scale drops by 0.05 per order, from 1 at order 1 to 0.8 at order 5. Entries are copied
		// out and written back because the element type is a struct.
		for (int idx = 0; idx < aryOrderTransform.Length; idx++)
		{
			zako_order_transform zakoOrderTrans = this.aryOrderTransform[idx];
			switch (idx)
			{
				case 0:
					zakoOrderTrans.scale = 1f;
					break;

				case 1:
					zakoOrderTrans.scale = 0.95f;
					break;

				case 2:
					zakoOrderTrans.scale = 0.9f;
					break;

				case 3:
					zakoOrderTrans.scale = 0.85f;
					break;

				case 4:
					zakoOrderTrans.scale = 0.8f;
					break;

				default:
					zakoOrderTrans.scale = 0.75f;
					break;
			}
			this.aryOrderTransform[idx] = zakoOrderTrans;
		}
	}

	/// <summary>
	/// X位置初期化
	/// </summary>
	private void initZakoXPosStruct()
	{
		// The positions are not evenly spaced, and CENTER sits right of 0 at 0.35.
		this._zakoX_pos.pos_left_x = -1.3f;
		this._zakoX_pos.pos_left_mid_x = -0.6f;
		this._zakoX_pos.pos_center_x = 0.35f;
		this._zakoX_pos.pos_right_mid_x = 1.15f;
		this._zakoX_pos.pos_right_x = 2.0f;
	}

	/// <summary>
	/// Y位置初期化
	/// </summary>
	private void initZakoYPosStruct()
	{
		// Y rises with order: -0.65, -0.55, -0.5, -0.45, -0.4.
		for (int idx = 0; idx < aryOrderTransform.Length; idx++)
		{
			zako_order_transform zakoOrderTrans = this.aryOrderTransform[idx];
			switch (idx)
			{
				case 0:
					zakoOrderTrans.yPos = -0.65f;
					break;

				case 1:
					zakoOrderTrans.yPos = -0.55f;
					break;

				case 2:
					zakoOrderTrans.yPos = -0.5f;
					break;

				case 3:
					zakoOrderTrans.yPos = -0.45f;
					break;

				case 4:
					zakoOrderTrans.yPos = -0.4f;
					break;

				default:
					zakoOrderTrans.yPos = -0.3f;
					break;
			}
			this.aryOrderTransform[idx] = zakoOrderTrans;
		}
	}

	/// <summary>
	/// Z位置初期化
	/// </summary>
	private void initZakoZPosStruct()
	{
		// Z equals the order, 1 to 5.
		for (int idx = 0; idx < aryOrderTransform.Length; idx++)
		{
			zako_order_transform zakoOrderTrans = this.aryOrderTransform[idx];
			switch (idx)
			{
				case 0:
					zakoOrderTrans.zPos = 1f;
					break;

				case 1:
					zakoOrderTrans.zPos = 2f;
					break;

				case 2:
					zakoOrderTrans.zPos = 3f;
					break;

				case 3:
					zakoOrderTrans.zPos = 4f;
					break;

				case 4:
					zakoOrderTrans.zPos = 5f;
					break;

				default:
					zakoOrderTrans.zPos = 6f;
					break;
			}
			this.aryOrderTransform[idx] = zakoOrderTrans;
		}
	}

	/// <summary>
	/// 全てのおばくんを出現させる
	/// </summary>
	/// <param name="zakoType">おばくんの種類</param>
	public void zakoDispAll( int zakoType )
	{
		// The appear sound plays once for the whole batch, before any object exists.
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_zako_appear");

		ZAKO_POS currentZakoPos = ZAKO_POS.NONE;

		// 演出遅延
		float delayWait = 0f;

		for ( int idx = 0; idx < ZAKO_DISP_LIMIT; idx++ )
		{
			// This counts queued spawns in the shared game data, not objects already created.
			_localGameData.dGameEntity.InstantiateZako++;

			// Starting from NONE, the five positions come out as CENTER, RIGHT, MID_LEFT,
			// MID_RIGHT, LEFT, all different.
			currentZakoPos = this.getNextZakoPos( currentZakoPos);

			// The delay accumulates, so spawns arrive in order. For example, steps of 0.02, 0.01
			// and 0.02 give waits of 0.02, 0.03 and 0.05 s.
			delayWait += Random.Range(APPEAR_DELAY_MIN, APPEAR_DELAY_MAX) / 100f;
			// zakoNum and order are both idx+1, and only the fifth spawn passes isFinal true.
			StartCoroutine( this.delayAppearZako( delayWait, zakoType, idx+1, idx+1, currentZakoPos, ( idx == (ZAKO_DISP_LIMIT - 1) ) ) );	// 最後のオブジェクトなら終了演出通知も行わせる
		}
	}

	/// <summary>
	/// おばくん　補充
	/// </summary>
	public void zakoDispReplenishment( int remainingZako, int zakoType )
	{
		// 表示中のおばくんの数
		int dispZakoCnt = 0;

		// 一旦初期化
		_localGameData.dGameEntity.InstantiateZako = 0;

		// 画面上で最後に出現したZako情報を取得する
		int nextZakoNum = this.dispLastZakoNum;
		// Starts from the slot of the highest-numbered child on screen, or from NONE when the
		// screen is empty so the rotation restarts at CENTER. The loop below counts the children
		// and takes a child's slot only if its number exceeds dispLastZakoNum.
		ZAKO_POS currentZakoPos = this.getCurrentDispZakoLastPos();
		foreach( Transform child in transform )
		{
			dispZakoCnt ++;

			int compZakoNum = child.gameObject.GetComponent<ZakoObjectData>().getZakoNum();
			if (nextZakoNum < compZakoNum) {
				nextZakoNum = compZakoNum;
				currentZakoPos = child.gameObject.GetComponent<ZakoObjectData>().getZakoPos();
			}
		}

		// 表示すべきZakoの数を作成する
		// 	現在表示中のオブジェクト数から表示させる明懐数を求める
		int reProcessCnt = ZAKO_DISP_LIMIT - dispZakoCnt;

		// 表示させる数よりも残りの数ほうが小さい場合
		// 	表示させる数の処理をやめる or 一旦表示させるだけの数を出し、削除した数を表示させる数から引く
		if (reProcessCnt > remainingZako) {
			// リトライが発生した場合は、画面上のZako数が足りないことになるので、足りない数だけ作れば良い
			if (reProcessCnt > (remainingZako - dispZakoCnt) ) {
				// Both branches leave the count at the smaller of ZAKO_DISP_LIMIT - shown and
				// remainingZako - shown. For example, 2 shown and 4 remaining gives min(3, 2) = 2;
				// 1 shown and 10 remaining gives 4; 0 shown and 3 remaining gives 3.
				reProcessCnt = remainingZako - dispZakoCnt;
			} else {
				reProcessCnt = remainingZako;
			}
		}
		// 表示させる数の方が、残りのZako数より多い場合
		// 	表示させるだけの数を作成したあと、残りの表示させなけばならない数を作成するように、表示中の数を足してあげる
		// 	表示させる（作成をする）オブジェクトの数 = ゾンビを表示させるオブジェクト数 - (ゾンビ総数 - ゾンビ表示数)
		else if (reProcessCnt > remainingZako - dispZakoCnt) {
			reProcessCnt = remainingZako - dispZakoCnt;
		}

		// A count of zero or less spawns nothing and goes to the notice in the else branch.
		if ( reProcessCnt > 0 )
		{
			float delayWait = 0f;

			ZAKO_POS zakoPos = currentZakoPos;
			for ( int idx = 0; idx < reProcessCnt; idx++ )
			{
				_localGameData.dGameEntity.InstantiateZako++;

				zakoPos = this.getNextZakoPos( zakoPos );

				delayWait += Random.Range(APPEAR_DELAY_MIN, APPEAR_DELAY_MAX) / 100f;

				bool isFinalZako = false;
				// 常時、ZAKO_DISP_LIMIT数を表示して行きたい、
				// そのため、表示が_limitを超えた時、つまり_limitと同じ数になったら、終了させたい
				if (dispZakoCnt + idx == ZAKO_DISP_LIMIT - 1) {
					// A spawn is final when it fills the fifth slot (with 2 shown, that is idx 2),
					// or when queued plus shown reaches RemainingZako in the shared data. In
					// either case delayAppearZako then sends the end notice.
					isFinalZako = true;
				}
				else if (_localGameData.dGameEntity.InstantiateZako + dispZakoCnt >= _localGameData.dGameEntity.RemainingZako)
				{
					isFinalZako = true;
				}

				// dispLastZakoNum is not raised until the delayed instantiation runs, so the
				// numbers here follow on from it consecutively: a last number of 7 gives 8, 9 and
				// 10. The orders fill the slots after those already shown.
				StartCoroutine( this.delayAppearZako( (delayWait), zakoType, dispLastZakoNum+(1+idx), dispZakoCnt+(idx+1), zakoPos, isFinalZako ) );
			}

			// 出現SE　おばくん補充
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_zako_appear");
		}
		else
		{
			// With nothing to spawn, the game scene is notified at once instead of after a final
			// spawn.
			_gameSceneCtrl.zakoDispReplenishmentAfterTran();
		}
	}

	/// <summary>
	/// 出現待機
	/// 　繰り返し処理開始から登場するまで時間待機する
	/// </summary>
	IEnumerator delayAppearZako(float wait, int zakoType, int zakoNum, int order, ZAKO_POS pos, bool isFinal)
	{
		yield return new WaitForSeconds( wait );

		this.instantiateZako( zakoType, zakoNum, order, pos );

		// 全てのおばくんが出現したことを知らせる
		if (isFinal)
		{
			// The end notice comes one second after the final spawn.
			StartCoroutine( delayZakoAppeaerEndAfter(1.0f) );
		}
	}
	IEnumerator delayZakoAppeaerEndAfter(float wait)
	{
		yield return new WaitForSeconds( wait );

		_gameSceneCtrl.zakoDispReplenishmentAfterTran();
	}

	/// <summary>
	/// おばくん発生処理
	/// </summary>
	public void instantiateZako( int zakoType, int zakoNum, int order, ZAKO_POS pos )
	{
		GameObject objPrefab = null;
		// Types other than 1 to 3 return without creating anything, but delayAppearZako still
		// sends the end notice for a final spawn.
		switch ( zakoType )
		{
			case 1:
				objPrefab = this._objZakoA_prfb;
				break;

			case 2:
				objPrefab = this._objZakoB_prfb;
				break;

			case 3:
				objPrefab = this._objZakoC_prfb;
				break;

			default:
				return;

		}

		// 生成
		GameObject instantiateZakoObj = Instantiate( objPrefab ) as GameObject;
		// 設定
		instantiateZakoObj.name = objPrefab.name + zakoNum;
		instantiateZakoObj.GetComponent<ZakoObjectData>().setDate( zakoNum, order, pos );
		// order must be 1 to 5, because it is used as index order - 1.
		instantiateZakoObj.transform.localPosition = getZakoPos( order-1, pos );
		float scale = this.aryOrderTransform[order - 1].scale;
		instantiateZakoObj.transform.localScale = new Vector2( scale, scale );
		instantiateZakoObj.GetComponent<ZakoController>().setSortingLayer(order);
		// Passing false keeps the local values just set, so they are relative to this controller.
		instantiateZakoObj.transform.SetParent( this.gameObject.transform, false );

		if (this.dispLastZakoNum < zakoNum) {
			this.dispLastZakoNum = zakoNum;
		}
	}

	private Vector3 getZakoPos( int orderIdx, ZAKO_POS zakoPos )
	{
		return new Vector3( getZakoXPos( zakoPos ), getZakoYPos( orderIdx ), getZakoZPos( orderIdx ) );
	}

	private float getZakoXPos( ZAKO_POS zakoPos )
	{
		float xPos = 0f;

		// NONE gives X 0.
		switch ( zakoPos )
		{
			case ZAKO_POS.LEFT:
				xPos = _zakoX_pos.pos_left_x;
				break;

			case ZAKO_POS.MID_LEFT:
				xPos = _zakoX_pos.pos_left_mid_x;
				break;

			case ZAKO_POS.CENTER:
				xPos = _zakoX_pos.pos_center_x;
				break;

			case ZAKO_POS.MID_RIGHT:
				xPos = _zakoX_pos.pos_right_mid_x;
				break;
				
			case ZAKO_POS.RIGHT:
				xPos = _zakoX_pos.pos_right_x;
				break;

		}

		return xPos;
	}

	private float getZakoYPos( int orderIdx )
	{
		float yPos = 0f;

		yPos = aryOrderTransform[orderIdx].yPos;

		return yPos;
	}

	private float getZakoZPos( int orderIdx )
	{
		float zPos = 0f;

		zPos = aryOrderTransform[orderIdx].zPos;

		return zPos;
	}

	/// <summary>
	/// スケール取得
	/// </summary>
	/// <param name="orderIdx"></param>
	/// <returns></returns>
	private float getZakoScale( int orderIdx )
	{
		// 初期値
		float scale = 1f;

		scale = aryOrderTransform[orderIdx].scale;

		return scale;
	}

	/// <summary>
	/// 次に登場するおばくんの座標を取得する
	/// </summary>
	private ZAKO_POS getNextZakoPos( ZAKO_POS targetZakoPos )
	{
		ZAKO_POS zakoPos = ZAKO_POS.NONE;

		// The rotation covers all five positions in five calls before it repeats.
		switch ( targetZakoPos )
		{
			case ZAKO_POS.NONE:
				zakoPos = ZAKO_POS.CENTER;
				break;

			case ZAKO_POS.CENTER:
				zakoPos = ZAKO_POS.RIGHT;
				break;


			case ZAKO_POS.RIGHT:
				zakoPos = ZAKO_POS.MID_LEFT;
				break;

			case ZAKO_POS.MID_LEFT:
				zakoPos = ZAKO_POS.MID_RIGHT;
				break;

			case ZAKO_POS.MID_RIGHT:
				zakoPos = ZAKO_POS.LEFT;
				break;

			case ZAKO_POS.LEFT:
				zakoPos = ZAKO_POS.CENTER;
				break;
		}

		return zakoPos;
	}


	/// <summary>
	/// 敵ゾンビ捕まえた
	/// </summary>
	/// <param name="clashCount">捕まえた数</param>
	public void clashZako( int clashCount )
	{
		// 捕まえた順序に，Clashタグを追加してあげて，Zakoの演出を個別で行わせる
		for ( int idx = 0; idx < clashCount; idx++ )
		{
			// Orders 1 to clashCount are affected, front-most first. An order with no child is
			// skipped, and only the first child found with that order changes.
			int order = idx+1;
			foreach( Transform child in transform )
			{
				if ( order == child.GetComponent<ZakoObjectData>().getZakoOrder() )
				{
					// Random.Range(0, 4) + 1 gives 1 to 4.
					child.GetComponent<ZakoAnimation>().changeToClash(Random.Range(0, 4) + 1);
					break;
				}
			}
		}
	}

	/// <summary>
	/// フロントレイヤー化
	/// </summary>
	public void zakoToFront()
	{
		// 現在表示中のZakoで、最も早く登場したオブジェクトを探す（最小値を取得する）
		int minOrder = -1;
		foreach( Transform child in this.transform )
		{
			int order = child.gameObject.GetComponent<ZakoObjectData>().getZakoOrder();
			if ( minOrder == -1 || minOrder > order )
			{
				minOrder = order;
			}
		}
		if ( minOrder == -1 )
		{
			return;
		}
		// divMinOrder works out to minOrder - 1 and resetOrder to idx + 1, so the survivors are
		// renumbered 1, 2, 3 in sibling order whatever their old orders.
		int divMinOrder = ZAKO_DISP_LIMIT - ( ZAKO_DISP_LIMIT - minOrder ) - 1;

		int idx = 0;

		// 引数で渡したオブジェクトを一番前に持ってくる
		foreach( Transform child in this.transform )
		{
			int resetOrder = divMinOrder - ( divMinOrder - idx ) + 1;

			child.gameObject.GetComponent<ZakoObjectData>().setOrder( resetOrder );
			child.gameObject.GetComponent<ZakoController>().setSortingLayer(resetOrder);

			idx++;
		}

		// 表示状況に応じて座標とスケールを再調整する
		updateDispAllZakoObject();
	}

	/// <summary>
	/// 表示しているZakoの座標とスケールを再調整する
	/// </summary>
	public void updateDispAllZakoObject()
	{
		// Every stored order must be 1 to 5.
		foreach( Transform child in this.transform )
		{
			ZakoObjectData zakoObjectData = child.gameObject.GetComponent<ZakoObjectData>();
			int order = zakoObjectData.getZakoOrder();
			child.gameObject.transform.localPosition = getZakoPos(order-1, zakoObjectData.getZakoPos());

			float scale = getZakoScale(order-1);
			child.gameObject.transform.localScale = new Vector2(scale, scale);
		}
	}

	/// <summary>
	/// 現在表示している最終出現ゾンビの座標を取得する
	/// </summary>
	private ZAKO_POS getCurrentDispZakoLastPos()
	{
		ZAKO_POS lastZakoPos = ZAKO_POS.NONE;

		// Because zakoNum starts at 0, only children numbered 1 or more count; with no children
		// the result is NONE.
		int zakoNum = 0;
		ZakoObjectData info;

		// しかし、近くのオブジェクトは早くに表示されたものなので番号は若くなる
		foreach( Transform child in this.transform )
		{
			info = child.GetComponent<ZakoObjectData>();	// 保持情報を取得する
			if ( zakoNum < info.getZakoNum() )
			{
				zakoNum = info.getZakoNum();
				lastZakoPos = info.getZakoPos();
			}
		}

		return lastZakoPos;
	}
}
