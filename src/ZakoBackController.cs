/*
 * Spawns and arranges up to ten background enemy objects as children of this object, each with a
 * horizontal slot and a depth order. Awake loads three prefabs and builds a per-order table of
 * scale, Y and Z, plus ten evenly spaced X slots. Every later spawn, reposition and resize reads
 * this table at order minus one, so an order must stay within 1 to 10. Free X slots are drawn at
 * random and checked against the slots the children already hold. After deletions, a short delayed
 * call renumbers the survivors from 1 in sibling order and then moves and rescales them to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZakoBackController : MonoBehaviour
{
	[SerializeField] private GameObject objGame;

	// 奥おばくんが出現する位置の指定
	public enum BACK_ZAKO_POS
	{
		NONE = 0,//未定
		X_1,
		X_2,
		X_3,
		X_4,
		X_5,
		X_6,
		X_7,
		X_8,
		X_9,
		X_10,
	}
	/// <summary>
	/// There is one entry per depth order, read at index order - 1. A deeper order is smaller,
	/// slightly higher and farther along Z.
	/// </summary>
	public struct back_zako_order_transform
	{
		public float yPos;
		public float zPos;
		public float scale;
	}
	/// <summary>
	/// Holds the absolute X coordinate of each of the ten slots, filled once in
	/// initBackZakoXPosStruct.
	/// </summary>
	private struct back_zako_x_pos
	{
		public float pos_x_1;
		public float pos_x_2;
		public float pos_x_3;
		public float pos_x_4;
		public float pos_x_5;
		public float pos_x_6;
		public float pos_x_7;
		public float pos_x_8;
		public float pos_x_9;
		public float pos_x_10;
	}

	/// <summary>
	/// This value also sets the size of aryOrderTransform, the number of X slots and the upper
	/// bound of the random slot draw. Changing it therefore needs matching table cases, enum
	/// members and sorting layers; setBackSortingLayer names ten layers.
	/// </summary>
	public const int BACK_ZAKO_DISP_LIMIT = 10;    // 奥おばくんの表示数
	public const int APPEAR_DELAY_MIN = 3;    // 登場開始遅延時間最小
	public const int APPEAR_DELAY_MAX = 10;    // 登場開始遅延時間最大

	private GameObject _objBackZakoA_prfb;
	private GameObject _objBackZakoB_prfb;
	private GameObject _objBackZakoC_prfb;

	public back_zako_order_transform[] aryOrderTransform;
	private back_zako_x_pos _backZakoX_pos;

	/// <summary>
	/// Holds the highest zakoNum spawned so far and is -1 until the first spawn.
	/// instantiateBackZako only ever raises it.
	/// </summary>
	private int dispLastBackZakoNum = -1;    // 最後に出現した奥おばくん
	private int _instantiateBackZako = 0;    // 登場する処理を実行した数

	// Use this for initialization
	void Awake()
	{
		// Prefab
		string prefabPath = "Prefabs/BackZako/";
		// Resources.Load returns null when no prefab exists at the path, and Instantiate then
		// fails for that type.
		this._objBackZakoA_prfb = Resources.Load<GameObject>(prefabPath + "ObjBackZakoA");
		this._objBackZakoB_prfb = Resources.Load<GameObject>(prefabPath + "ObjBackZakoB");
		this._objBackZakoC_prfb = Resources.Load<GameObject>(prefabPath + "ObjBackZakoC");

		// The array must be allocated before the init methods run, because they read and write it
		// element by element.
		this.aryOrderTransform = new back_zako_order_transform[BACK_ZAKO_DISP_LIMIT];
		this.dispLastBackZakoNum = -1;
		this._instantiateBackZako = 0;

		// Each of the scale, Y and Z init methods copies an element, sets one field and writes the
		// element back, so their order does not matter. All of them must run before any spawn.
		this.initBackZakoScaleStruct();
		this.initBackZakoXPosStruct();
		this.initBackZakoYPosStruct();
		this.initBackZakoZPosStruct();
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// scale初期化
	/// </summary>
	private void initBackZakoScaleStruct()
	{
		// Scale falls by 0.02 per order, from 0.74 at order 1 to 0.56 at order 10. The loop stops
		// at index 9.
		for (int idx = 0; idx < aryOrderTransform.Length; idx++)
		{
			// back_zako_order_transform is a struct, so this is a copy. The change is only stored
			// by the assignment back into the array at the end of the loop body.
			back_zako_order_transform backZakoOrderTrans = this.aryOrderTransform[idx];
			switch (idx)
			{
				case 0:
					backZakoOrderTrans.scale = 0.74f;
					break;

				case 1:
					backZakoOrderTrans.scale = 0.72f;
					break;

				case 2:
					backZakoOrderTrans.scale = 0.70f;
					break;

				case 3:
					backZakoOrderTrans.scale = 0.68f;
					break;

				case 4:
					backZakoOrderTrans.scale = 0.66f;
					break;

				case 5:
					backZakoOrderTrans.scale = 0.64f;
					break;

				case 6:
					backZakoOrderTrans.scale = 0.62f;
					break;

				case 7:
					backZakoOrderTrans.scale = 0.60f;
					break;

				case 8:
					backZakoOrderTrans.scale = 0.58f;
					break;

				case 9:
					backZakoOrderTrans.scale = 0.56f;
					break;

				case 10:
					backZakoOrderTrans.scale = 0.54f;
					break;

				default:
					backZakoOrderTrans.scale = 1f;
					break;
			}
			this.aryOrderTransform[idx] = backZakoOrderTrans;
		}
	}

	/// <summary>
	/// X位置初期化
	/// </summary>
	private void initBackZakoXPosStruct()
	{
		this._backZakoX_pos.pos_x_1 = -2.8f;
		this._backZakoX_pos.pos_x_10 = 2.8f;

		// 座標比
		float basePos = (Mathf.Abs(this._backZakoX_pos.pos_x_1) + Mathf.Abs(this._backZakoX_pos.pos_x_10)) / 9;

		// The gap is the 5.6 span split into nine steps, about 0.622. Slots 2 to 9 therefore fall
		// at about -2.178, -1.556 and so on up to 2.178, and slot 10 is the fixed 2.8 end.
		this._backZakoX_pos.pos_x_2 = this._backZakoX_pos.pos_x_1 + basePos;
		this._backZakoX_pos.pos_x_3 = this._backZakoX_pos.pos_x_2 + basePos;
		this._backZakoX_pos.pos_x_4 = this._backZakoX_pos.pos_x_3 + basePos;
		this._backZakoX_pos.pos_x_5 = this._backZakoX_pos.pos_x_4 + basePos;
		this._backZakoX_pos.pos_x_6 = this._backZakoX_pos.pos_x_5 + basePos;
		this._backZakoX_pos.pos_x_7 = this._backZakoX_pos.pos_x_6 + basePos;
		this._backZakoX_pos.pos_x_8 = this._backZakoX_pos.pos_x_7 + basePos;
		this._backZakoX_pos.pos_x_9 = this._backZakoX_pos.pos_x_8 + basePos;
	}

	/// <summary>
	/// Y位置初期化
	/// </summary>
	private void initBackZakoYPosStruct()
	{
		// Y rises by 0.02 per order, from 0 at order 1 to 0.18 at order 10.
		for (int idx = 0; idx < aryOrderTransform.Length; idx++)
		{
			back_zako_order_transform backZakoOrderTrans = this.aryOrderTransform[idx];
			switch (idx)
			{
				case 0:
					backZakoOrderTrans.yPos = 0f;
					break;

				case 1:
					backZakoOrderTrans.yPos = 0.02f;
					break;

				case 2:
					backZakoOrderTrans.yPos = 0.04f;
					break;

				case 3:
					backZakoOrderTrans.yPos = 0.06f;
					break;

				case 4:
					backZakoOrderTrans.yPos = 0.08f;
					break;

				case 5:
					backZakoOrderTrans.yPos = 0.1f;
					break;

				case 6:
					backZakoOrderTrans.yPos = 0.12f;
					break;

				case 7:
					backZakoOrderTrans.yPos = 0.14f;
					break;

				case 8:
					backZakoOrderTrans.yPos = 0.16f;
					break;

				case 9:
					backZakoOrderTrans.yPos = 0.18f;
					break;

				default:
					backZakoOrderTrans.yPos = 0.2f;
					break;
			}
			this.aryOrderTransform[idx] = backZakoOrderTrans;
		}
	}

	/// <summary>
	/// Z位置初期化
	/// </summary>
	private void initBackZakoZPosStruct()
	{
		// Z equals the order number, 1 to 10, so a higher order sits farther along Z.
		for (int idx = 0; idx < aryOrderTransform.Length; idx++)
		{
			back_zako_order_transform backZakoOrderTrans = this.aryOrderTransform[idx];
			switch (idx)
			{
				case 0:
					backZakoOrderTrans.zPos = 1f;
					break;

				case 1:
					backZakoOrderTrans.zPos = 2f;
					break;

				case 2:
					backZakoOrderTrans.zPos = 3f;
					break;

				case 3:
					backZakoOrderTrans.zPos = 4f;
					break;

				case 4:
					backZakoOrderTrans.zPos = 5f;
					break;

				case 5:
					backZakoOrderTrans.zPos = 6f;
					break;

				case 6:
					backZakoOrderTrans.zPos = 7f;
					break;

				case 7:
					backZakoOrderTrans.zPos = 8f;
					break;

				case 8:
					backZakoOrderTrans.zPos = 9f;
					break;

				case 9:
					backZakoOrderTrans.zPos = 10f;
					break;

				default:
					backZakoOrderTrans.zPos = 1f;
					break;
			}
			this.aryOrderTransform[idx] = backZakoOrderTrans;
		}
	}

	/// <summary>
	/// 全部出現させる
	/// </summary>
	/// <param name="zakoType"></param>
	public void zakoDispAll( int zakoType )
	{
		BACK_ZAKO_POS currentBackZakoPos = BACK_ZAKO_POS.NONE;

		// All ten objects are created at once with no delay, each with number and order idx+1, so
		// the first one created is order 1.
		for ( int idx = 0; idx < BACK_ZAKO_DISP_LIMIT; idx++ )
		{
			this._instantiateBackZako++;

			// For a valid zakoType, each new object is parented inside instantiateBackZako before
			// the next draw. The duplicate check in getNextBackZakoPos therefore sees it, and the
			// ten objects end up in ten different slots.
			currentBackZakoPos = this.getNextBackZakoPos();
			instantiateBackZako( zakoType, idx+1, idx+1, currentBackZakoPos );		// ゲームの最初なので、登場演出はさせない
		}
	}

	/// <summary>
	/// 出現待機
	/// 　繰り返し処理開始から登場するまで適当時間待機する
	/// </summary>
	IEnumerator delayAppearBackZako(float wait, int zakoType, int zakoNum, int order, BACK_ZAKO_POS pos, bool isFinal)
	{
		// The spawn waits wait seconds. After the spawn marked isFinal, a further one-second wait
		// is started.
		yield return new WaitForSeconds( wait );
		this.instantiateBackZako( zakoType, zakoNum, order, pos );

		// 全てのおばくんが出現したことを知らせる
		if (isFinal)
		{
			StartCoroutine( this.delayBackZakoAppeaerEndAfter(1.0f) );
		}
	}
	IEnumerator delayBackZakoAppeaerEndAfter(float wait)
	{
		yield return new WaitForSeconds( wait );
	}

	/// <summary>
	/// 奥おばくん生成
	/// </summary>
	public void instantiateBackZako( int zakoType, int zakoNum, int order, BACK_ZAKO_POS pos )
	{
		GameObject objPrefab = null;
		// zakoType 1, 2 and 3 pick prefabs A, B and C. Any other value returns with nothing
		// created and dispLastBackZakoNum unchanged.
		switch ( zakoType )
		{
			case 1:
				objPrefab = this._objBackZakoA_prfb;
				break;

			case 2:
				objPrefab = this._objBackZakoB_prfb;
				break;

			case 3:
				objPrefab = this._objBackZakoC_prfb;
				break;

			default:
				return;

		}

		// 生成
		GameObject instantiateZakoObj = Instantiate( objPrefab ) as GameObject;
		// 設定
		instantiateZakoObj.name = objPrefab.name + zakoNum;
		// The prefab must carry BackZakoObjectData and ZakoController. Otherwise GetComponent
		// returns null and these calls throw.
		instantiateZakoObj.GetComponent<BackZakoObjectData>().setDate( zakoNum, order, pos );
		// order must be 1 to 10 here: order 1 reads index 0 of the table, while 0 or 11 would be
		// out of range.
		instantiateZakoObj.transform.localPosition = getBackZakoPos( order - 1, pos );
		float scale = this.aryOrderTransform[order - 1].scale;
		instantiateZakoObj.transform.localScale = new Vector2( scale, scale );
		instantiateZakoObj.GetComponent<ZakoController>().setBackSortingLayer( order );
		// Passing false keeps the local position and scale just set, so they become relative to
		// this controller rather than being converted from world space.
		instantiateZakoObj.transform.SetParent( this.gameObject.transform, false );

		// この呼び出しでは表示済みの奥おばくんの数が変わるが、
		// Gameの情報には反映させない
		if (this.dispLastBackZakoNum < zakoNum) {
			this.dispLastBackZakoNum = zakoNum;
		}
	}

	private Vector3 getBackZakoPos( int orderIdx, BACK_ZAKO_POS zakoPos )
	{
		// X comes from the slot, while Y and Z come from the table entry for the order.
		return new Vector3( getBackZakoXPos( zakoPos ), getBackZakoYPos( orderIdx ), getBackZakoZPos( orderIdx ) );
	}

	private float getBackZakoXPos( BACK_ZAKO_POS zakoPos )
	{
		float xPos = 0f;

		// NONE matches no case and gives X 0.
		switch ( zakoPos )
		{
			case BACK_ZAKO_POS.X_1:
				xPos = this._backZakoX_pos.pos_x_1;
				break;

			case BACK_ZAKO_POS.X_2:
				xPos = this._backZakoX_pos.pos_x_2;
				break;

			case BACK_ZAKO_POS.X_3:
				xPos = this._backZakoX_pos.pos_x_3;
				break;

			case BACK_ZAKO_POS.X_4:
				xPos = this._backZakoX_pos.pos_x_4;
				break;

			case BACK_ZAKO_POS.X_5:
				xPos = this._backZakoX_pos.pos_x_5;
				break;

			case BACK_ZAKO_POS.X_6:
				xPos = this._backZakoX_pos.pos_x_6;
				break;

			case BACK_ZAKO_POS.X_7:
				xPos = this._backZakoX_pos.pos_x_7;
				break;

			case BACK_ZAKO_POS.X_8:
				xPos = this._backZakoX_pos.pos_x_8;
				break;

			case BACK_ZAKO_POS.X_9:
				xPos = this._backZakoX_pos.pos_x_9;
				break;

			case BACK_ZAKO_POS.X_10:
				xPos = this._backZakoX_pos.pos_x_10;
				break;

		}

		return xPos;
	}

	private float getBackZakoYPos( int orderIdx )
	{
		float yPos = 0f;

		yPos = aryOrderTransform[orderIdx].yPos;

		return yPos;
	}

	private float getBackZakoZPos( int orderIdx )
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
	private float getBackZakoScale( int orderIdx )
	{
		// 初期値
		float scale = 1f;

		scale = aryOrderTransform[orderIdx].scale;

		return scale;
	}

	/// <summary>
	/// 次に登場する奥おばくんの座標を取得する
	/// </summary>
	private BACK_ZAKO_POS getNextBackZakoPos()
	{
		BACK_ZAKO_POS zakoPos = BACK_ZAKO_POS.NONE;

		bool isDecision = false;
		int r = 0;
		// The loop redraws until no child with BackZakoObjectData holds the slot. If all ten slots
		// are held, it never ends, so callers must leave a slot free.
		while ( !isDecision )
		{
			// Random.Range with int arguments excludes the maximum, so r is 1 to 10.
			r = Random.Range(0, BACK_ZAKO_DISP_LIMIT) + 1;
			switch ( r )
			{
				case 1:
					zakoPos = BACK_ZAKO_POS.X_1;
					break;

				case 2:
					zakoPos = BACK_ZAKO_POS.X_2;
					break;

				case 3:
					zakoPos = BACK_ZAKO_POS.X_3;
					break;

				case 4:
					zakoPos = BACK_ZAKO_POS.X_4;
					break;

				case 5:
					zakoPos = BACK_ZAKO_POS.X_5;
					break;

				case 6:
					zakoPos = BACK_ZAKO_POS.X_6;
					break;

				case 7:
					zakoPos = BACK_ZAKO_POS.X_7;
					break;

				case 8:
					zakoPos = BACK_ZAKO_POS.X_8;
					break;

				case 9:
					zakoPos = BACK_ZAKO_POS.X_9;
					break;

				case 10:
					zakoPos = BACK_ZAKO_POS.X_10;
					break;

				default:
					zakoPos = BACK_ZAKO_POS.NONE;
					break;
			}

			// 重複チェック
			bool isOk = true;
			// Children without BackZakoObjectData are ignored. A single matching child is enough
			// to reject the slot.
			foreach( Transform child in this.transform )
			{
				BackZakoObjectData backZakoObjectData = child.GetComponent<BackZakoObjectData>();
				if ( backZakoObjectData != null )
				{
					if ( zakoPos == backZakoObjectData.getBackZakoPos() )
					{
						isOk = false;
					}
				}
			}

			if ( isOk == true )
			{
				isDecision = true;
			}
		}

		return zakoPos;
	}

	/// <summary>
	/// フェードイン
	/// </summary>
	public void backZakoFade()
	{
		// Every child must have an AnimationController.
		foreach( Transform child in this.transform )
		{
			child.GetComponent<AnimationController>().backZakoFade();
		}
	}

	/// <summary>
	/// フロントレイヤー化
	/// </summary>
	public void backZakoToFront()
	{
		// 現在表示中の奥おばくんで、最も早く登場したオブジェクトを探す（最小値を取得する）
		int minOrder = -1;
		// Finds the smallest order among the children. minOrder stays -1 only when there are no
		// children, and the method then stops.
		foreach( Transform child in this.transform )
		{
			int order = child.gameObject.GetComponent<BackZakoObjectData>().getBackZakoOrder();
			if ( minOrder == -1 || minOrder > order )
			{
				minOrder = order;
			}
		}
		if ( minOrder == -1 )
		{
			return;
		}
		// divMinOrder works out to minOrder - 1 and resetOrder below to idx + 1. Children are
		// therefore renumbered 1, 2, 3 in sibling order whatever their old orders; for example,
		// children holding orders 4, 5 and 7 become 1, 2 and 3.
		int divMinOrder = BACK_ZAKO_DISP_LIMIT - ( BACK_ZAKO_DISP_LIMIT - minOrder ) - 1;

		int idx = 0;

		// 引数で渡したオブジェクトを一番前に持ってくる
		foreach( Transform child in this.transform )
		{
			int resetOrder = divMinOrder - ( divMinOrder - idx ) + 1;

			child.gameObject.GetComponent<BackZakoObjectData>().setOrder( resetOrder );
			// Only the sorting layer changes here. Position and scale follow in
			// updateDispAllBackZakoObject.
			child.gameObject.GetComponent<ZakoController>().setBackSortingLayer( resetOrder );

			idx++;
		}

		// 表示状況に応じて座標とスケールを再調整する
		updateDispAllBackZakoObject();
	}

	/// <summary>
	/// 表示している奥おばくんの座標とスケールを再調整する
	/// </summary>
	public void updateDispAllBackZakoObject()
	{
		// Recomputes position and scale from each child's stored order and slot, so every stored
		// order must be 1 to 10.
		foreach( Transform child in this.transform )
		{
			BackZakoObjectData backZakoObjectData = child.gameObject.GetComponent<BackZakoObjectData>();
			int order = backZakoObjectData.getBackZakoOrder();
			child.gameObject.transform.localPosition = getBackZakoPos(order-1, backZakoObjectData.getBackZakoPos());

			float scale = getBackZakoScale(order-1);
			child.gameObject.transform.localScale = new Vector2(scale, scale);
		}
	}

	/// <summary>
	/// 奥おばくん　削除判断関数
	/// </summary>
	/// <param name="remainingZako">残ゾンビ数</param>
	/// <param name="frontZakoDispLimit">前のレイヤー表示限界</param>
	public void checkToDestroy( int remainingZako, int frontZakoDispLimit )
	{
		// 表示限界を超えていない（消す対象がいない）なら処理を抜ける
		if ( remainingZako - frontZakoDispLimit >= BACK_ZAKO_DISP_LIMIT) {
			// remainingZako - frontZakoDispLimit is how many background objects may stay, and at
			// ten or more nothing is removed. For example, 22 remaining with a front limit of 5
			// allows 17.
			return;
		}

		// 現在、表示している奥おばくんの数
		int dispCnt = 0;
		// Counts every direct child, including any already passed to Destroy this frame, since
		// Destroy takes effect later in the frame.
		foreach( Transform child in this.transform)
		{
			dispCnt++;
		}

		// 削除数を算出する
		// (差分を取って、表示中のオブジェクトを減らした数を求めて、消す数を求める)
		int destroyCnt = dispCnt - (remainingZako - frontZakoDispLimit);

		// 1以上なら消す
		if ( destroyCnt <= 0) {
			// For example, 12 remaining, a front limit of 5 and 10 shown gives 10 - 7 = 3 to
			// remove. When remaining is below the front limit, the allowance is negative and the
			// count exceeds the children shown: 3 remaining, a limit of 5 and 10 shown gives 12.
			return;
		}

		destroyBackZakoObject( destroyCnt );
	}

	/// <summary>
	/// 奥おばくん　敵ゾンビ削除関数
	/// </summary>
	/// <param name="count">完全に削除するオブジェクト数</param>
	public void destroyBackZakoObject( int count )
	{
		// Order順序となる
		int[] completeDestroyBackZakoOrder = new int[ count ];

		// 表示順の奥から消していきます
		for ( int cnt = 0; cnt < count; cnt++ )
		{
			// (完全に)消すZakoを求める
			int destroyOrder = -1;
			GameObject destroy_obj = null;
			// Each pass picks the child with the smallest order not yet recorded in
			// completeDestroyBackZakoOrder. The record is needed because Destroy is deferred, so
			// objects picked in earlier passes are still children here. The array's zero fill
			// never matches, since valid orders are 1 to 10.
			foreach( Transform child in this.transform )
			{
				int orderNumber = child.gameObject.GetComponent<BackZakoObjectData>().getBackZakoOrder();

				// 完全に消す必要のないものは、処理を飛ばす
				bool checkCompDestoryBackZakoOrder = false;
				for ( int i = 0; i < completeDestroyBackZakoOrder.Length; i++ )
				{
					if (orderNumber == completeDestroyBackZakoOrder[i] ) {
						checkCompDestoryBackZakoOrder = true;
						break;
					}
				}
				if (checkCompDestoryBackZakoOrder == true) {
					continue;
				}

				// 完全に消すものであり、尚且つ表示順が一番奥のおばくんを探している
				if ( destroyOrder == -1 || destroyOrder > orderNumber )
				{
					destroyOrder = orderNumber;
					// Written on each new minimum, so after the scan it holds the pass's final
					// choice. Any child sharing that order is also skipped in later passes.
					completeDestroyBackZakoOrder[cnt] = orderNumber;
					destroy_obj = child.gameObject;
				}
			}

			// 対象はいない
			if ( destroyOrder == -1 )
			{
				// When every child is already recorded, the method returns here and schedules no
				// renumbering; with 10 children and a count of 12 this happens on the eleventh
				// pass. Otherwise, after the loop, a call 0.02 s later that ignores time scale
				// runs backZakoToFront once the destroyed objects are gone.
				return;
			}

			// 削除
			Destroy( destroy_obj );
		}

		// 残ったオブジェクトのオーダーを再度数値から並べる
		// 最後に実行させる処理にしたかったのでDOTWeenを使用中
		DOVirtual.DelayedCall( 0.02f, () => backZakoToFront(), true);
	}
}
