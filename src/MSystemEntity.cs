using UnityEngine;

/// <summary>
/// Holds one settings row; all flags are ints and default to 0 in the column list above.
/// </summary>
public class MSystemEntity
{

    //	DbVersion	INTEGER	1			0
    //	GameStart	INTEGER	1			0
    //	TwitterFlg	INTEGER	1			0
    //	ReviewFlg	INTEGER	1			0
    //	AdHiddenFlg	INTEGER	1			0
    //	SoundFlg	INTEGER	1			0
    //	TutorialComp	INTEGER	1			0
    //	Language	INTEGER	1			0

    public int DbVersion;
    public int GameStart;
    public int TwitterFlg;
    public int ReviewFlg;
    public int AdHiddenFlg;
    public int SoundFlg;
    public int TutorialComp;
    /// <summary>
    /// Language is an int code that is matched against the Language column of M_TipsText.
    /// </summary>
    public int Language;

}
