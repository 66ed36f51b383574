using UnityEngine;

/// <summary>
/// Every number is a plain int; IsOpen uses 0 and 1 as a flag rather than bool. MaxHp has a default
/// of 500 in the column list above.
/// </summary>
public class MBossEntity
{
  //	BossNo	INTEGER	1			0	
  //	Stage	INTEGER	1			0	
  //	StageBossNo	INTEGER	1			0	
  //	BossImgNm	TEXT	1			"test	
  //	MaxHp	INTEGER	1			500	
  //	Age	INTEGER	1			0	
  //	Height	INTEGER	1			0	
  //	Weight	INTEGER	1			0	
  //	IsOpen	INTEGER	1			0	
  //	AppearCount	INTEGER	1			0	
  //	DownCount	INTEGER	1			0	
  //	Score	INTEGER	1			0	
  //	GageSpeedNormal	INTEGER	1			0	
  //	GageSpeedClimax	INTEGER	1			0


    public int BossNo;
    public int Stage;
    public int StageBossNo;
    public string BossImgNm;
    public int MaxHp;
    public int Age;
    public int Height;
    public int Weight;
    public int IsOpen;
    public int AppearCount;
    public int DownCount;
    public int Score;
    public int GageSpeedNormal;
    public int GageSpeedClimax;

}
