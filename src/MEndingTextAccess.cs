/*
 * Reads rows of the M_EndingText table from MB.sqlite; there are no write methods. selectData
 * opens the database, builds a query for one of three patterns, and copies each row into an
 * MEndingTextEntity. Rows are keyed by Location, TextNo and TextSubNo. The patterns filter on none
 * of these, on the first two, or on all three.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// M_EndingTextテーブルアクセッサ
/// </summary>
public class MEndingTextAccess  {

	private SqliteDatabase sqlDB;

	#region 列名

	public const string LOCATION	= "Location";
	public const string TEXT_NO	= "TextNo";
	public const string TEXT_SUB_NO	= "TextSubNo";
	public const string ENDING_TEXT	= "EndingText";

	#endregion

	#region 使用条件パタン
	/// <summary>
	/// M_ENDING_TEXT_SELECT_BY_TEXT_NO reads A and B, and M_ENDING_TEXT_SELECT_BY_KEY reads A, B
	/// and C. The D parameter of selectData and selectSql is read by no pattern.
	/// </summary>
	public enum SELECT_PATERN
	{
		// 全件(Location, TextNo, TextSubNo昇順)
		M_ENDING_TEXT_SELECT_ALL,
        
        // Location, TextNo指定
        M_ENDING_TEXT_SELECT_BY_TEXT_NO,

		// Location, TextNo, TextSubNo指定
		M_ENDING_TEXT_SELECT_BY_KEY,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// M_EndingTextマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <param name="D">条件項目D</param>
	/// <returns>取得データ</returns>
	public List<MEndingTextEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0, int D = 0)
	{		
		// DB接続
		sqlDB = new SqliteDatabase("MB.sqlite");
		
		if (sqlDB == null)
		{ // dbファイルがない場合
			Debug.Log("not DB file! ");
			return null;
		}

		// SQL取得
		string sql = selectSql(selectPatern, A, B, C, D);
		
		// SQLの実行
		DataTable dt = sqlDB.ExecuteQuery(sql);
		
		// データ取得(行指定)
		List<MEndingTextEntity> dbDataList = new List<MEndingTextEntity>();
		foreach (DataRow row in dt.Rows)
		{
			MEndingTextEntity entity = new MEndingTextEntity();
			entity.Location	=	(int)row[LOCATION];
			entity.TextNo	=	(int)row[TEXT_NO];
			entity.TextSubNo	=	(int)row[TEXT_SUB_NO];
			// EndingText is cast to string and the three key columns to int. A DBNull or a
			// mismatched type throws InvalidCastException.
			entity.EndingText	=	(string)row[ENDING_TEXT];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// M_EndingTextマスタ参照SQL作成処理
	/// </summary>
	/// <param name="A">条件項目１</param>
	/// <param name="B">条件項目２</param>
	/// <param name="C">条件項目３</param>
	/// <param name="D">条件項目４</param>
	/// <returns>参照SQL</returns>
	private string selectSql(SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0, int D = 0)
    {
		string sql = string.Empty;
		switch(selectPatern)
		{
		case SELECT_PATERN.M_ENDING_TEXT_SELECT_ALL:
			sql = "Select *";
			sql += " from M_EndingText";
			// キー昇順
			sql += " Order By Location";
			// Sorting by all three key columns returns the lines by Location, then TextNo, then
			// TextSubNo.
			sql += ", TextNo";
			sql += ", TextSubNo";
			break;
        case SELECT_PATERN.M_ENDING_TEXT_SELECT_BY_TEXT_NO:
            sql = "Select *";
            sql += " from M_EndingText";
            // For example, A = 1 and B = 3 give "Select * from M_EndingText Where Location = 1 And
            // TextNo = 3", which returns every TextSubNo of that text.
            sql += " Where Location = ";
            sql += A;
            sql += " And TextNo = ";
            sql += B;
            break;
		case SELECT_PATERN.M_ENDING_TEXT_SELECT_BY_KEY:
			sql = "Select *";
			sql += " from M_EndingText";
			sql += " Where Location = ";
			sql += A;
			sql += " And TextNo = ";
			sql += B;
			sql += " And TextSubNo = ";
			sql += C;
			break;
		default:
			break;
		}
		return sql;
	}
}
