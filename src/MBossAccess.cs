/*
 * Reads M_Boss rows into MBossEntity objects and updates one integer column of one boss at a time.
 * selectData opens a new SqliteDatabase on MB.sqlite on every call and stores it in sqlDB;
 * updateData reuses that object when it is set. A query can fetch all bosses ordered by BossNo,
 * one boss by BossNo, or every boss of one stage. Column names are checked against the COLUMNS
 * allow-list before they go into an UPDATE.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// M_Bossテーブルアクセッサ
/// </summary>
public class MBossAccess  {

	private SqliteDatabase sqlDB;

	#region 列名

	public const string BOSS_NO	= "BossNo";
	public const string STAGE	= "Stage";
	public const string STAGE_BOSS_NO	= "StageBossNo";
	public const string BOSS_IMG_NM	= "BossImgNm";
	public const string MAX_HP	= "MaxHp";
	public const string AGE	= "Age";
	public const string HEIGHT	= "Height";
	public const string WEIGHT	= "Weight";
	public const string IS_OPEN	= "IsOpen";
	public const string APPEAR_COUNT	= "AppearCount";
	public const string DOWN_COUNT	= "DownCount";
	public const string SCORE	= "Score";
    /// <summary>
    /// Both gauge-speed columns are listed in COLUMNS, so updateData accepts them, and selectData
    /// reads them as ints.
    /// </summary>
    public const string GAGE_SPEED_NORMAL = "GageSpeedNormal";
    public const string GAGE_SPEED_CLIMAX = "GageSpeedClimax";

	// 更新可能な列名
	private static readonly string[] COLUMNS = {
		BOSS_NO, STAGE, STAGE_BOSS_NO, BOSS_IMG_NM, MAX_HP, AGE, HEIGHT, WEIGHT,
		IS_OPEN, APPEAR_COUNT, DOWN_COUNT, SCORE, GAGE_SPEED_NORMAL, GAGE_SPEED_CLIMAX,
	};

	#endregion

	#region 使用条件パタン
	/// <summary>
	/// A is read as the BossNo in M_BOSS_SELECT_BY_KEY and as the Stage in M_BOSS_SELECT_BY_STAGE.
	/// B and C are read by no pattern.
	/// </summary>
	public enum SELECT_PATERN
	{
		// 全件(BossNo昇順)
		M_BOSS_SELECT_ALL,
		// BossNo指定
		M_BOSS_SELECT_BY_KEY,
        // ステージ指定
        M_BOSS_SELECT_BY_STAGE,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// M_Bossマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <returns>取得データ</returns>
	public List<MBossEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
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
		List<MBossEntity> dbDataList = new List<MBossEntity>();
		foreach (DataRow row in dt.Rows)
		{
			MBossEntity entity = new MBossEntity();
			entity.BossNo	=	(int)row[BOSS_NO];
			entity.Stage	=	(int)row[STAGE];
			entity.StageBossNo	=	(int)row[STAGE_BOSS_NO];
			// BossImgNm is the only column read as a string. The others are unboxed as int and
			// throw InvalidCastException on a DBNull or a value of another type.
			entity.BossImgNm	=	(string)row[BOSS_IMG_NM];
			entity.MaxHp	=	(int)row[MAX_HP];
			entity.Age	=	(int)row[AGE];
			entity.Height	=	(int)row[HEIGHT];
			entity.Weight	=	(int)row[WEIGHT];
			entity.IsOpen	=	(int)row[IS_OPEN];
			entity.AppearCount	=	(int)row[APPEAR_COUNT];
			entity.DownCount	=	(int)row[DOWN_COUNT];
			entity.Score	=	(int)row[SCORE];
            entity.GageSpeedNormal  =   (int)row[GAGE_SPEED_NORMAL];
            entity.GageSpeedClimax  =   (int)row[GAGE_SPEED_CLIMAX];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// M_Bossマスタ更新処理
	/// </summary>
	/// <param name="bossNo">キー</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="updVal">更新値</param>
	/// <returns>なし</returns>
	public void updateData(int bossNo, string columnNm, int updVal)
	{
		// Only names in COLUMNS reach the SQL, because columnNm is written into it unquoted. Any
		// other name is logged and nothing runs.
		if (System.Array.IndexOf(COLUMNS, columnNm) < 0)
		{ // 不正なカラム名
			Debug.Log("invalid column: " + columnNm);
			return;
		}

		// SQL作成処理(Update)
		string sql = updateSql(bossNo, columnNm, updVal);
		
		if (sqlDB == null)
		{ // DB未接続の場合
			sqlDB = new SqliteDatabase("MB.sqlite");
		}
		
		// SQリ実行処理
		sqlDB.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// M_Bossマスタ参照SQL作成処理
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
		case SELECT_PATERN.M_BOSS_SELECT_ALL:
			sql = "Select *";
			sql += " from M_Boss";
			// BossNo昇順
			sql += " Order By BossNo;";
			break;
		case SELECT_PATERN.M_BOSS_SELECT_BY_KEY:
			sql = "Select *";
			sql += " from M_Boss";
			sql += " Where BossNo = ";
			sql += A;
			break;
        case SELECT_PATERN.M_BOSS_SELECT_BY_STAGE:
            sql = "Select *";
            sql += " from M_Boss";
            // For example, A = 2 gives "Select * from M_Boss Where Stage = 2", which can return
            // several bosses.
            sql += " Where Stage = ";
            sql += A;
            break;
		default:
			break;
		}
		return sql;
	}
	
	/// <summary>
	/// M_Bossマスタ更新SQL作成処理
	/// </summary>
	/// <param name="key">キー</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="val">更新値</param>
	/// <returns>更新SQL</returns>
	private string updateSql(int key ,string columnNm, int val)
	{
		string sql = string.Empty;
		sql = "Update M_Boss Set ";
		// For example, key 5, column "IsOpen" and val 1 give "Update M_Boss Set IsOpen = 1 WHERE
		// BossNo = 5;".
		sql += columnNm + " = " + val;
		sql += " WHERE BossNo = " + key + ";";
		return sql;
	}
}
