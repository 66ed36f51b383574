using UnityEngine;

/// <summary>
/// Holds one text row per Location for each CharaType and CharaNo pair.
/// </summary>
public class MAlbumLocalizeEntity
{


    //	Location	INTEGER	1			0	
    //	CharaType	INTEGER	1			0	
    //	CharaNo	INTEGER	1			0	
    //	CharaNm	TEXT	1			"test	
    //	CatchPhrase	varchar(x)	1			"test	
    //	Story	TEXT	1			"test	
    //	MachineNm	TEXT	1			"test

    public int Location;
    public int CharaType;
    public int CharaNo;
    public string CharaNm;
    public string CatchPhrase;
    public string Story;
    public string MachineNm;
}
