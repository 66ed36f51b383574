/*
 * Checks the title screen jobs by typing commands into the host and reading back the printed view,
 * the saved rows and the shared GlobalData. Most tests start a Session, change rows directly
 * through the access classes, then open a second Session on the same DataDir so the title is built
 * again from the changed data, as on a restart. BeatStage1Bosses is one such change: the banner
 * and album tests call it before opening that second session. Settings and scores are checked both
 * in the view text and in the stored rows, so each job is verified on screen and in storage.
 */
using Host;
using UnityEngine;
using Xunit;
using static Shared;

// The title jobs J1-J9 (JOBS.md), each typed into the host on a fresh data folder.
public class TitleTests
{
    /// <summary>
    /// Sets DownCount to 1 for bosses 1 to 3 so the title counts them as beaten once; callers open
    /// a new Session afterwards for the change to be read.
    /// </summary>
    static void BeatStage1Bosses()
    {
        for (int no = 1; no <= 3; no++)
        {
            new MBossAccess().updateData(no, "DownCount", 1);
        }
    }

    [Fact]
    public void J1_StartShowsTitleInDeviceLanguageAndInterstitialFromSecondStart()
    {
        using var first = new Session(lang: "en");
        string look = first.Do("look");
        // The English device language is stored as 2 on the first start.
        Assert.Equal(2, Sys().Language);
        Assert.Equal(0, Saved().TotalScore);
        Assert.Contains("[TitleLogo_us]", look);
        Assert.Contains("〜Story of steel and explosion〜", look);
        Assert.Contains("BtnLanguageJP tint 0.25", look);
        Assert.DoesNotContain("ObjInterstitial", look);
        // Beating boss 8 is what makes the second start show the interstitial and the flashing
        // judgement text.
        new MBossAccess().updateData(8, "DownCount", 1);

        // The device language is now Japanese, yet the English logo is still expected, so the
        // language saved by the first start takes precedence.
        using var second = new Session(lang: "ja", dataDir: first.DataDir);
        Assert.Contains("ObjInterstitial", second.Do("look"));
        Assert.True((bool)Find<Animator>("ImgJudgementText").GetParam("IsFlash"));
        // The interstitial is only reported after the 1.5 second wait.
        Assert.Contains("[ad] interstitial shown", second.Do("wait 1.5"));
        Assert.Contains("[TitleLogo_us]", second.Do("look"));
    }

    [Fact]
    public void J2_ChangeLanguage()
    {
        using var s = new Session();
        Assert.Contains("[TitleLogo_jp]", s.Do("look"));
        // Choosing language 2 saves it, swaps the logo, shows the alert and dims the Japanese
        // button.
        string shown = s.Do("tapLanguageSetting 2", "wait 1.5", "look");
        Assert.Equal(2, Sys().Language);
        Assert.Contains("[TitleLogo_us]", shown);
        Assert.Contains("TxtAlertText \"Language set to English.\"", shown);
        Assert.Contains("BtnLanguageJP tint 0.25", shown);
        Assert.DoesNotContain("ObjAlert", s.Do("tapOk", "look"));
        // Choosing the language already in use starts no change progress and raises no alert even
        // after 1.5 seconds.
        Assert.DoesNotContain("ObjLanguageChangeProgress", s.Do("tapLanguageSetting 2", "look"));
        Assert.DoesNotContain("ObjAlert", s.Do("wait 1.5", "look"));
    }

    [Fact]
    public void J3_StageSelectShowsLocksCostsAndBosses()
    {
        using var s = new Session();
        // The panel exists before the tap but sits off-screen.
        Assert.Contains("PnlStageSelect (StageSelectController) (off-screen)", s.Do("look"));
        string shown = s.Do("tapGameStart", "look");
        // Stage 2 is closed on a fresh start, so its button is dimmed and locked; only stage B
        // offers an unlock button.
        Assert.Contains("BtnStage2 tint 0.3", shown);
        Assert.Contains("ObjLock2", shown);
        Assert.Contains("ImgStageB_UnlockScoreNum3 [ClashNum3]", shown);
        Assert.Contains("ImgStageC_UnlockScoreNum3 [ClashNum6]", shown);
        Assert.Contains("ImgStageA_Boss0 tint 0", shown);
        Assert.Contains("BtnUnlockStageB", shown);
        Assert.DoesNotContain("BtnUnlockStageC", shown);
        Assert.DoesNotContain("PnlStageSelect", s.Do("tapReturnByStageSelect", "look"));
    }

