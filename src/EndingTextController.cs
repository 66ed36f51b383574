/*
 * Shows the ending text one page at a time; each page is the set of master records for one text
 * number in the current language. Start measures the rows' layout, hides every text, loads page 1
 * and starts the fade-in. In Japanese each record fills one row and the rows fade in one after
 * another; in other languages the first record goes into a single full-text element. After a pause
 * the whole CanvasGroup fades out, the page number goes up and the next page is loaded. When a
 * page has no text, EndingSceneManager.endingTextAllDispAfter is called instead.
 * _currentEndingTextNo and _lastTextNo are the state this loop shares between methods.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// エンディングテキスト コントローラー
/// </summary>
public class EndingTextController : MonoBehaviour {
    /// <summary>
    /// ゲームオブジェクト
    /// </summary>
	[SerializeField]                                private GameObject                  objGame;
    /// <summary>
    /// エンディングテキスト
    /// </summary>
	[SerializeField]                                private TextMeshProUGUI[ ]          txtEndingText;
    /// <summary>
    /// エンディングテキスト 全文
    /// </summary>
	[SerializeField]                                private TextMeshProUGUI             txtEndingTextAll;
    /// <summary>
    /// テキストの表示フェード時間
    /// </summary>
	[SerializeField]                                private float                        textDispFadeTime;
    /// <summary>
    /// テキスト表示後の遅延時間
    /// </summary>
	[SerializeField]                                private float                        textDelayTime;
    /// <summary>
    /// テキストの消去フェード時間
    /// </summary>
	[SerializeField]                                private float                        textHiddenFadeTime;
    /// <summary>
    /// テキストの消去指示から、表示までのタイム
    /// </summary>
	[SerializeField]                                private float                        textHiddenAfterDispTime;
    /// <summary>
    /// テキスト表示時間
    /// </summary>
	[SerializeField]                                private float                        textAllDispTime;
    /// <summary>
    /// エンディング 管理Script
    /// </summary>
    private EndingSceneManager                      _endingSceneMngr;
    /// <summary>
    /// １文の文言高さ
    /// </summary>
    private float                                   _txtHeight;
    /// <summary>
    /// 文言のy座標開始位置
    /// </summary>
    private float                                   _defaultTextTopYPos;
    /// <summary>
    /// 文言のy座標終了位置
    /// </summary>
    private float                                   _defaultTextBottomYPos;
    /// <summary>
    /// 最終箇所のテキストNO
    /// </summary>
    private int                                     _lastTextNo;
    /// <summary>
    /// 現在のEndingText番号
    /// </summary>
    private int                                     _currentEndingTextNo;

	// Use this for initialization
	void Start ()
	{
        // Row height and the top and bottom row positions are read once from the scene layout,
        // before setEndingTextPos moves any row. They stay the fixed reference for laying out
        // every page.
        _endingSceneMngr        = objGame.gameObject.GetComponent<EndingSceneManager>( );
        _txtHeight              = txtEndingText[0].GetComponent<RectTransform>( ).sizeDelta.y;
        _defaultTextTopYPos     = txtEndingText[0].transform.localPosition.y;
        _defaultTextBottomYPos  = txtEndingText[txtEndingText.Length - 1].transform.localPosition.y;

        // テキストすべて非表示
        endingTextAllAlphaZero();

        // 現在のエンディングテキストNO リセット
        _currentEndingTextNo    = 1;

        // テキストの設定
        setEndingText(_currentEndingTextNo);

        // テキストの位置を調整
        setEndingTextPos();

        // テキスト表示Tween開始
        dispEndingTextTween(1, true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// エンディングテキスト名称を設定
    /// </summary>
    /// <param name="endingTextNo">メッセージ番号  1：隕石衝突前 2:隕石衝突後</param>
    private void setEndingText(int endingTextNo)
    {
        // エンディングテキストマスター情報を取得
        MEndingTextAccess _mEndingTextAccess    = new MEndingTextAccess();
        // Records are looked up by the current language and text number. In Japanese, record i
        // goes to row i, extra rows are blanked and records beyond the row count are dropped;
        // other languages use only the first record.
        List<MEndingTextEntity> _mEndingText    = _mEndingTextAccess.selectData (
            MEndingTextAccess.SELECT_PATERN.M_ENDING_TEXT_SELECT_BY_TEXT_NO
            , (int)SingletonMonoBehaviour<GlobalData>.Instance.localize, endingTextNo, 0,0);

        // 言語による表示判定
        if(SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP)
        {
            // 日本語の場合
            for(int i = 0; i < txtEndingText.Length; i++)
            {
                // データが足りているかどうかの判定
                if(_mEndingText.Count >= ( i + 1 ))
                {
                       // 表示文言に登録
                       txtEndingText[i].text    = _mEndingText[i].EndingText;
                }else{
                    // 表示文言に空を登録
                    txtEndingText[i].text        = string.Empty;
                }
            }
        }else{
            // 英語の場合
            if(_mEndingText.Count > 0)
            {
                // 全文セリフに設定する
                // 表示文言に登録
                txtEndingTextAll.text   = _mEndingText[0].EndingText;
            }else{
                // 空を登録
                txtEndingTextAll.text   = string.Empty;
            }
        }

    }

    /// <summary>
    /// テキストの位置を調整
    /// </summary>
    private void setEndingTextPos()
    {
        // すべて表示文言がない場合の回避 最後の文言を判定
        _lastTextNo = 0;
        // _lastTextNo becomes the 1-based index of the last non-empty row, or stays 0 when all rows
        // are empty.
        for(int i = 0; i < txtEndingText.Length; i++)
        {
            // Empty rows in the middle still count as used rows: the texts A, empty, B, empty give
            // _lastTextNo 3.
            if(txtEndingText[i].text != string.Empty)
            {
                _lastTextNo = i+1;
            }
        }

        // 文言間の空き
        float _txtSpace         = ( _defaultTextTopYPos + ( _txtHeight / 2 ) - _defaultTextBottomYPos + ( _txtHeight / 2 ) - ( _txtHeight * txtEndingText.Length ) ) / (float)( txtEndingText.Length - 1 );
        // 1文言目表示位置
        float _txtDispStartYPos = _defaultTextTopYPos - ( ( txtEndingText.Length - _lastTextNo ) * ( ( _txtHeight + _txtSpace ) / 2 ) );

        // The gap works out to (top − bottom)/(n − 1) − height, so the row pitch (height + gap)
        // equals the scene's original spacing. The start position shifts the block down half a
        // pitch per unused trailing row, which centres the used rows on the original layout. For
        // example, top 200, bottom −200, height 50 and five rows give a gap of 50 and a pitch of
        // 100. With _lastTextNo 3, the start is 200 − 2 × 50 = 100, placing rows at 100, 0 and
        // −100 with the two unused rows below.
        for(int i = 0; i < txtEndingText.Length; i++){
            // テキスト表示位置変更
            txtEndingText[i].transform.localPosition    = new Vector2( txtEndingText[i].transform.localPosition.x,
                    _txtDispStartYPos - ( ( _txtHeight + _txtSpace ) * i )
            );
        }
    }

    /// <summary>
    /// テキスト表示 DoTween 起動
    /// </summary>
    /// <param name="textSubNo">テキストの番号</param>
    /// <param name="toNext">次のテキストを続けて表示するか T:次のテキスト表示 F:テキスト消去へ</param>
    private void dispEndingTextTween(int textSubNo , bool toNext){
        // textSubNo is 1-based. Each fade waits textDelayTime before starting, and the chained
        // call in OnComplete runs only after the previous row is fully shown, so rows appear
        // strictly in order.
        if(SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP)
        {
            // DoTween テキストの表示
            DOTween.ToAlpha(()    => txtEndingText[textSubNo - 1].color,
                        color => txtEndingText[textSubNo - 1].color = color,
                         1f,  textDispFadeTime ).SetDelay(textDelayTime).OnComplete (() => {
                            // When the just-shown row is _lastTextNo, the next call gets toNext
                            // false: it fades one more row and then schedules hiding. After the
                            // final array row there is no row left, so hiding is scheduled at once.
                            if(toNext == true && textSubNo < txtEndingText.Length){
                                // 次のメッセージを表示するかどうか
                                bool _lastTextFlg = ( textSubNo == _lastTextNo ) ? true : false;
                                // With _lastTextNo 3 of 5 rows, rows 1 and 2 chain with true and
                                // row 3 passes false. Empty row 4 then fades, and hiding is
                                // scheduled after it.
                                dispEndingTextTween(textSubNo + 1, !_lastTextFlg);
                            }else{
                                // テキスト消去Tween 開始
                                Invoke("hiddenEndingTextTween", textHiddenAfterDispTime);
                            }
                         });
        }else{
            // DoTween テキストの表示
            DOTween.ToAlpha(()    => txtEndingTextAll.color,
                        color => txtEndingTextAll.color = color,
                         1f,  textDispFadeTime ).SetDelay(textDelayTime).OnComplete (() => {
                                // テキスト消去Tween 開始
                                Invoke("hiddenEndingTextTween", textAllDispTime);
                         });
        }
    }

    /// <summary>
    /// 吹き出しテキスト 消去DOTween起動
    /// </summary>
    private void hiddenEndingTextTween()
    {
        // Fading the CanvasGroup hides all rows together, whatever each row's own alpha is. Invoke
        // calls this method by its name string, so renaming it breaks the chain without a compile
        // error.
        CanvasGroup             _canvasGrp      = this.gameObject.GetComponent<CanvasGroup>();

        // DoTween テキストの表示
        DOTween.To(()   => { return _canvasGrp.alpha;},
                     (alpha) => {_canvasGrp.alpha = alpha;},
                     0f,  textHiddenFadeTime )
                     .OnComplete (() => {
                        // Japanese rows are reset to transparent white before the canvas alpha
                        // returns to 1, so the next page starts hidden and fades in row by row.
                        // The next page is loaded before checkEndingTextExist runs, because the
                        // check reads the texts just written; a text number with no records leaves
                        // them empty and ends the loop.
                        if(SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP)
                        {
                            for(int i = 0; i < txtEndingText.Length; i++)
                            {
                                // テキストすべて非表示
                                txtEndingText[i].color  = new UnityEngine.Color(1f, 1f, 1f, 0f);
                            }
                        }
                        // キャンバスを元に戻す
                        _canvasGrp.alpha                = 1f;
                        // カウント アップ
                        _currentEndingTextNo++;
                        // 文言変更
                        setEndingText(_currentEndingTextNo);
                        // エンディングテキストファイルがまだ存在するか判定
                        if(checkEndingTextExist()){
                            // テキストの位置を調整
                            setEndingTextPos();
                            // テキスト表示Tween開始
                            dispEndingTextTween(1, true);
                        }else{
                            // テキスト表示おわり指示
                            _endingSceneMngr.endingTextAllDispAfter();
                        }
                     });
    }

    /// <summary>
    /// テキストすべて非表示
    /// </summary>
    private void endingTextAllAlphaZero(){
        // Only alpha is cleared, and each element keeps its own RGB. Both the rows and the
        // full-text element are hidden, whichever language is in use.
        for(int i = 0; i < txtEndingText.Length; i++){
                // テキストすべて非表示
                txtEndingText[i].color  = new UnityEngine.Color(
                                            txtEndingText[i].color.r,
                                            txtEndingText[i].color.g,
                                            txtEndingText[i].color.b,
                                            0f);
        }
        txtEndingTextAll.color  = new UnityEngine.Color(
                                            txtEndingTextAll.color.r,
                                            txtEndingTextAll.color.g,
                                            txtEndingTextAll.color.b,
                                            0f);
    }

    /// <summary>
    /// エンディングテキストが存在するかどうかを判定する
    /// </summary>
    /// <returns>存在する場合はT false場合はF</returns>
    private bool checkEndingTextExist( ){
        // This is the end condition of the page loop, judged on the texts setEndingText has just
        // written. In Japanese any non-empty row counts; otherwise only the full text is checked.
        bool _exists                = false;

        // 言語判定分岐
        if(SingletonMonoBehaviour<GlobalData>.Instance.localize == GlobalData.LOCALIZE.JP)
        {
            for(int i = 0; i < txtEndingText.Length; i++){
                if(txtEndingText[i].text != string.Empty){
                    _exists = true;
                    break;
                }
            }
        }else{
            if(txtEndingTextAll.text != string.Empty){
                _exists     = true;
            }
        }

        return _exists;
    }
}
