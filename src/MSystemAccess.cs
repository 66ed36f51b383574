/*
 * Reads and updates the M_System table in MB.sqlite, and neither query narrows by a key.
 * selectData puts a new SqliteDatabase into sqlDB and returns all rows as MSystemEntity objects of
 * eight integer columns. updateData writes one column through updateSql, reusing that object or
 * creating one while the field is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dbē<'MasterSystem'>ŦÆĩvÉIuWFNg
/// </summary>
public class MSystemAccess {

    /// <summary>
    /// Replaced by each selectData and reused by updateData while set.
    /// </summary>
    private SqliteDatabase sqlDB;

    public const string DB_VERSION = "DbVersion";
    public const string GAME_START = "GameStart";
    public const string TWITTER_FLG = "TwitterFlg";
    public const string REVIEW_FLG = "ReviewFlg";
    public const string AD_HIDDEN_FLG = "AdHiddenFlg";
    public const string SOUND_FLG = "SoundFlg";
    public const string TUTORIAL_COMP = "TutorialComp";
    public const string LANGUAGE = "Language";

    /// <summary>
    /// RXgénÚű
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// fźXVÚű
    /// </summary>
    void Update()
    {

    }


    /// <summary>
    /// DbśęžµAÔÉń`ÔķœĖ
    /// </summary>
    public List<MSystemEntity> selectData()
    {
        //DBÚŲ
        sqlDB = new SqliteDatabase("MB.sqlite");
        if (sqlDB == null) {
            Debug.Log( "not DB file! ");
            return null;
        }

        //SELECTž
        string sql = selectSql();

        // ūžNG[
        DataTable tmpDt = sqlDB.ExecuteQuery(sql);

        List<MSystemEntity> mSystemList = new List<MSystemEntity>();

        // The query has no WHERE or ORDER BY, so the list holds all rows in the order the database
        // returns them.
        foreach (DataRow dr in tmpDt.Rows) {

            //t[hÝč
            MSystemEntity mSystemEntity = new MSystemEntity();
            // Direct casts: a null or non-integer value in any of these columns throws instead of
            // being skipped.
            mSystemEntity.DbVersion = (int)dr[DB_VERSION];
            mSystemEntity.GameStart = (int)dr[GAME_START];
            mSystemEntity.TwitterFlg= (int)dr[TWITTER_FLG];
            mSystemEntity.ReviewFlg = (int)dr[REVIEW_FLG];
            mSystemEntity.AdHiddenFlg = (int)dr[AD_HIDDEN_FLG];
            mSystemEntity.SoundFlg = (int)dr[SOUND_FLG];
            mSystemEntity.TutorialComp = (int)dr[TUTORIAL_COMP];
            mSystemEntity.Language = (int)dr[LANGUAGE];

            //ēÉūÁŊlđĮĪÔÉfź
            mSystemList.Add(mSystemEntity);

        }
        return mSystemList;
    }

    /// <summary>
    /// DbśīÔ
    /// </summary>
    public void updateData(string columnNm, int updVal) {

        // NG[ģž
        string sql = updateSql(columnNm, updVal);

        //DBÚŲłķ
        if (sqlDB == null) {
            sqlDB = new SqliteDatabase("MB.sqlite");
        }

        sqlDB.ExecuteNonQuery(sql);

    }


    /// <summary>
    /// SELECTž¶¬
    /// </summary>
    private string selectSql()
    {

        string sql = string.Empty;

        sql = "Select *";
        sql += " from M_System";

        return sql;
    }

    /// <summary>
    /// UPDATEž¶¬
    /// </summary>
    private string updateSql(string columnNm, int val)
    {
        //esqliteÅŽs
        string sql = string.Empty;
        sql = "Update M_System Set ";
        // With no WHERE clause, updateSql(SOUND_FLG, 1) gives "Update M_System Set SoundFlg = 1;"
        // and changes that column in every row of the table.
        sql += columnNm + " = " + val + ";";

        return sql;
    }
}
