using UnityEngine;

/// <summary>
/// ステージマスタEntity
/// </summary>
public class MStageEntity
{

	//	StageNo	INTEGER	1			1	
	//	StageImgNm	TEXT	1			"test	
	//	AppearZako	INTEGER	1			0	
	//	ZakoCount	INTEGER	1			0	
	//	OpenScore	INTEGER	1			0	
	//	IsOpen	INTEGER	1			0	
	//	GageSpeedLevel	INTEGER	1			0	
	//	GageNiceVal	INTEGER	1			0	
	//	GageGoodVal	INTEGER	1			0	
	//	GageVeryGoodVal	INTEGER	1			0	
	//	PlayCount	INTEGER	1			0	
	//	ScoreUpEnable	INTEGER	1			0	
	//	ScoreUpPlayCount	INTEGER	1			10	
	//	ScoreUpInterval	INTEGER	1			60	

    public int StageNo;
    /// <summary>
    /// Fields map one to one to the MStageAccess column constants; JumpCount is the only constant
    /// with no field.
    /// </summary>
    public string StageImgNm;
    public int AppearZako;
    public int ZakoCount;
    public int OpenScore;
    public int IsOpen;
    public int GageSpeedLevel;
    public int GageNiceVal;
    public int GageGoodVal;
    public int GageVeryGoodVal;
    /// <summary>
    /// PlayCount is the counter that is changed through MStageAccess.updateData.
    /// </summary>
    public int PlayCount;
    public int ScoreUpEnable;
    public int ScoreUpPlayCount;
    public int ScoreUpInterval;
}