    [Fact]
    public void J4_UnlockStageWithEnoughScoreOnly()
    {
        using var s = new Session();
        // With 2000 points the unlock is refused and neither the stage nor the score changes.
        new DGameAccess().updateData(1, "TotalScore", 2000);
        string failed = s.Do("tapGameStart", "tapStageUnlock 2", "look");
        Assert.Contains("スコアが足りません。", failed);
        Assert.Equal(0, Stage(2).IsOpen);
        Assert.Equal(2000, Saved().TotalScore);

        new DGameAccess().updateData(1, "TotalScore", 5000);
        // With 5000 points the unlock succeeds and leaves 2000, so 3000 is taken for stage 2;
        // stage 1's score-up flag is also set.
        string done = s.Do("tapOk", "tapStageUnlock 2", "wait 3", "look");
        Assert.Equal(1, Stage(2).IsOpen);
        Assert.Equal(2000, Saved().TotalScore);
        Assert.Equal(1, Stage(1).ScoreUpEnable);
        Assert.Contains("♪ se_unlock", done);
        Assert.Contains("ステージを解放しました！", done);
        Assert.Contains("ImgTotalScoreNum3 [ScoreNum2]", done);
        Assert.DoesNotContain("ObjLock2", done);
    }

    [Fact]
    public void J5_PlayOpenStagesOnly()
    {
        using var s = new Session();
        // Stage 2 is closed, so tapping it leaves the title in place after a second.
        s.Do("tapGameStart", "tapStage 2", "wait 1");
        Assert.Equal("TitleScene", Engine.CurrentScene);
        // Opening stage 3 directly makes its tap ask for confirmation; No keeps the title, Yes
        // loads MidScene.
        new MStageAccess().updateData(3, "IsOpen", 1);
        Assert.Contains("挑戦しますか？", s.Do("tapReturnByStageSelect", "tapGameStart", "tapStage 3", "look"));
        s.Do("tapNo", "wait 1");
        Assert.Equal("TitleScene", Engine.CurrentScene);
        Assert.Contains("[scene] MidScene", s.Do("tapStage 3", "tapYes", "wait 1"));
        Assert.Equal(3, Saved().CurrentStageNo);
        // After Yes the stage's IsOpen is back to 0 while its number is stored as the current
        // stage.
        Assert.Equal(0, Stage(3).IsOpen);
        Assert.Equal(GlobalData.SCENE_TYPE.SCENE_GAME, GlobalData.Instance.nextScene);

        // A new session on the same data starts stage 1 with no question and stores 1 as the
        // current stage.
        using var again = new Session(dataDir: s.DataDir);
        Assert.Contains("[scene] MidScene", again.Do("tapGameStart", "tapStage 1", "wait 1"));
        Assert.Equal(1, Saved().CurrentStageNo);
    }

    [Fact]
    public void J6_AlbumShowsOpenAndLockedEntries()
    {
        using var first = new Session();
        BeatStage1Bosses();
        // Marks the album row with keys 3 and 2 as fully open before the album is built again in
        // the next session.
        new MAlbumAccess().updateData(3, 2, "IsFullOpen", 1);
        using var s = new Session(dataDir: first.DataDir);
        string shown = s.Do("tapAlbum", "look");
        Assert.Contains("BtnAlbumChara1 (AlbumCharaButtonData) [spriteBike2] tint 0", shown);
        Assert.Contains("BtnAlbumChara2 (AlbumCharaButtonData) [spriteBike1]", shown);
        Assert.Contains("ImgWantedChara [BustUpNone]", shown);
        Assert.Contains("TxtAlbumCharaNm \"？？？？？\"", shown);
        // Without an object name the command matches several buttons and the host asks to choose
        // one.
        Assert.Contains("choose one", s.Do("tapCharaButton"));
        shown = s.Do("BtnAlbumChara2.tapCharaButton", "look");
        Assert.Contains("ImgWantedChara [BustUpBoss02]", shown);
        Assert.Contains("TxtAlbumCharaNm \"赤風\"", shown);
        // Leaving the album shows an interstitial and closes the panel.
        Assert.Contains("[ad] interstitial shown", s.Do("tapReturnByAlbum", "wait 0.5"));
        Assert.DoesNotContain("PnlAlbum", s.Do("look"));
    }

