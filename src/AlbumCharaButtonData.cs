/*
 * Character button on the album screen: a tap plays the button sound and passes this button's
 * index to the AlbumController on PnlAlbum, which Start looks up.
 */
using UnityEngine;
using UnityEngine.UI;


public class AlbumCharaButtonData : MonoBehaviour
{
    public int buttonIdx;
    public bool isOpen;

    private AlbumController _albumCtrl;

    // Use this for initialization
    void Start()
    {
        GameObject pnlAlbumObj = GameObject.Find("PnlAlbum");
        _albumCtrl = pnlAlbumObj.GetComponent<AlbumController>();
    }

    public void tapCharaButton() {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se_button", 0f);

        _albumCtrl.selectedAlbumChara(buttonIdx);
    }

}
