using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// M_BossEventTextテーブルアクセッサ
/// </summary>
public class MBossEventTextAccess  {

	/// <summary>
	/// A new connection is opened on each selectData call; this class never writes.
	/// </summary>
	private SqliteDatabase sqlDB;

	#region 列名

	public const string LOCATION	= "Location";
	public const string BOSS_NO	= "BossNo";
	public const string SITUATION	= "Situation";
	public const string EVENT_NO	= "EventNo";
	public const string EVENT_TEXT	= "EventText";

	#endregion

	#region 使用条件パタン
	public enum SELECT_PATERN
	{
		// 全件(Location, BossNo, Situation, EventNo昇順)
		M_BOSS_EVENT_TEXT_SELECT_ALL,
		// Location, BossNo, Situation, EventNo指定
		M_BOSS_EVENT_TEXT_SELECT_BY_KEY,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// M_BossEventTextマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <param name="D">条件項目D</param>
	/// <returns>取得データ</returns>
	public List<MBossEventTextEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0, int D = 0)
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
		List<MBossEventTextEntity> dbDataList = new List<MBossEventTextEntity>();
		// A NULL EventText makes the string cast throw.
		foreach (DataRow row in dt.Rows)
		{
			MBossEventTextEntity entity = new MBossEventTextEntity();
			entity.Location	=	(int)row[LOCATION];
			entity.BossNo	=	(int)row[BOSS_NO];
			entity.Situation	=	(int)row[SITUATION];
			entity.EventNo	=	(int)row[EVENT_NO];
			entity.EventText	=	(string)row[EVENT_TEXT];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// M_BossEventTextマスタ参照SQL作成処理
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
		case SELECT_PATERN.M_BOSS_EVENT_TEXT_SELECT_ALL:
			sql = "Select *";
			sql += " from M_BossEventText";
			// キー昇順
			sql += " Order By Location, BossNo, Situation, EventNo;";
			break;
		// All four parts are required. Defaults of 0 match only rows whose key parts are actually
		// 0.
		case SELECT_PATERN.M_BOSS_EVENT_TEXT_SELECT_BY_KEY:
			sql = "Select *";
			sql += " from M_BossEventText";
			sql += " Where Location = ";
			sql += A;
			sql += " And BossNo = ";
			sql += B;
			sql += " And Situation = ";
			sql += C;
			sql += " And EventNo = ";
			sql += D;
			break;
		default:
			break;
		}
		return sql;
	}
}