    [Fact]
    public void J7_ReviewOnlyAfterTheLastBoss()
    {
        using var first = new Session();
        // Before boss 8 is beaten the judgement only tells that a review is possible and ReviewFlg
        // stays 0.
        Assert.Contains("レビューできます", first.Do("tapJudgement", "look"));
        Assert.Equal(0, Sys().ReviewFlg);
        new MBossAccess().updateData(8, "DownCount", 1);

        using var s = new Session(dataDir: first.DataDir);
        // The animator is captured once so the same object can be checked before and after the tap
        // turns the flash off.
        var flash = Find<Animator>("ImgJudgementText");
        Assert.True((bool)flash.GetParam("IsFlash"));
        Assert.Contains("レビューをお願いします", s.Do("tapJudgement", "look"));
        Assert.Equal(1, Sys().ReviewFlg);
        Assert.False((bool)flash.GetParam("IsFlash"));
        Assert.Contains("https://links.example/store", s.Do("tapOk"));
        Assert.Contains("https://links.example/store", s.Do("tapReview"));
    }

    [Fact]
    public void J8_BannerButtonOnlyWhenStage1BossesAreBeaten()
    {
        using var first = new Session(lang: "en");
        string shown = first.Do("look");
        // The US banner is loaded even while its button stays hidden.
        Assert.Contains("[banner] crisp banner US", shown);
        Assert.DoesNotContain("BtnCrispBanner", shown);
        BeatStage1Bosses();
        using var s = new Session(dataDir: first.DataDir);
        // With bosses 1 to 3 beaten the banner button appears on the next start, and switching to
        // language 1 loads the JP banner.
        Assert.Contains("BtnCrispBanner", s.Do("look"));
        Assert.Contains("[banner] crisp banner JP", s.Do("tapLanguageSetting 1", "wait 1.5"));
    }

    [Fact]
    public void AdSettingToggleFlipsAndSavesTheChoice()
    {
        using var s = new Session();
        // One toggle from a fresh start turns ads off and saves 0 to PlayerPrefs.
        Assert.Contains("TglAdSetting off", s.Do("changeAdSettingToggle", "look"));
        Assert.Equal(0, PlayerPrefs.GetInt("AdSetting"));
        // The off choice survives a new session; toggling again turns it on and saves 1.
        using var again = new Session(dataDir: s.DataDir);
        Assert.Contains("TglAdSetting off", again.Do("look"));
        Assert.Equal(0, PlayerPrefs.GetInt("AdSetting"));
        Assert.Contains("TglAdSetting on", again.Do("changeAdSettingToggle", "look"));
        Assert.Equal(1, PlayerPrefs.GetInt("AdSetting"));
    }

    [Fact]
    public void J9_ScoreUpStageIsMarkedAndPassedOn()
    {
        using var first = new Session();
        // Score-up is enabled on stage 1 with its play count at 0.
        new MStageAccess().updateData(1, "ScoreUpEnable", 1);
        new MStageAccess().updateData(1, "ScoreUpPlayCount", 0);
        using var s = new Session(dataDir: first.DataDir);
        string shown = s.Do("tapGameStart", "look");
        Assert.Contains("TxtScoreUpAnnounceStgA \"ステージクリアでMAD SCORE ×2\"", shown);
        Assert.DoesNotContain("ObjScoreUpAnnounceB", shown);
        // Opening stage select announces the bonus for stage A only and sets the count to 60.
        Assert.Equal(60, Stage(1).ScoreUpPlayCount);
        s.Do("tapStage 1", "wait 1");
        // Starting stage 1 passes the doubled score on through GlobalData.
        Assert.Equal(GlobalData.SCORE_UP_TYPE.DOUBLE, GlobalData.Instance.scoreUp);
    }
}
