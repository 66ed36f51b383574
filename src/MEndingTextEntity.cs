using UnityEngine;

/// <summary>
/// TextSubNo is not in the column list above, so its column must be checked before it is mapped.
/// </summary>
public class MEndingTextEntity
{

 	//Location	INTEGER	1			0	
  //TextNo	INTEGER	1			0	
 	//EndingText	TEXT	1			"テスト

    public int Location;

    public int TextNo;

    public int TextSubNo;

    public string EndingText;


}
