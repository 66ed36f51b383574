using UnityEngine;

/// <summary>
/// Holds alert text per Location, AlertType and ButtonType.
/// </summary>
public class MAlertEntity
{
//	Location	INTEGER	1			0	
//	AlertType	INTEGER	1			0	
//	ButtonType	INTEGER	1			0	
//	AlertText	TEXT	1			"テスト	

    public int Location;

    public int AlertType;

    public int ButtonType;

    public string AlertText;

}
