using UnityEngine;

/// <summary>
/// PoemNo and Location together pick out one row; PoemNo links the row to MResultPoemEntity.
/// </summary>
public class MResultPoemLocalizeEntity
{
    
  //	PoemNo	INTEGER	1			0	
  //	Location	INTEGER	1			0	
  //	PoemText	TEXT	1			"テスト	TEXT


    public int PoemNo;
    public int Location;
    public string PoemText;



}
