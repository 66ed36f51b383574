/*
 * Reads and updates the M_TipsText table in MB.sqlite, whose rows are matched by TipsNo and
 * Language. selectData puts a new SqliteDatabase into sqlDB, runs the query from selectSql and
 * maps each row to an MTipsTextEntity. updateData runs the statement from updateSql on that
 * object, or on a new one while the field is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dbē<'MasterTipsText'>ŦÆĩvÉIuWFNg
/// </summary>
public class MTipsTextAccess {

    /// <summary>
    /// Set by every selectData call and reused by updateData.
    /// </summary>
    private SqliteDatabase sqlDB;

    public enum SELECT_PATERN : int
    {
        M_TIPS_TEXT_SELECT_ALL = 0,    //SELECT ALL
        M_TIPS_TEXT_SELECT_BY_KEY = 1,  //SELECT BY KEY
    }

    public const string TIPS_NO = "TipsNo";
    public const string LANGUAGE = "Language";
    public const string TIPS_TEXT = "TipsText";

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
    public List<MTipsTextEntity> selectData(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0)
    {
        //DBÚŲ
        sqlDB = new SqliteDatabase("MB.sqlite");
        if (sqlDB == null) {
            Debug.Log( "not DB file! ");
            return null;
        }

        //SELECTž
        string sql = selectSql(selectPatern, A, B, C);

        // ūžNG[
        DataTable tmpDt = sqlDB.ExecuteQuery(sql);

        List<MTipsTextEntity> mTipsTextList = new List<MTipsTextEntity>();

        // The list keeps query order, by TipsNo for SELECT_ALL; an empty result gives an empty
        // list.
        foreach (DataRow dr in tmpDt.Rows) {

            //t[hÝč
            MTipsTextEntity mTipsTextEntity = new MTipsTextEntity();

            // Direct casts: a null or wrongly typed value in any of these columns throws and ends
            // the call.
            mTipsTextEntity.TipsNo = (int)dr[TIPS_NO];
            mTipsTextEntity.Language = (int)dr[LANGUAGE];
            mTipsTextEntity.TipsText = (string)dr[TIPS_TEXT];

            //ēÉūÁŊlđĮĪÔÉfź
            mTipsTextList.Add(mTipsTextEntity);

        }
        return mTipsTextList;
    }

    /// <summary>
    /// DbśīÔ
    /// </summary>
    public void updateData(int idx, string columnNm, int updVal) {

        // NG[ģž
        string sql = updateSql(idx, columnNm, updVal);

        //DBÚŲłķ
        if (sqlDB == null) {
            sqlDB = new SqliteDatabase("MB.sqlite");
        }

        sqlDB.ExecuteNonQuery(sql);

    }


    /// <summary>
    /// SELECTž¶¬
    /// </summary>
    private string selectSql(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0)
    {

        string sql = string.Empty;

        switch (selectPatern) {

            // SELECT ALL
            case MTipsTextAccess.SELECT_PATERN.M_TIPS_TEXT_SELECT_ALL:
                sql = "Select *";
                sql += " from M_TipsText";

                //\śóŧž\
                sql += " Order By TipsNo;";

                break;

            // SELECT BY KEY
            case MTipsTextAccess.SELECT_PATERN.M_TIPS_TEXT_SELECT_BY_KEY:
                sql = "Select *";
                sql += " from M_TipsText";

                //wŲž\
                sql += " Where TipsNo = ";
                // A is the TipsNo and B the Language: A = 5, B = 1 gives "Select * from M_TipsText
                // Where TipsNo = 5 And Language = 1", the text of one tip in one language.
                sql += A;
                sql += " And Language = ";
                sql += B;

                break;

        }
        return sql;
    }

    /// <summary>
    /// UPDATEž¶¬
    /// </summary>
    private string updateSql(int key, string columnNm, int val)
    {
        //esqliteÅŽs
        string sql = string.Empty;
        sql = "Update M_TipsText Set ";
        sql += columnNm + " = " + val;
        // The WHERE names TipsNo only, so an update changes the column in the rows of every
        // Language for that tip.
        sql += (" WHERE TipsNo = " + key) + ";";

        return sql;
    }
}
