/*
 * Reads and updates the M_ResultPoemLocalize table in MB.sqlite, whose rows are told apart by
 * PoemNo together with Location. selectData puts a new SqliteDatabase into sqlDB, runs the query
 * from selectSql and copies each row into an MResultPoemLocalizeEntity. updateData runs the
 * statement from updateSql on that object, creating one only while sqlDB is still null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dbē<'MasterResultPoemLocalize'>ŦÆĩvÉIuWFNg
/// </summary>
public class MResultPoemLocalizeAccess {

    /// <summary>
    /// Set by each selectData call and reused by updateData.
    /// </summary>
    private SqliteDatabase sqlDB;

    public enum SELECT_PATERN : int
    {
        M_RESULT_POEM_SELECT_ALL = 0,    //SELECT ALL
        M_RESULT_POEM_SELECT_BY_KEY = 1,  //SELECT BY KEY
    }

    public const string POEM_NO = "PoemNo";
    public const string LOCATION = "Location";
    public const string POEM_TEXT = "PoemText";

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
    public List<MResultPoemLocalizeEntity> selectData(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0, int D = 0)
    {
        //DBÚŲ
        sqlDB = new SqliteDatabase("MB.sqlite");
        if (sqlDB == null) {
            Debug.Log( "not DB file! ");
            return null;
        }

        //SELECTž
        string sql = selectSql(selectPatern, A, B, C, D);

        // ūžNG[
        DataTable tmpDt = sqlDB.ExecuteQuery(sql);

        List<MResultPoemLocalizeEntity> mResultPoemLocalizeList = new List<MResultPoemLocalizeEntity>();

        // The list keeps the query's row order, by PoemNo then Location for SELECT_ALL; an empty
        // result gives an empty list.
        foreach (DataRow dr in tmpDt.Rows) {

            //t[hÝč
            MResultPoemLocalizeEntity mResultPoemLocalizeEntity = new MResultPoemLocalizeEntity();
            // Direct casts: a null or differently typed value in any of these columns throws and
            // ends the call.
            mResultPoemLocalizeEntity.PoemNo = (int)dr[POEM_NO];                             //f ĪÔ
            mResultPoemLocalizeEntity.Location = (int)dr[LOCATION];                       //f æžÆĖßC^Cg
            mResultPoemLocalizeEntity.PoemText = (string)dr[POEM_TEXT];    //ČĖ¾ĖßC^CgìŽŲ

            //ēÉūÁŊlđĮĪÔÉfź
            mResultPoemLocalizeList.Add(mResultPoemLocalizeEntity);

        }
        return mResultPoemLocalizeList;
    }

    /// <summary>
    /// DbśīÔ
    /// </summary>
    public void updateData(int poemNo, string columnNm, int updVal) {

        // NG[ģž
        string sql = updateSql(poemNo, columnNm, updVal);

        //DBÚŲłķ
        if (sqlDB == null) {
            sqlDB = new SqliteDatabase("MB.sqlite");
        }

        sqlDB.ExecuteNonQuery(sql);

    }


    /// <summary>
    /// SELECTž¶¬
    /// </summary>
    private string selectSql(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0, int D = 0)
    {

        string sql = string.Empty;

        switch (selectPatern) {

            // SELECT ALL
            case MResultPoemLocalizeAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_ALL:
                sql = "Select *";
                sql += " from M_ResultPoemLocalize";

                //\śóŧž\
                sql += " Order By PoemNo, Location;";

                break;

            // SELECT BY KEY
            case MResultPoemLocalizeAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_BY_KEY:
                sql = "Select *";
                sql += " from M_ResultPoemLocalize";

                //wŲž\
                sql += " Where PoemNo = ";
                // A is the PoemNo and B the Location: A = 3, B = 1 gives "Select * from
                // M_ResultPoemLocalize Where PoemNo = 3 And Location = 1".
                sql += A;
                sql += " And Location = ";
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
        sql = "Update M_ResultPoemLocalize Set ";
        sql += columnNm + " = " + val;
        // Only PoemNo is in the WHERE, so updateData(3, col, v) sets col = v in every Location row
        // of poem 3, not in one translation alone.
        sql += (" WHERE PoemNo = " + key) + ";";

        return sql;
    }
}
