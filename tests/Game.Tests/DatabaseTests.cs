/*
 * Checks the game's table access classes against a database built fresh for each test. The
 * constructor points the save folder at a new temporary directory and the asset folder at the
 * repository's StreamingAssets, and Dispose deletes that directory afterwards. The tests count
 * rows in every table, write one game row and read it back, and check that a row of the wrong
 * length throws.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The save data through the game's own Access classes, on a fresh MB.sqlite made from StreamingAssets/MB.sql.
public class DatabaseTests : IDisposable
{
    public DatabaseTests()
    {
        // xUnit makes a new instance for each test, so each test gets its own empty directory and
        // no save data carries over from another test.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("dbtest").FullName;
        Application.streamingAssetsPath = Path.Combine(Host.Session.Repo, "StreamingAssets");
    }

    public void Dispose()
    {
        Directory.Delete(Application.persistentDataPath, true);
    }

    [Fact]
    public void EveryAccessClassReadsItsRows()
    {
        Assert.Single(new DGameAccess().selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_ALL));
        Assert.Single(new MSystemAccess().selectData());
        Assert.Equal(3, new MStageAccess().selectData(MStageAccess.SELECT_PATERN.M_STAGE_SELECT_ALL).Count);
        Assert.Equal(8, new MBossAccess().selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_ALL).Count);
        // The first boss listed for stage 3 is number 7, the same boss the lottery test in
        // GameTests expects there.
        Assert.Equal(7, new MBossAccess().selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_STAGE, 3)[0].BossNo);
        Assert.NotEmpty(new MBossEventAccess().selectData(MBossEventAccess.SELECT_PATERN.M_BOSS_EVENT_SELECT_ALL));
        Assert.NotEmpty(new MBossEventTextAccess().selectData(MBossEventTextAccess.SELECT_PATERN.M_BOSS_EVENT_TEXT_SELECT_ALL));
        Assert.Equal(11, new MAlbumAccess().selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_ALL).Count);
        Assert.Equal(22, new MAlbumLocalizeAccess().selectData(MAlbumLocalizeAccess.SELECT_PATERN.M_ALBUM_LOCALIZE_SELECT_ALL).Count);
        Assert.Equal(12, new MAlertAccess().selectData(MAlertAccess.SELECT_PATERN.M_ALERT_SELECT_ALL).Count);
        Assert.NotEmpty(new MEndingTextAccess().selectData(MEndingTextAccess.SELECT_PATERN.M_ENDING_TEXT_SELECT_ALL));
        Assert.NotEmpty(new MResultPoemAccess().selectData(MResultPoemAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_ALL));
        Assert.NotEmpty(new MResultPoemLocalizeAccess().selectData(MResultPoemLocalizeAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_ALL));
        Assert.NotEmpty(new MTipsAccess().selectData(MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_ALL));
        Assert.NotEmpty(new MTipsTextAccess().selectData(MTipsTextAccess.SELECT_PATERN.M_TIPS_TEXT_SELECT_ALL));
        Assert.Equal(8, new MTutorialAccess().selectData(MTutorialAccess.SELECT_PATERN.M_TUTORIAL_SELECT_ALL).Count);
    }

    [Fact]
    public void InsertedRowKeepsItsTotalScore()
    {
        // The row is written under key 2 and read back by that key, beside the table's one seeded
        // row.
        new DGameAccess().insertData(new DGameEntity { Idx = 2, CurrentStageNo = 1, TotalScore = 4500 });
        Assert.Equal(4500, new DGameAccess().selectData(DGameAccess.SELECT_PATERN.D_GAME_SELECT_BY_KEY, 2)[0].TotalScore);
    }

    [Fact]
    public void WrongRowLengthThrows()
    {
        DataTable table = new DataTable();
        table.Columns.Add("A");
        Assert.Throws<IndexOutOfRangeException>(() => table.AddRow(new object[] { 1, 2 }));
    }
}
