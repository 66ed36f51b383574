using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Per-object record read by ZakoFrontController. order is 1-based and indexes the controller's
/// tables at order - 1; pos is the X slot.
/// </summary>
public class ZakoObjectData : MonoBehaviour
{
	public int _zakoNum; // ゾンビの番号
	public int _order;   // ゾンビの表示順反散
	public ZakoFrontController.ZAKO_POS _pos; // フロントゾンビの表示場所

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// おばくんの情報を設定
	/// </summary>
	/// <param name="zakoNum"></param>
	/// <param name="order"></param>
	/// <param name="pos"></param>
	public void setDate( int zakoNum, int order, ZakoFrontController.ZAKO_POS pos )
	{
		// The controller calls this right after Instantiate, before positioning, so all three
		// values are set together.
		setZakoNum(zakoNum);
		setOrder(order);
		setPos(pos);
	}

	/// <summary>
	/// ゾンビ番号設定
	/// 	ゾンビ情報が入っているオブジェクト
	/// </summary>
	/// <param name="zakoNum"></param>
	public void setZakoNum (int zakoNum)
	{
		_zakoNum = zakoNum;
	}

	/// <summary>
	/// 表示順位設定
	/// 	ゾンビ情報が入っているオブジェクト
	/// </summary>
	/// <param name="order"></param>
	public void setOrder ( int order)
	{
		_order = order;
	}

	/// <summary>
	/// 表示場所設定
	/// 	ゾンビ情報が入っているオブジェクト
	/// </summary>
	/// <param name="pos"></param>
	public void setPos ( ZakoFrontController.ZAKO_POS pos)
	{
		_pos = pos;
	}

	/// <summary>
	/// ゾンビ番号取得
	/// 	ゾンビ情報が入っているオブジェクト
	/// </summary>
	public int getZakoNum ()
	{
		return _zakoNum;
	}

	/// <summary>
	/// 表示順位取得
	/// 	ゾンビ情報が入っているオブジェクト
	/// </summary>
	public int getZakoOrder()
	{
		return _order;
	}

	/// <summary>
	/// 表示場所取得
	///     ゾンビ情報が入っているオブジェクト
	/// </summary>
	/// <returns></returns>
	public ZakoFrontController.ZAKO_POS getZakoPos ()
	{
		return _pos;
	}
}
