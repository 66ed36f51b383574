/*
 * Reads and updates the M_ResultPoem table in MB.sqlite. selectData puts a new SqliteDatabase into
 * sqlDB, asks selectSql for a query chosen by SELECT_PATERN and the integer arguments A to D, and
 * copies each returned row into a new MResultPoemEntity. updateData builds an UPDATE through
 * updateSql and runs it on the object held in sqlDB, creating one only while the field is still
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// DbēüŽį<'MasterResultPoem'>ŦÆĩvÉIuWFNg
/// </summary>
public class MResultPoemAccess {

    /// <summary>
    /// Replaced by every selectData call and reused by updateData, so an update runs on whatever
    /// the last select left here.
    /// </summary>
    private SqliteDatabase sqlDB;

    public enum SELECT_PATERN : int
    {
        M_RESULT_POEM_SELECT_ALL = 0,    //SELECT ALL
        M_RESULT_POEM_SELECT_BY_KEY = 1,  //SELECT BY KEY
        M_RESULT_POEM_SELECT_BY_LOT = 2,  //SELECT BY LOT
    }

    /// <summary>
    /// Column names used to read each row; updateData takes its column name as plain text, and
    /// these give valid ones.
    /// </summary>
    public const string POEM_NO = "PoemNo";
    public const string POEM_IMG_NM = "PoemImgNm";
    public const string STAGE_NO = "StageNo";
    public const string REQUIRED_PLAY_COUNT = "RequiredPlayCount";
    public const string DISP_COUNT = "DispCount";
    public const string POEM_ENGLISH = "PoemEnglish";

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
    public List<MResultPoemEntity> selectData(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0, int D = 0)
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

        List<MResultPoemEntity> mResultPoemList = new List<MResultPoemEntity>();

        // Rows are added in the order the query returns them, so the ORDER BY in selectSql sets
        // the list order; an empty result gives an empty list.
        foreach (DataRow dr in tmpDt.Rows) {

            //t[hÝč
            MResultPoemEntity mResultPoemEntity = new MResultPoemEntity();
            // Each value is read with a direct cast, so a column holding a null or another type
            // throws and ends the whole call instead of skipping the row.
            mResultPoemEntity.PoemNo = (int)dr[POEM_NO];                             //f ĪÔ
            mResultPoemEntity.PoemImgNm = (string)dr[POEM_IMG_NM];                       //f æžÆĖßC^Cg
            mResultPoemEntity.StageNo = (int)dr[STAGE_NO];    //ČĖ¾ĖßC^CgìŽŲ
            mResultPoemEntity.RequierdPlayCount = (int)dr[REQUIRED_PLAY_COUNT];     //úCñúíóĮē­Âķ
            mResultPoemEntity.DispCount = (int)dr[DISP_COUNT];        //oÜĮē­Âķ
            mResultPoemEntity.PoemEnglish = (string)dr[POEM_ENGLISH];     //Ėsĝ

            //ēÉūÁŊlđĮĪÔÉfź
            mResultPoemList.Add(mResultPoemEntity);

        }
        return mResultPoemList;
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
            case MResultPoemAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_ALL:
                sql = "Select *";
                sql += " from M_ResultPoem";

                //\śóŧž\
                sql += " Order By PoemNo;";

                break;

            // SELECT BY KEY
            case MResultPoemAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_BY_KEY:
                sql = "Select *";
                sql += " from M_ResultPoem";

                //wŲž\
                sql += " Where PoemNo = ";
                // A is appended as a plain number: A = 4 gives "Select * from M_ResultPoem Where
                // PoemNo = 4".
                sql += A;

                break;

            // SELECT BY LOT
            case MResultPoemAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_BY_LOT:
                sql = "Select *";
                sql += " from M_ResultPoem";

                //wŲž\
                sql += " Where (StageNo = 0 Or StageNo = " + A + ")";   // Čĸ A = StageNo
                sql += " And RequiredPlayCount <= "        + B;     // B = RequiredPlayCount
                sql += " And (PoemNo <> " + C + " And PoemNo <> " + D + ")";     // C = ValueÁÝĮÆČéoŦÌR[hĖł[ŲížĖoŦÌķ
                sql += " Order By " + DISP_COUNT;                        // oÜóî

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
        sql = "Update M_ResultPoem Set ";
        sql += columnNm + " = " + val;
        // updateSql(4, "DispCount", 9) gives "Update M_ResultPoem Set DispCount = 9 WHERE PoemNo =
        // 4;"; columnNm goes in unquoted, so it must be an actual column name.
        sql += (" WHERE PoemNo = " + key) + ";";

        return sql;
    }
}
