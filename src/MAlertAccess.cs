/*
 * Reads rows of the M_Alert table from MB.sqlite; there are no write methods. selectData opens the
 * database through the dbName constant and builds a query for the chosen SELECT_PATERN. It then
 * turns each returned row into an MAlertEntity holding location, alert type, button type and text.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// M_Alertテーブルアクセッサ
/// </summary>
public class MAlertAccess  {

	private SqliteDatabase sqlDB;
	private const string dbName = "MB.sqlite";

	#region 列名

	public const string LOCATION	= "Location";
	public const string ALERT_TYPE	= "AlertType";
	public const string BUTTON_TYPE	= "ButtonType";
	public const string ALERT_TEXT	= "AlertText";

	#endregion

	#region 使用条件パタン
	/// <summary>
	/// In M_ALERT_SELECT_BY_KEY, A is the Location and B the AlertType. C is read by neither
	/// pattern.
	/// </summary>
	public enum SELECT_PATERN
	{
		// 全件(Location昇順)
		M_ALERT_SELECT_ALL,
		// Location, AlertType指定
		M_ALERT_SELECT_BY_KEY,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// M_Alertマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <returns>取得データ</returns>
	public List<MAlertEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
	{		
		// DB接続
		sqlDB = new SqliteDatabase(dbName);
		
		if (sqlDB == null)
		{ // dbファイルがない場合
			Debug.Log("not DB file! ");
			return null;
		}

		// SQL取得
		string sql = selectSql(selectPatern, A, B, C);
		
		// SQLの実行
		DataTable dt = sqlDB.ExecuteQuery(sql);
		
		// データ取得(行指定)
		List<MAlertEntity> dbDataList = new List<MAlertEntity>();
		foreach (DataRow row in dt.Rows)
		{
			MAlertEntity entity = new MAlertEntity();
			entity.Location	=	(int)row[LOCATION];
			entity.AlertType	=	(int)row[ALERT_TYPE];
			entity.ButtonType	=	(int)row[BUTTON_TYPE];
			// AlertText must be a string cell and the other three must be ints, or the cast throws
			// InvalidCastException.
			entity.AlertText	=	(string)row[ALERT_TEXT];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// M_Alertマスタ参照SQL作成処理
	/// </summary>
	/// <param name="A">条件項目１</param>
	/// <param name="B">条件項目２</param>
	/// <param name="C">条件項目３</param>
	/// <returns>参照SQL</returns>
	private string selectSql(SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
    {
		string sql = string.Empty;
		switch(selectPatern)
		{
		case SELECT_PATERN.M_ALERT_SELECT_ALL:
			sql = "Select *";
			sql += " from M_Alert";
			// Location昇順
			sql += " Order By Location;";
			break;
		case SELECT_PATERN.M_ALERT_SELECT_BY_KEY:
			sql = "Select *";
			sql += " from M_Alert";
			// For example, A = 0 and B = 2 give "Select * from M_Alert Where Location = 0 And
			// AlertType = 2".
			sql += " Where Location = ";
			sql += A;
			sql += " And AlertType = ";
			sql += B;
			break;
		default:
			break;
		}
		return sql;
	}
}
