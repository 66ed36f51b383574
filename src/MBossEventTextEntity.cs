using UnityEngine;

/// <summary>
/// Adds Location to the key of MBossEventEntity, giving one text for each language.
/// </summary>
public class MBossEventTextEntity
{
    //Location	INTEGER	1			0	
    //BossNo	INTEGER	1			0	
    //Situation	INTEGER	1			0	
    //EventNo	INTEGER	1			0	
    //EventText	TEXT	1			"テスト

    public int Location;
    public int BossNo;
    public int Situation;
    public int EventNo;
    public string EventText;

}
