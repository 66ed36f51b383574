/*
 * Reads and updates the M_Stage table in MB.sqlite, one row per StageNo. selectData puts a new
 * SqliteDatabase opened under dbName into sqlDB, builds its query with selectSql from a
 * SELECT_PATERN and argument A, and turns each row into an MStageEntity of fourteen columns.
 * updateData sets one integer column of one stage through updateSql, reusing the object from the
 * last select or creating one while the field is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dbē<'MasterStage'>ŦÆĩvÉIuWFNg
/// </summary>
public class MStageAccess {

    /// <summary>
    /// Overwritten by each selectData; because updateData creates an object only while this is
    /// null, an update before any select still has something to run on.
    /// </summary>
    private SqliteDatabase sqlDB;

    /// <summary>
    /// MAlertAccess and MBossEventAccess keep the file name in a constant too; the other access
    /// classes repeat the same literal, so a rename has to change them all.
    /// </summary>
    private const string dbName = "MB.sqlite";

    public enum SELECT_PATERN : int
    {
        M_STAGE_SELECT_ALL = 0,    //SELECT ALL
        M_STAGE_SELECT_BY_KEY = 1,  //SELECT BY KEY
    }

    /// <summary>
    /// Column names used both to read rows and, passed as columnNm, to name the column updateData
    /// writes.
    /// </summary>
    public const string STAGE_NO          = "StageNo";
    public const string STAGE_IMG_NM      = "StageImgNm";
    public const string APPEAR_ZAKO       = "AppearZako";
    public const string ZAKO_COUNT        = "ZakoCount";
    public const string JUMP_COUNT        = "JumpCount";
    public const string OPEN_SCORE        = "OpenScore";
    public const string IS_OPEN           = "IsOpen";
    public const string GAGE_SPEED_LEVEL  = "GageSpeedLevel";
    public const string GAGE_NICE_VAL     = "GageNiceVal";
    public const string GAGE_GOOD_VAL     = "GageGoodVal";
    public const string GAGE_VERYGOOD_VAL = "GageVeryGoodVal";
    public const string PLAY_COUNT        = "PlayCount";
    public const string SCORE_UP_ENABLE   = "ScoreUpEnable";
    public const string SCORE_UP_PLAY_COUNT = "ScoreUpPlayCount";
    public const string SCORE_UP_INTERVAL = "ScoreUpInterval";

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
    public List<MStageEntity> selectData(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0)
    {
        //DBÚŲ
        sqlDB = new SqliteDatabase(dbName);
        if (sqlDB == null) {
            Debug.Log( "not DB file! ");
            return null;
        }

        //SELECTž
        string sql = selectSql(selectPatern, A, B, C);

        // ūžNG[
        DataTable tmpDt = sqlDB.ExecuteQuery(sql);

        List<MStageEntity> mStageList = new List<MStageEntity>();

        // One entity per returned row in query order; no rows give an empty list, and a null or
        // wrongly typed value in any mapped column throws out of the call.
        foreach (DataRow dr in tmpDt.Rows) {

            //t[hÝč
            MStageEntity mStageEntity = new MStageEntity();
            mStageEntity.StageNo          = (int)dr[STAGE_NO];
            mStageEntity.StageImgNm       = (string)dr[STAGE_IMG_NM];
            mStageEntity.AppearZako       = (int)dr[APPEAR_ZAKO];
            mStageEntity.ZakoCount        = (int)dr[ZAKO_COUNT];
            mStageEntity.OpenScore        = (int)dr[OPEN_SCORE];
            mStageEntity.IsOpen           = (int)dr[IS_OPEN];
            mStageEntity.GageSpeedLevel   = (int)dr[GAGE_SPEED_LEVEL];
            mStageEntity.GageNiceVal      = (int)dr[GAGE_NICE_VAL];
            mStageEntity.GageGoodVal      = (int)dr[GAGE_GOOD_VAL];
            mStageEntity.GageVeryGoodVal  = (int)dr[GAGE_VERYGOOD_VAL];
            mStageEntity.PlayCount        = (int)dr[PLAY_COUNT];
            mStageEntity.ScoreUpEnable    = (int)dr[SCORE_UP_ENABLE];
            mStageEntity.ScoreUpPlayCount = (int)dr[SCORE_UP_PLAY_COUNT];
            mStageEntity.ScoreUpInterval  = (int)dr[SCORE_UP_INTERVAL];


            //ēÉūÁŊlđĮĪÔÉfź
            mStageList.Add(mStageEntity);

        }
        return mStageList;
    }

    /// <summary>
    /// DbśīÔ
    /// </summary>
    public void updateData(int stageNo, string columnNm, int updVal) {

        // NG[ģž
        string sql = updateSql(stageNo, columnNm, updVal);

        //DBÚŲłķ
        if (sqlDB == null) {
            sqlDB = new SqliteDatabase(dbName);
        }

        // The method returns nothing, so a caller can't tell whether any row matched the StageNo.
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
            case MStageAccess.SELECT_PATERN.M_STAGE_SELECT_ALL:
                // Ordered by StageNo, so list position follows stage order.
                sql = "Select *";
                sql += " from M_STAGE";

                //\śóŧž\
                sql += " Order By StageNo;";

                break;

            // SELECT BY KEY
            case MStageAccess.SELECT_PATERN.M_STAGE_SELECT_BY_KEY:
                sql = "Select *";
                sql += " from M_Stage";

                //wŲž\
                sql += " Where StageNo = ";
                // A = 2 gives "Select * from M_Stage Where StageNo = 2"; A is the only argument
                // that shapes either query.
                sql += A;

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
        sql = "Update M_Stage Set ";
        sql += columnNm + " = " + val;
        // updateSql(2, PLAY_COUNT, 5) gives "Update M_Stage Set PlayCount = 5 WHERE StageNo = 2;",
        // so callers pass the new value itself, not an amount to add.
        sql += (" WHERE StageNo = " + key) + ";";

        return sql;
    }
}
