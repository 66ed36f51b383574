using UnityEngine;

/// <summary>
/// One row per BossNo, Situation and EventNo, matched to its texts in MBossEventTextEntity.
/// </summary>
public class MBossEventEntity
{
//	BossNo	INTEGER	1			0	
//	Situation	INTEGER	1			0	
//	EventNo	INTEGER	1			0	
//	EventImgNm	TEXT	1			"test	
//	FukidashiType	INTEGER	1			0	
//	TextDispSpeed	INTEGER	1			0



    public int BossNo;
    public int Situation;
    public int EventNo;
    public string EventImgNm;
    public int FukidashiType;
    public int TextDispSpeed;




}
