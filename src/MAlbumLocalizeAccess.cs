using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// M_AlbumLocalizeテーブルアクセッサ
/// </summary>
public class MAlbumLocalizeAccess  {

	/// <summary>
	/// selectData always opens a fresh connection here; updateData opens one only when none exists
	/// yet.
	/// </summary>
	private SqliteDatabase sqlDB;

	#region 列名

	public const string LOCATION	= "Location";
	public const string CHARA_TYPE	= "CharaType";
	public const string CHARA_NO	= "CharaNo";
	public const string CHARA_NM	= "CharaNm";
	public const string CATCH_PHRASE	= "CatchPhrase";
	public const string STORY	= "Story";
	public const string MACHINE_NM	= "MachineNm";

	// 更新可能な列名
	private static readonly string[] COLUMNS = {
		LOCATION, CHARA_TYPE, CHARA_NO, CHARA_NM, CATCH_PHRASE, STORY, MACHINE_NM,
	};

	#endregion

	#region 使用条件パタン
	public enum SELECT_PATERN
	{
		// 全件(Location, CharaType, CharaNo昇順)
		M_ALBUM_LOCALIZE_SELECT_ALL,
		// Location, CharaType, CharaNo指定
		M_ALBUM_LOCALIZE_SELECT_BY_KEY,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// M_AlbumLocalizeマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <returns>取得データ</returns>
	public List<MAlbumLocalizeEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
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
		List<MAlbumLocalizeEntity> dbDataList = new List<MAlbumLocalizeEntity>();
		// The text columns are read with a string cast, which throws if the stored value is NULL.
		foreach (DataRow row in dt.Rows)
		{
			MAlbumLocalizeEntity entity = new MAlbumLocalizeEntity();
			entity.Location	=	(int)row[LOCATION];
			entity.CharaType	=	(int)row[CHARA_TYPE];
			entity.CharaNo	=	(int)row[CHARA_NO];
			entity.CharaNm	=	(string)row[CHARA_NM];
			entity.CatchPhrase	=	(string)row[CATCH_PHRASE];
			entity.Story	=	(string)row[STORY];
			entity.MachineNm	=	(string)row[MACHINE_NM];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// M_AlbumLocalizeマスタ更新処理
	/// </summary>
	/// <param name="location">キー1</param>
	/// <param name="charaType">キー2</param>
	/// <param name="charaNo">キー3</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="updVal">更新値</param>
	/// <returns>なし</returns>
	public void updateData(int location, int charaType, int charaNo, string columnNm, int updVal)
	{
		if (System.Array.IndexOf(COLUMNS, columnNm) < 0)
		{ // 不正なカラム名
			Debug.Log("invalid column: " + columnNm);
			return;
		}

		// SQL作成処理(Update)
		string sql = updateSql(location, charaType, charaNo, columnNm, updVal);
		
		if (sqlDB == null)
		{ // DB未接続の場合
			sqlDB = new SqliteDatabase("MB.sqlite");
		}
		
		// SQリ実行処理
		sqlDB.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// M_AlbumLocalizeマスタ参照SQL作成処理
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
		case SELECT_PATERN.M_ALBUM_LOCALIZE_SELECT_ALL:
			sql = "Select *";
			sql += " from M_AlbumLocalize";
			// キー昇順
			sql += " Order By Location";
			sql += " ,CharaType ,CharaNo;";
			break;
		case SELECT_PATERN.M_ALBUM_LOCALIZE_SELECT_BY_KEY:
			sql = "Select *";
			sql += " from M_AlbumLocalize";
			sql += " Where Location = ";
			sql += A;
			sql += " And CharaType = ";
			sql += B;
			sql += " And CharaNo = ";
			sql += C;
			break;
		default:
			break;
		}
		return sql;
	}
	
	/// <summary>
	/// M_AlbumLocalizeマスタ更新SQL作成処理
	/// </summary>
	/// <param name="key1">Location</param>
	/// <param name="key2">CharaType</param>
	/// <param name="key3">CharaNo</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="val">更新値</param>
	/// <returns>更新SQL</returns>
	private string updateSql(int key1, int key2 ,int key3 ,string columnNm, int val)
	{
		// For example (1, 2, 3, col, v) gives "... WHERE Location = 1 AND CharaType = 2 AND
		// CharaNo = 3;".
		string sql = string.Empty;
		sql = "Update M_AlbumLocalize Set ";
		sql += columnNm + " = " + val;
		sql += " WHERE Location = " + key1;
		sql += " AND CharaType = " + key2;
		sql += " AND CharaNo = " + key3 + ";";
		return sql;
	}
}
