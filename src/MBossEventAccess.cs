/*
 * Reads rows of the M_BossEvent table from MB.sqlite; there are no write methods. selectData opens
 * the database through dbName and builds a query from the chosen pattern. It then maps each row to
 * an MBossEventEntity. Rows are keyed by BossNo, Situation and EventNo, which one pattern filters
 * on and the other sorts by.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// M_BossEventテーブルアクセッサ
/// </summary>
public class MBossEventAccess  {

	private SqliteDatabase sqlDB;
	private const string dbName = "MB.sqlite";

	#region 列名

	public const string BOSS_NO	= "BossNo";
	public const string SITUATION	= "Situation";
	public const string EVENT_NO	= "EventNo";
	public const string EVENT_IMG_NM	= "EventImgNm";
	public const string FUKIDASHI_TYPE	= "FukidashiType";
	public const string TEXT_DISP_SPEED	= "TextDispSpeed";

	#endregion

	#region 使用条件パタン
	/// <summary>
	/// In M_BOSS_EVENT_SELECT_BY_KEY, A, B and C are the BossNo, Situation and EventNo, in that
	/// order.
	/// </summary>
	public enum SELECT_PATERN
	{
		// 全件(BossNo, Situation, EventNo昇順)
		M_BOSS_EVENT_SELECT_ALL,
		// BossNo, Situation, EventNo指定
		M_BOSS_EVENT_SELECT_BY_KEY,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// M_BossEventマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <returns>取得データ</returns>
	public List<MBossEventEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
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
		List<MBossEventEntity> dbDataList = new List<MBossEventEntity>();
		foreach (DataRow row in dt.Rows)
		{
			MBossEventEntity entity = new MBossEventEntity();
			entity.BossNo	=	(int)row[BOSS_NO];
			entity.Situation	=	(int)row[SITUATION];
			entity.EventNo	=	(int)row[EVENT_NO];
			// EventImgNm is the only string column. The others must be int cells, or the cast
			// throws InvalidCastException.
			entity.EventImgNm	=	(string)row[EVENT_IMG_NM];
			entity.FukidashiType	=	(int)row[FUKIDASHI_TYPE];
			entity.TextDispSpeed	=	(int)row[TEXT_DISP_SPEED];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// M_BossEventマスタ参照SQL作成処理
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
		case SELECT_PATERN.M_BOSS_EVENT_SELECT_ALL:
			sql = "Select *";
			sql += " from M_BossEvent";
			// キー昇順
			sql += " Order By BossNo, Situation, EventNo;";
			break;
		case SELECT_PATERN.M_BOSS_EVENT_SELECT_BY_KEY:
			sql = "Select *";
			sql += " from M_BossEvent";
			sql += " Where BossNo = ";
			sql += A;
			sql += " And Situation = ";
			sql += B;
			sql += " And EventNo = ";
			sql += C;
			break;
		default:
			break;
		}
		return sql;
	}
}
