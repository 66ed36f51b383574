using UnityEngine;

/// <summary>
/// Filled by MResultPoemAccess; RequierdPlayCount keeps its misspelling while the column it is read
/// from is RequiredPlayCount.
/// </summary>
public class MResultPoemEntity
{
  //	PoemNo	INTEGER	1			0	
  //	PoemImgNm	TEXT	1			"test	
  //	StageNo	INTEGER	1			0	
  //	RequiredPlayCount	INTEGER	1			0	
  //	DispCount	INTEGER	1			0	
  //	PoemEnglish	TEXT	1			"test



    public int PoemNo;
    public string PoemImgNm;
    public int StageNo;
    public int RequierdPlayCount;
    public int DispCount;
    public string PoemEnglish;



}
