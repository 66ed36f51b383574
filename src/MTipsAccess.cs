/*
 * Reads and updates the M_Tips table in MB.sqlite. selectData puts a new SqliteDatabase into
 * sqlDB, gets a query from selectSql for one of four SELECT_PATERN cases and maps each row to an
 * MTipsEntity. updateData writes one integer column of one TipsNo through updateSql on the same
 * object, creating one while the field is null. The two scene cases filter by a scene argument A
 * and a progress argument B, and one of them also keeps only rows whose DispCount is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dbē<'MasterTips'>ŦÆĩvÉIuWFNg
/// </summary>
public class MTipsAccess {

    /// <summary>
    /// Set by every selectData call and reused by updateData.
    /// </summary>
    private SqliteDatabase sqlDB;

    public enum SELECT_PATERN : int
    {
        M_TIPS_SELECT_ALL = 0,    //SELECT ALL
        M_TIPS_SELECT_BY_KEY = 1,  //SELECT BY KEY
        M_TIPS_SELECT_BY_SCENE_PROGRESS_DISP_0 = 2,
        M_TIPS_SELECT_BY_SCENE_PROGRESS_DISP_ALL = 3
    }

    public const string TIPS_NO = "TipsNo";
    public const string TIPS_SCENE = "TipsScene";
    public const string TIPS_TYPE = "TipsType";
    public const string TIPS_LEVEL = "TipsLevel";
    public const string GAME_PROGRESS = "GameProgress";
    public const string DISP_COUNT = "DispCount";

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
    public List<MTipsEntity> selectData(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0)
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

        List<MTipsEntity> mTipsList = new List<MTipsEntity>();

        // Rows keep query order, by TipsNo in every case that sorts; an empty result gives an
        // empty list.
        foreach (DataRow dr in tmpDt.Rows) {

            //t[hÝč
            MTipsEntity mTipsEntity = new MTipsEntity();

            // Direct casts: a null or non-integer value in any of these columns throws and ends
            // the call.
            mTipsEntity.TipsNo = (int)dr[TIPS_NO];
            mTipsEntity.TipsScene = (int)dr[TIPS_SCENE];
            mTipsEntity.TipsType = (int)dr[TIPS_TYPE];
            mTipsEntity.TipsLevel = (int)dr[TIPS_LEVEL];
            mTipsEntity.GameProgress = (int)dr[GAME_PROGRESS];
            mTipsEntity.DispCount = (int)dr[DISP_COUNT];

            //ēÉūÁŊlđĮĪÔÉfź
            mTipsList.Add(mTipsEntity);

        }
        return mTipsList;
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
            case MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_ALL:
                sql = "Select *";
                sql += " from M_Tips";

                //\śóŧž\
                sql += " Order By TipsNo;";

                break;

            // SELECT BY KEY
            case MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_BY_KEY:
                sql = "Select *";
                sql += " from M_Tips";

                //wŲž\
                sql += " Where TipsNo = ";
                // A = 5 gives "Select * from M_Tips Where TipsNo = 5".
                sql += A;

                break;

            // SELECT BY SCENE_PROGRESS_DISP
            case MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_BY_SCENE_PROGRESS_DISP_0:
                sql = "Select *";
                sql += " from M_Tips";

                // Worked case: A = 2, B = 3 keeps rows with TipsScene 2 or 9 and GameProgress at
                // most 3 or exactly 9; a row with scene 9 or progress 9 passes whatever A and B
                // are.
                sql += " Where (TipsScene = " + A + " Or TipsScene = 9)"; // Č@A = TipsScene
                sql += " And (GameProgress <= " + B + " Or GameProgress = 9)"; // Č@B = GameProgress
                // Only rows with DispCount 0 remain here, so once updateData raises a tip's
                // DispCount it drops out of this case but still appears in DISP_ALL.
                sql += " And DispCount = 0";

                sql += " Order By TipsNo;";    //\śóŧž\

                break;

            // SELECT BY SCENE_PROGRESS_DISP_ALL
            case MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_BY_SCENE_PROGRESS_DISP_ALL:
                sql = "Select *";
                sql += " from M_Tips";

                sql += " Where (TipsScene = " + A + " Or TipsScene = 9)"; // Č@A = TipsScene
                sql += " And (GameProgress <= " + B + " Or GameProgress = 9)"; // Č@B = GameProgress

                sql += " Order By TipsNo;";    //\śóŧž\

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
        sql = "Update M_Tips Set ";
        sql += columnNm + " = " + val;
        // updateSql(5, DISP_COUNT, 1) gives "Update M_Tips Set DispCount = 1 WHERE TipsNo = 5;".
        sql += (" WHERE TipsNo = " + key) + ";";

        return sql;
    }
}
