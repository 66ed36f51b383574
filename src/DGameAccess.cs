/*
 * Reads and writes rows of the D_Game table in the MB.sqlite database, and also sets the IsOpen
 * flags of the M_Boss and M_Stage tables. Each operation builds a SQL string by joining column
 * names with integer values, then runs it through the shared sqlDB field. selectData opens a new
 * SqliteDatabase on every call and stores it in sqlDB. The update, insert and open-flag methods
 * reuse whatever sqlDB already holds and create one only while it is still null. Query results
 * arrive as DataTable rows that are copied column by column into DGameEntity objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// D_Gameテーブルアクセッサ
/// </summary>
public class DGameAccess  {

	/// <summary>
	/// Shared by every method. selectData replaces it on each call and the write methods create it
	/// on first use, so a write that follows a select runs on the object that select opened.
	/// </summary>
	private SqliteDatabase sqlDB;

	#region 列名

	/// <summary>
	/// These names serve as DataRow indexers in selectData and as the allow-list for single-column
	/// updates, so each must match the table's column name exactly.
	/// </summary>
	public const string IDX	= "Idx";
	public const string CURRENT_STAGE_NO	= "CurrentStageNo";
	public const string APPEAR_ZAKO	= "AppearZako";
	public const string REMAINING_ZAKO	= "RemainingZako";
	public const string INSTANTIATE_ZAKO	= "InstantiateZako";
	public const string MAX_ZAKO_HP	= "MaxZakoHp";
	public const string CURRENT_ZAKO_HP	= "CurrentZakoHp";
	public const string ZAKO_DOWN_COUNT	= "ZakoDownCount";
	public const string ZAKO_DOWN_TOTAL_COUNT	= "ZakoDownTotalCount";
	public const string APPEAR_BOSS_NO	= "AppearBossNo";
	public const string SCORE	= "Score";
	public const string TOTAL_SCORE	= "TotalScore";
	public const string LAST_APPEAR_BOSS_1	= "LastAppearBoss1";
	public const string LAST_APPEAR_BOSS_2	= "LastAppearBoss2";
	public const string IS_SCORE_UP_GAME	= "IsScoreUpGame";
	public const string PREVIOUS_POEM_1	= "PreviousPoem1";
	public const string PREVIOUS_POEM_2	= "PreviousPoem2";
	public const string GAME_START_COUNT	= "GameStartCount";

	// 更新可能な列名
	private static readonly string[] COLUMNS = {
		IDX, CURRENT_STAGE_NO, APPEAR_ZAKO, REMAINING_ZAKO, INSTANTIATE_ZAKO,
		MAX_ZAKO_HP, CURRENT_ZAKO_HP, ZAKO_DOWN_COUNT, ZAKO_DOWN_TOTAL_COUNT,
		APPEAR_BOSS_NO, SCORE, TOTAL_SCORE, LAST_APPEAR_BOSS_1, LAST_APPEAR_BOSS_2,
		IS_SCORE_UP_GAME, PREVIOUS_POEM_1, PREVIOUS_POEM_2, GAME_START_COUNT,
	};

	#endregion

	#region 使用条件パタン
	/// <summary>
	/// Chooses the query selectSql builds. Only D_GAME_SELECT_BY_KEY reads A, as the Idx. Neither
	/// pattern reads B or C.
	/// </summary>
	public enum SELECT_PATERN
	{
		// 全件(Idx昇順)
		D_GAME_SELECT_ALL,
		// Idx指定
		D_GAME_SELECT_BY_KEY,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// D_Gameマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <returns>取得データ</returns>
	public List<DGameEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
	{		
		// DB接続
		sqlDB = new SqliteDatabase("MB.sqlite");
		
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
		List<DGameEntity> dbDataList = new List<DGameEntity>();
		// Builds one DGameEntity per returned row. When no row matches, the result is an empty
		// list rather than null.
		foreach (DataRow row in dt.Rows)
		{
			DGameEntity entity = new DGameEntity();
			// Every cell is unboxed with an (int) cast, so all 18 columns must come back as boxed
			// ints. A DBNull or a value of another type throws InvalidCastException and ends the
			// whole read.
			entity.Idx	=	(int)row[IDX];
			entity.CurrentStageNo	=	(int)row[CURRENT_STAGE_NO];
			entity.AppearZako	=	(int)row[APPEAR_ZAKO];
			entity.RemainingZako	=	(int)row[REMAINING_ZAKO];
			entity.InstantiateZako	=	(int)row[INSTANTIATE_ZAKO];
			entity.MaxZakoHp	=	(int)row[MAX_ZAKO_HP];
			entity.CurrentZakoHp	=	(int)row[CURRENT_ZAKO_HP];
			entity.ZakoDownCount	=	(int)row[ZAKO_DOWN_COUNT];
			entity.ZakoDownTotalCount	=	(int)row[ZAKO_DOWN_TOTAL_COUNT];
			entity.AppearBossNo	=	(int)row[APPEAR_BOSS_NO];
			entity.Score	=	(int)row[SCORE];
			entity.TotalScore	=	(int)row[TOTAL_SCORE];
			entity.LastAppearBoss1	=	(int)row[LAST_APPEAR_BOSS_1];
			entity.LastAppearBoss2	=	(int)row[LAST_APPEAR_BOSS_2];
			entity.IsScoreUpGame	=	(int)row[IS_SCORE_UP_GAME];
			entity.PreviousPoem1	=	(int)row[PREVIOUS_POEM_1];
			entity.PreviousPoem2	=	(int)row[PREVIOUS_POEM_2];
			entity.GameStartCount	=	(int)row[GAME_START_COUNT];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// D_Gameマスタ更新処理
	/// </summary>
	/// <param name="idx">キー</param>
	/// <param name="entity">Entity</param>
	/// <returns>なし</returns>
	public void updateData(int idx, DGameEntity entity)
	{
		// SQL作成処理(Update)
		string sql = updateSql(idx, entity);
		
		// Reuses the object from an earlier select or write when there is one; otherwise opens the
		// database here.
		if (sqlDB == null)
		{ // DB未接続の場合
			sqlDB = new SqliteDatabase("MB.sqlite");
		}
		
		// SQリ実行処理
		sqlDB.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// D_Gameマスタ更新処理
	/// </summary>
	/// <param name="idx">キー</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="updVal">更新値</param>
	/// <returns>なし</returns>
	public void updateData(int idx, string columnNm, int updVal)
	{
		// columnNm is written into the SQL text unquoted, so only names found in COLUMNS go on.
		// The match is exact and case-sensitive. Any other name is logged and the method returns
		// without touching the database.
		if (System.Array.IndexOf(COLUMNS, columnNm) < 0)
		{ // 不正なカラム名
			Debug.Log("invalid column: " + columnNm);
			return;
		}

		// SQL作成処理(Update)
		string sql = updateSql(idx, columnNm, updVal);
		
		if (sqlDB == null)
		{ 
			sqlDB = new SqliteDatabase("MB.sqlite");
		}

		// SQL実行処理
		sqlDB.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// D_Gameマスタ登録処理
	/// </summary>
	/// <param name="entity">Entity</param>
	/// <returns>なし</returns>
	public void insertData(DGameEntity entity)
	{
		// SQL作成処理(Insert)
		string sql = insertSql(entity);
		
		if (sqlDB == null)
		{ // DB未接続の場合
			sqlDB = new SqliteDatabase("MB.sqlite");
		}
		
		// SQリ実行処理
		sqlDB.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// D_Gameマスタ参照SQL作成処理
	/// </summary>
	/// <param name="A">条件項目１</param>
	/// <param name="B">条件項目２</param>
	/// <param name="C">条件項目３</param>
	/// <returns>参照SQL</returns>
	private string selectSql(SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
    {
		string sql = string.Empty;
		// A pattern not listed below leaves sql as an empty string. For example,
		// D_GAME_SELECT_BY_KEY with A = 3 gives "Select * from D_Game Where Idx = 3".
		switch(selectPatern)
		{
		case SELECT_PATERN.D_GAME_SELECT_ALL:
			sql = "Select *";
			sql += " from D_Game";
			// Idx昇順
			sql += " Order By Idx;";
			break;
		case SELECT_PATERN.D_GAME_SELECT_BY_KEY:
			sql = "Select *";
			sql += " from D_Game";
			sql += " Where Idx = ";
			sql += A;
			break;
		default:
			break;
		}
		return sql;
	}
	
	/// <summary>
	/// D_Gameマスタ更新SQL作成処理
	/// </summary>
	/// <param name="key">キー</param>
	/// <param name="entity">更新Entity</param>
	/// <returns>更新SQL</returns>
	private string updateSql(int key, DGameEntity entity)
	{
		// Sets all 17 non-key columns from entity. The row is chosen by the key argument and
		// entity.Idx is not read, so this path never changes a row's Idx.
		string sql = string.Empty;
		sql = "Update D_Game Set ";
		sql += "CurrentStageNo = " + entity.CurrentStageNo + ", ";
		sql += "AppearZako = " + entity.AppearZako + ", ";
		sql += "RemainingZako = " + entity.RemainingZako + ", ";
		sql += "InstantiateZako = " + entity.InstantiateZako + ", ";
		sql += "MaxZakoHp = " + entity.MaxZakoHp + ", ";
		sql += "CurrentZakoHp = " + entity.CurrentZakoHp + ", ";
		sql += "ZakoDownCount = " + entity.ZakoDownCount + ", ";
		sql += "ZakoDownTotalCount = " + entity.ZakoDownTotalCount + ", ";
		sql += "AppearBossNo = " + entity.AppearBossNo + ", ";
		sql += "Score = " + entity.Score + ", ";
		sql += "TotalScore = " + entity.TotalScore + ", ";
		sql += "LastAppearBoss1 = " + entity.LastAppearBoss1 + ", ";
		sql += "LastAppearBoss2 = " + entity.LastAppearBoss2 + ", ";
		sql += "IsScoreUpGame = " + entity.IsScoreUpGame + ", ";
		sql += "PreviousPoem1 = " + entity.PreviousPoem1 + ", ";
		sql += "PreviousPoem2 = " + entity.PreviousPoem2 + ", ";
		sql += "GameStartCount = " + entity.GameStartCount;
		// With key 1 the statement ends in " WHERE Idx = 1;". If no row has that Idx, no row is
		// changed.
		sql += " WHERE Idx = " + key + ";";
		return sql;
	}

	/// <summary>
	/// D_Gameマスタ更新SQL作成処理
	/// </summary>
	/// <param name="key">キー</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="val">更新値</param>
	/// <returns>更新SQL</returns>
	private string updateSql(int key, string columnNm, int val)
	{
		string sql = string.Empty;
		sql = "Update D_Game Set ";
		// For example, key 2, column "Score" and val 500 give "Update D_Game Set Score = 500 WHERE
		// Idx = 2;".
		sql += columnNm + " = " + val;
		sql += " WHERE Idx = " + key + ";";
		return sql;
	}
	
	/// <summary>
	/// D_Gameマスタ追加SQL作成処理
	/// </summary>
	/// <param name="entity">Entity</param>
	/// <returns>追加SQL</returns>
	private string insertSql(DGameEntity entity)
	{
		// SQL生成
		string sql = "Insert Into D_Game(";
		// The column list here and the Values list below must keep the same 18 entries in the same
		// order. Unlike updateSql, this statement also writes Idx, taken from entity.Idx.
		sql += "Idx, ";
		sql += "CurrentStageNo, ";
		sql += "AppearZako, ";
		sql += "RemainingZako, ";
		sql += "InstantiateZako, ";
		sql += "MaxZakoHp, ";
		sql += "CurrentZakoHp, ";
		sql += "ZakoDownCount, ";
		sql += "ZakoDownTotalCount, ";
		sql += "AppearBossNo, ";
		sql += "Score, ";
		sql += "TotalScore, ";
		sql += "LastAppearBoss1, ";
		sql += "LastAppearBoss2, ";
		sql += "IsScoreUpGame, ";
		sql += "PreviousPoem1, ";
		sql += "PreviousPoem2, ";
		sql += GAME_START_COUNT;
		sql += ")Values(";
		sql += entity.Idx + ", ";
		sql += entity.CurrentStageNo + ", ";
		sql += entity.AppearZako + ", ";
		sql += entity.RemainingZako + ", ";
		sql += entity.InstantiateZako + ", ";
		sql += entity.MaxZakoHp + ", ";
		sql += entity.CurrentZakoHp + ", ";
		sql += entity.ZakoDownCount + ", ";
		sql += entity.ZakoDownTotalCount + ", ";
		sql += entity.AppearBossNo + ", ";
		sql += entity.Score + ", ";
		sql += entity.TotalScore + ", ";
		sql += entity.LastAppearBoss1 + ", ";
		sql += entity.LastAppearBoss2 + ", ";
		sql += entity.IsScoreUpGame + ", ";
		sql += entity.PreviousPoem1 + ", ";
		sql += entity.PreviousPoem2 + ", ";
		sql += entity.GameStartCount;
		sql += ");";
		return sql;
	}

	/// <summary>
	/// ボス、ステージ全開放
	/// </summary>
	/// <returns>なし</returns>
	public void updateFullOpen()
	{
		// SQL生成
		// ボス全開放
		string sql = "Update M_Boss Set IsOpen = 1;";
		// Both statements share one sqlDB. It is set here before the first statement so the second
		// can use it directly. Neither statement has a WHERE clause, so every row of M_Boss and of
		// M_Stage gets IsOpen = 1.
		if (sqlDB == null)
		{ 
			sqlDB = new SqliteDatabase("MB.sqlite");
		}
		sqlDB.ExecuteNonQuery(sql);
		
		// ステージ全開放
		sql = "Update M_Stage Set IsOpen = 1;";
		sqlDB.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// ステージ開放情報初期化
	/// </summary>
	/// <returns>なし</returns>
	public void updateInit()
	{
		if (sqlDB == null)
		{ 
			sqlDB = new SqliteDatabase("MB.sqlite");
		}
		// Resets IsOpen to 0 on every stage except StageNo 1. Stage 1's row and the M_Boss table
		// are left as they are.
		string sql = "Update M_Stage Set IsOpen = 0 Where StageNo != 1";
		sqlDB.ExecuteNonQuery(sql);
	}
}
