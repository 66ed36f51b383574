/*
 * Reads rows of the M_Album table from MB.sqlite and updates one integer column at a time.
 * selectData builds a query from a SELECT_PATERN and up to two integer arguments, runs it on a
 * newly opened SqliteDatabase kept in sqlDB, and copies each row into an MAlbumEntity. updateData
 * first checks the column name against the COLUMNS allow-list. It then builds an UPDATE keyed on
 * CharaType and CharaNo and reuses sqlDB when an earlier call has set it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

/// <summary>
/// M_Albumテーブルアクセッサ
/// </summary>
public class MAlbumAccess  {

	private SqliteDatabase sqlDB;

	#region 列名

	public const string IDX	= "Idx";
	public const string CHARA_TYPE	= "CharaType";
	public const string CHARA_NO	= "CharaNo";
	public const string IS_BASE_OPEN	= "IsBaseOpen";
	public const string IS_FULL_OPEN	= "IsFullOpen";
	public const string SCROLL_IMG_NM	= "ScrollImgNm";
	public const string MAIN_IMG_NM	= "MainImgNm";
	public const string CHECKED	= "Checked";

	// 更新可能な列名
	private static readonly string[] COLUMNS = {
		IDX, CHARA_TYPE, CHARA_NO, IS_BASE_OPEN, IS_FULL_OPEN,
		SCROLL_IMG_NM, MAIN_IMG_NM, CHECKED,
	};

	#endregion

	#region 使用条件パタン
	/// <summary>
	/// In M_ALBUM_SELECT_BY_IDX, A is the Idx. In M_ALBUM_SELECT_BY_TYPE_NO, A is the CharaType and
	/// B the CharaNo. C is read by no pattern.
	/// </summary>
	public enum SELECT_PATERN
	{
		// 全件(Idx, CharaType, CharaNo昇順)
		M_ALBUM_SELECT_ALL,
		// Idx指定
		M_ALBUM_SELECT_BY_IDX,
		// CharaType, CharaNo指定
		M_ALBUM_SELECT_BY_TYPE_NO,
	}
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// M_Albumマスタ参照処理
	/// </summary>
	/// <param name="A">条件項目A</param>
	/// <param name="B">条件項目B</param>
	/// <param name="C">条件項目C</param>
	/// <returns>取得データ</returns>
	public List<MAlbumEntity> selectData( SELECT_PATERN selectPatern ,int A = 0, int B = 0, int C = 0)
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
		List<MAlbumEntity> dbDataList = new List<MAlbumEntity>();
		foreach (DataRow row in dt.Rows)
		{
			MAlbumEntity entity = new MAlbumEntity();
			entity.Idx	=	(int)row[IDX];
			entity.CharaType	=	(int)row[CHARA_TYPE];
			entity.CharaNo	=	(int)row[CHARA_NO];
			entity.IsBaseOpen	=	(int)row[IS_BASE_OPEN];
			entity.IsFullOpen	=	(int)row[IS_FULL_OPEN];
			// The two image-name columns are cast to string and the rest to int. A DBNull or a
			// cell of another type throws InvalidCastException.
			entity.ScrollImgNm	=	(string)row[SCROLL_IMG_NM];
			entity.MainImgNm	=	(string)row[MAIN_IMG_NM];
			entity.Checked	=	(int)row[CHECKED];

			dbDataList.Add(entity);
		}
		// データを返却
		return dbDataList;
	}

	/// <summary>
	/// M_Albumマスタ更新処理
	/// </summary>
	/// <param name="charaType">キー1</param>
	/// <param name="charaNo">キー2</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="updVal">更新値</param>
	/// <returns>なし</returns>
	public void updateData(int charaType, int charaNo, string columnNm, int updVal)
	{
		// Keeps unlisted names out of the SQL, since columnNm is written into it unquoted. A
		// rejected name is only logged.
		if (System.Array.IndexOf(COLUMNS, columnNm) < 0)
		{ // 不正なカラム名
			Debug.Log("invalid column: " + columnNm);
			return;
		}

		// SQL作成処理(Update)
		string sql = updateSql(charaType, charaNo, columnNm, updVal);
		
		if (sqlDB == null)
		{ // DB未接続の場合
			sqlDB = new SqliteDatabase("MB.sqlite");
		}
		
		// SQリ実行処理
		sqlDB.ExecuteNonQuery(sql);
	}

	/// <summary>
	/// M_Albumマスタ参照SQL作成処理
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
		case SELECT_PATERN.M_ALBUM_SELECT_ALL:
			sql = "Select *";
			sql += " from M_Album";
			// キー昇順
			sql += " Order By Idx, CharaType";
			sql += " ,CharaNo;";
			break;
		case SELECT_PATERN.M_ALBUM_SELECT_BY_IDX:
			sql = "Select *";
			sql += " from M_Album";
			sql += " Where Idx = ";
			sql += A;
			break;
		case SELECT_PATERN.M_ALBUM_SELECT_BY_TYPE_NO:
			sql = "Select *";
			sql += " from M_Album";
			// For example, A = 1 and B = 4 give "Select * from M_Album Where CharaType = 1 And
			// CharaNo = 4".
			sql += " Where CharaType = ";
			sql += A;
			sql += " And CharaNo = ";
			sql += B;
			break;
		default:
			break;
		}
		return sql;
	}
	
	/// <summary>
	/// M_Albumマスタ更新SQL作成処理
	/// </summary>
	/// <param name="key1">CharaType</param>
	/// <param name="key2">CharaNo</param>
	/// <param name="columnNm">更新カラム名</param>
	/// <param name="val">更新値</param>
	/// <returns>更新SQL</returns>
	private string updateSql(int key1, int key2 ,string columnNm, int val)
	{
		string sql = string.Empty;
		sql = "Update M_Album Set ";
		sql += columnNm + " = " + val;
		// The row is matched on CharaType and CharaNo, not on Idx, so every row that shares that
		// pair gets the new value.
		sql += " WHERE CharaType = " + key1;
		sql += " AND CharaNo = " + key2 + ";";
		return sql;
	}
}
