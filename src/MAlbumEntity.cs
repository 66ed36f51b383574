using UnityEngine;

/// <summary>
/// The column list below has no Checked column; MAlbumAccess reads it from the row like the others.
/// </summary>
public class MAlbumEntity
{
    //	Idx	INTEGER	1			1	
    //	CharaType	INTEGER	1			0	
    //	CharaNo	INTEGER	1			1	
    //	IsBaseOpen	INTEGER	1			1	
    //	IsFullOpen	INTEGER	1			1	
    //	ScrollImgNm	TEXT	1			"test	
    //	MainImgNm	TEXT	1			"test

    public int Idx;
    public int CharaType;
    public int CharaNo;
    public int IsBaseOpen;
    public int IsFullOpen;
    public string ScrollImgNm;
    public string MainImgNm;
    public int Checked;
    
}
