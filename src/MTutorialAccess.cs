/*
 * Reads the M_Tutorial table in MB.sqlite and offers no update. selectData puts a new
 * SqliteDatabase into sqlDB, runs the query from selectSql and maps each row into an
 * MTutorialEntity of Location, TutorialNo, two text columns and DispSpeed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dbē<'MasterTutorial'>ŦÆĩvÉIuWFNg
/// </summary>
public class MTutorialAccess {

    /// <summary>
    /// Only selectData uses this field, writing it on each call.
    /// </summary>
    private SqliteDatabase sqlDB;

    public enum SELECT_PATERN : int
    {
        M_TUTORIAL_SELECT_ALL = 0,    //SELECT ALL
        M_TUTORIAL_SELECT_BY_KEY = 1,  //SELECT BY KEY
    }

    public const string LOCATION     = "Location";
    public const string TUTORIAL_NO = "TutorialNo";
    public const string TUTORIAL_TEXT = "TutorialText";
    public const string TUTORIAL_SUB_TEXT = "TutorialSubText";
    public const string DISP_SPEED = "DispSpeed";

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
    public List<MTutorialEntity> selectData(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0)
    {
        //DBÚŲ
        sqlDB = new SqliteDatabase("MB.sqlite");
        if (sqlDB == null)
        {
            Debug.Log("not DB file! ");
            return null;
        }

        //SELECTž
        string sql = selectSql(selectPatern, A, B, C);

        // ūžNG[
        DataTable tmpDt = sqlDB.ExecuteQuery(sql);

        List<MTutorialEntity> mTutorialList = new List<MTutorialEntity>();

        // Rows keep query order, by TutorialNo for SELECT_ALL; no matches give an empty list.
        foreach (DataRow dr in tmpDt.Rows) {

            //t[hÝč
            MTutorialEntity mTutorialEntity = new MTutorialEntity();
            // Direct casts: a null or wrongly typed value in any of these columns throws and ends
            // the call.
            mTutorialEntity.Location = (int)dr[LOCATION];   // æŲĘších­
            mTutorialEntity.TutorialNo = (int)dr[TUTORIAL_NO];    //ĖŽū
            mTutorialEntity.TutorialText = (string)dr[TUTORIAL_TEXT];     //Ėsĝ
            mTutorialEntity.TutorialSubText = (string)dr[TUTORIAL_SUB_TEXT]; //ĖsĝĖč

            mTutorialEntity.DispSpeed = (int)dr[DISP_SPEED];      //ēž¬x

            //ēÉūÁŊlđĮĪÔÉfź
            mTutorialList.Add(mTutorialEntity);

        }
        return mTutorialList;
    }


    /// <summary>
    /// SELECTž¶¬
    /// </summary>
    private string selectSql(SELECT_PATERN selectPatern, int A = 0, int B = 0, int C = 0)
    {

        string sql = string.Empty;

        switch (selectPatern) {

            // SELECT ALL
            case MTutorialAccess.SELECT_PATERN.M_TUTORIAL_SELECT_ALL:
                sql = "Select *";
                sql += " from M_Tutorial";

                //\śóŧž\
                sql += " Order By TutorialNo;";

                break;

            // SELECT BY KEY
            case MTutorialAccess.SELECT_PATERN.M_TUTORIAL_SELECT_BY_KEY:
                sql = "Select *";
                sql += " from M_Tutorial";

                //wŲž\
                sql += " Where Location = ";      // A = Location
                // Both keys narrow the result: A = 1, B = 3 returns the rows with Location 1 and
                // TutorialNo 3.
                sql += A;
                sql += " ANd TutorialNo = ";      // B = TutorialNo
                sql += B;

                break;
        }
        return sql;
    }

}
