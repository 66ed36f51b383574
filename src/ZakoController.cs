/*
 * Assigns sorting layers to an enemy's sprite children according to its depth order. Foreground
 * objects use one set of layer names and background objects another.
 */
using UnityEngine;
using DG.Tweening;

public class ZakoController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// ソーティングレイヤーを決める
	///  (UIより手前に表示をさせるために、新作レイヤーを作成)
	/// </summary>
	public void setSortingLayer( int order )
	{
		// Orders 1 to 5 map to ZakoOrder1 to ZakoOrder5; any other order leaves Default.
		string setSortingLayer = "Default";
		switch ( order )
		{
			case 1:
				setSortingLayer = "ZakoOrder1";
				break;

			case 2:
				setSortingLayer = "ZakoOrder2";
				break;

			case 3:
				setSortingLayer = "ZakoOrder3";
				break;

			case 4:
				setSortingLayer = "ZakoOrder4";
				break;

			case 5:
				setSortingLayer = "ZakoOrder5";
				break;
		}

		foreach( Transform child in gameObject.transform )
		{
			// Every direct child except the shadow must have a SpriteRenderer. Otherwise
			// GetComponent returns null and the assignment throws.
			if (child.gameObject.name != "SprtZakoShadow") {
				child.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = setSortingLayer;
			}
		}
	}

	/// <summary>
	/// 奥おばくん用ソーティングレイヤーを決める
	///  (UIより手前に表示をさせるために、新作レイヤーを作成)
	/// </summary>
	public void setBackSortingLayer( int order )
	{
		// Orders 1 to 10 map to BackZakoOrder1 to BackZakoOrder10; any other value leaves Default.
		string setSortingLayer = "Default";
		switch ( order )
		{
			case 1:
				setSortingLayer = "BackZakoOrder1";
				break;

			case 2:
				setSortingLayer = "BackZakoOrder2";
				break;

			case 3:
				setSortingLayer = "BackZakoOrder3";
				break;

			case 4:
				setSortingLayer = "BackZakoOrder4";
				break;

			case 5:
				setSortingLayer = "BackZakoOrder5";
				break;

			case 6:
				setSortingLayer = "BackZakoOrder6";
				break;

			case 7:
				setSortingLayer = "BackZakoOrder7";
				break;

			case 8:
				setSortingLayer = "BackZakoOrder8";
				break;

			case 9:
				setSortingLayer = "BackZakoOrder9";
				break;

			case 10:
				setSortingLayer = "BackZakoOrder10";
				break;
		}

		foreach( Transform child in gameObject.transform )
		{
			// Both shadow children keep their own layers.
			if (
				child.gameObject.name != "SprtZakoShadow" &&
				child.gameObject.name != "SprtBackZakoShadow"
			) {
				child.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = setSortingLayer;
			}
		}
	}
}
