/*
 * Shows the album screen: a row of character buttons and a detail panel with a bust-up image and
 * localized texts. Each button gets its sprite and tint from whether its album row is fully
 * opened. Opening the screen refreshes the buttons and selects the first character. Selecting a
 * character loads its album row and localized row into two fields, moves the focus image onto its
 * button, then fills the panel from those fields. Because the panel reads those shared fields,
 * loading a selection has to come before displaying it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class AlbumController : MonoBehaviour
{
    /// <summary>
    /// Scroll content whose local position is reset to the origin each time the screen opens.
    /// </summary>
    [SerializeField]
    GameObject content;

    //ウォンテッド画像
    [SerializeField]
    private Image imgWantedChara;

    //キャッチコピーテキスト
    [SerializeField]
    private TextMeshProUGUI txtChatchPhrase;

    //キャラ名テキスト
    [SerializeField]
    private TextMeshProUGUI txtAlbumCharaNm;

    //キャラ説明テキスト
    [SerializeField]
    private TextMeshProUGUI txtAlbumCharaStory;

    //バイク名テキスト
    [SerializeField]
    private TextMeshProUGUI txtMachineNm;

    //キャラボタン群
    [SerializeField]
    private Button[] btnAlbumChara;
    //フォーカス画像
    [SerializeField]
    private GameObject imgFocus;

    //カードボタン画像群
    [SerializeField]
    private Sprite[] spriteBike;

    //現在選択されているアルバムデータ
    private MAlbumEntity _selectAlbumData;

    //現在選択されているアルバムローカライズデータ
    private MAlbumLocalizeEntity _selectAlbumLocalizeData;


    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        
    }

    // Update
    void Update()
    {
        
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void dispThis()
    {
        // Places the screen at the origin and scrolls the content back to its start before showing
        // it.
        gameObject.transform.position = new Vector2(0, 0);
        content.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        gameObject.SetActive(true);
        setAlbumScrollButtonChara();

        // Always opens on character index 1, whose focus goes to btnAlbumChara[0].
        selectedAlbumChara(1);
    }

    /// <summary>
    /// 非表示
    /// </summary>
    public void hiddenThis()
    {
        // Moves the panel out to x = 500 before deactivating it, undoing the origin placement done
        // in dispThis.
        gameObject.transform.position = new Vector2(500, 0f);
        gameObject.SetActive(false);
    }



    /// <summary>
    /// アルバムスクロールボタンのセット
    /// </summary>
    private void setAlbumScrollButtonChara()
    {
        AlbumCharaButtonData buttonData;

        // Each button looks up its album row by its own buttonIdx, not by its position in the
        // array.
        for (int idx = 0; idx < btnAlbumChara.Length; idx++)
        {
            buttonData = btnAlbumChara[idx].GetComponent<AlbumCharaButtonData>();

            var key = buttonData.buttonIdx;

            MAlbumAccess access = new MAlbumAccess();            

            List<MAlbumEntity> dataList = access.selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_BY_IDX, key, 0, 0);

            // When no row matches, isOpen keeps whatever value the button component already had.
            if (dataList.Count > 0)
            {
                // Any nonzero IsFullOpen counts as opened.
                buttonData.isOpen = (dataList[0].IsFullOpen != 0) ? true : false;
            }

            // buttonIdx is 1-based and spriteBike is 0-based, so an opened key 3 picks
            // spriteBike[2]; a locked button always gets spriteBike[2], whatever its key.
            btnAlbumChara[idx].GetComponent<Image>().sprite = getScrollButtonSprite((key - 1), buttonData.isOpen);

            //未解放なら黒くする
            if (!buttonData.isOpen)
            {
                btnAlbumChara[idx].GetComponent<Image>().color = new Color(0f, 0f, 0f);
            }

        }

    }


    /// <summary>
    /// キャラ選択時処理
    /// </summary>
    /// <param name="charaIdx">bikeNoのindex</param>
    public void selectedAlbumChara(int charaIdx)
    {
        //1. 選択データのセット
        setSelectAlbumData(charaIdx);

        //2. フォーカスのセット
        setFocusPos(charaIdx - 1);

        //3.アルバムデータのセット
        dispAlbumCharaData();
    }

    /// <summary>
    /// Loads the album row for charaIdx, then the localized row keyed by the current
    /// GlobalData.localize value cast to int together with that row's CharaType and CharaNo. If the
    /// album row is missing, _selectAlbumData becomes null and the localized field keeps its
    /// earlier value; if only the localized row is missing, that field becomes null.
    /// </summary>
    public void setSelectAlbumData(int charaIdx)
    {
        MAlbumAccess access = new MAlbumAccess();
        List<MAlbumEntity> dataList = access.selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_BY_IDX, charaIdx, 0, 0);
        if (dataList.Count > 0)
        {
            _selectAlbumData = dataList[0];

            MAlbumLocalizeAccess locaAccess = new MAlbumLocalizeAccess();
            List<MAlbumLocalizeEntity> locaDataList = locaAccess.selectData(MAlbumLocalizeAccess.SELECT_PATERN.M_ALBUM_LOCALIZE_SELECT_BY_KEY, (int)SingletonMonoBehaviour<GlobalData>.Instance.localize, dataList[0].CharaType, dataList[0].CharaNo);
            if (locaDataList.Count > 0)
            {
                _selectAlbumLocalizeData = locaDataList[0];
            }
            else
            {
                _selectAlbumLocalizeData = null;
                Debug.Log("アルバムローカライズデータのセットに失敗しました");
            }


        }
        else
        {
            _selectAlbumData = null;
            Debug.Log("選択されているアルバムデータのセットに失敗しました");
        }
    }

    /// <summary>
    /// キャラクターデータのセット
    /// </summary>
    public void dispAlbumCharaData()
    {
        // Both steps read _selectAlbumData and _selectAlbumLocalizeData, so setSelectAlbumData has
        // to run first.
        setMainImage();
        setAlbumTextData();

    }

    /// <summary>
    /// メイン画像のセット
    /// </summary>
    private void setMainImage()
    {        
        Sprite wantedImg = getMainImageSprite();

        // A failed load leaves the previous image on screen and only logs.
        if (wantedImg != null)
        {            
            imgWantedChara.sprite = wantedImg;            
        }
        else
        {            
            Debug.Log("メイン画像が見つかりませんでした");
        }

    }

    /// <summary>
    /// スクロールボタンアイコン（キャラ画像、解放済）のセット
    /// </summary>
    /// <param name="idx">bikeNoのindex</param>
    /// <param name="isOpen">カード解放フラグ</param>
    private Sprite getScrollButtonSprite(int idx, bool isOpen)
    {

        Sprite buttonSprite = null;

        if (isOpen)
        {
            // idx comes straight from buttonIdx - 1, so it must be a valid index into spriteBike.
            buttonSprite = spriteBike[idx];
        }
        else
        {
            buttonSprite = spriteBike[2];
        }

        return buttonSprite;
    }

    /// <summary>
    /// メイン画像のセット
    /// </summary>
    private Sprite getMainImageSprite()
    {
        Sprite wantedImgData = null;
        // Sprites load by name from Resources under this folder, so a MainImgNm of X resolves to
        // Images/BustUp/X.
        var path = "Images/BustUp/";        

        //開放済なら解放キャラ選択ボトルネック画像を、未解放ならnowprintingに差し替える
        if (_selectAlbumData.IsFullOpen != 0)
        {
            wantedImgData = Resources.Load<Sprite>(path + _selectAlbumData.MainImgNm);
        }
        else
        {
            wantedImgData = Resources.Load<Sprite>(path + "BustUpNone");
        }

        return wantedImgData;
    }
    

    /// <summary>
    /// アルバムテキストデータのセット
    /// </summary>
    private void setAlbumTextData()
    {        
        // Without a localized row, all four texts keep their earlier contents.
        if (_selectAlbumLocalizeData != null)
        {
            // A locked character shows placeholders and an empty catch phrase even though its
            // localized row was found.
            if (_selectAlbumData.IsFullOpen == 0)
            {
                txtChatchPhrase.text = string.Empty;
                txtAlbumCharaNm.text = "？？？？？";
                txtAlbumCharaStory.text = "？？？？？";
                txtMachineNm.text = "???";
            }
            else
            {
                txtChatchPhrase.text = _selectAlbumLocalizeData.CatchPhrase;
                txtAlbumCharaNm.text = _selectAlbumLocalizeData.CharaNm;
                txtAlbumCharaStory.text = _selectAlbumLocalizeData.Story;
                txtMachineNm.text = _selectAlbumLocalizeData.MachineNm;

            }
        }        
        else
        {            
            Debug.Log("データが存在しませんでした");
        }
    }


    /// <summary>
    /// フォーカス
    /// </summary>
    /// <param name="idx">スクロールボタンのインデックス</param>
    private void setFocusPos(int idx)
    {
        // Copies the button's local position, so the focus image lines up with the button only
        // when both share the same parent space.
        imgFocus.transform.localPosition = btnAlbumChara[idx].gameObject.transform.localPosition;
    }
}
