/*
 * Drives the game through a Host Session, which runs typed commands such as taps and waits and
 * returns what was printed, then checks the objects and database rows that result. The private
 * helpers build on one another. Player makes a session, Enter reaches the game scene, and Until
 * steps frames while paging through story. Hit times a tap into a rank's band, and ClearWave,
 * BeatBoss, FirstBoss, PlayToResult and ToLastBoss chain these into whole stretches of play. The
 * last tests check single rules on components added to a bare GameObject.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using RANK = LocalGameData.ATTACK_RANK;
using static Shared;

// The game-scene jobs J11-J25 (JOBS.md), played from the title as a player would, then the rules they rest on.
public class GameTests
{
    /// <summary>
    /// Looked up again on every use rather than cached, so it follows the object that a reloaded
    /// scene creates.
    /// </summary>
    static LocalGameData Data => Find<LocalGameData>("ObjGame");
    /// <summary>
    /// GameObject.Find only sees objects active in the hierarchy, so this is false for hidden
    /// objects as well as missing ones.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    // GameSceneController's tap mode: 1 = ATTACK (the gauge sweeps), 2 = BOSS_EVENT_NEXT (a story page is done).
    static readonly FieldInfo tapMode = typeof(GameSceneController).GetField("_screenTapMode", BindingFlags.NonPublic | BindingFlags.Instance);
    /// <summary>
    /// Gives -1 outside the game scene, where no ObjGame with a GameSceneController is found, so
    /// waits on mode 1 or 2 keep stepping.
    /// </summary>
    static int Mode()
    {
        var game = GameObject.Find("ObjGame")?.GetComponent<GameSceneController>();
        return game == null ? -1 : (int)tapMode.GetValue(game);
    }

    // A new player with the tutorial done (unless asked for).
    static Session Player(bool tutorialDone = true, string lang = "ja")
    {
        var s = new Session(lang: lang, seed: 1);
        if (tutorialDone)
        {
            // The tutorial flag is written after the Session exists, into the database that
            // session provides.
            new MSystemAccess().updateData("TutorialComp", 1);
        }
        return s;
    }

    // Title -> stage select -> MidScene (tap when loaded) -> GameScene; stage 3 is opened first.
    static string Enter(Session s, int stage)
    {
        if (stage == 3)
        {
            new MStageAccess().updateData(3, "IsOpen", 1);
        }
        // Choosing stage 3 asks for a confirmation, answered by tapYes, and other stages pass an
        // empty command in its place. The wait of 10 lets MidScene load before toNextScene taps
        // through it, and the last half second lets the game scene start.
        string output = s.Do("tapGameStart", "tapStage " + stage, stage == 3 ? "tapYes" : "", "wait 10", "toNextScene", "wait 0.5");
        Assert.Equal("GameScene", Engine.CurrentScene);
        return output;
    }

    // Runs frames until cond holds (paging through boss story pages on the way); returns what was printed.
    static string Until(Session s, Func<bool> cond, float seconds = 60)
    {
        string output = "";
        // Each pass counts as one frame at 45 a second, so the default 60 s allows 2700 passes and
        // a 10 s limit allows 450.
        for (int frame = 0; !cond(); frame++)
        {
            Assert.True(frame < seconds * 45, "timed out");
            // In mode 2 a story page is waiting, so it is tapped on; otherwise 0.02 s of play is
            // run.
            output += s.Do(Mode() == 2 ? "screenTap" : "wait 0.02");
        }
        // An exception or a command nothing received, anywhere in the printed output, fails the
        // test even when the condition was met.
        Assert.DoesNotContain("Exception", output);
        Assert.DoesNotContain("no receiver", output);
        return output;
    }

    // Waits for the sweeping gauge to enter the rank's band (read from the stage's current bounds), taps and releases;
    // the jump (score, remaining count, damage) follows within 0.4 s.
    static string Hit(Session s, RANK rank)
    {
        // Waits for mode 1 first, so the gauge is sweeping before its value is read.
        string output = Until(s, () => Mode() == 1);
        var image = Find<Image>("ImgTimingGage");
        output += Until(s, () =>
        {
            // The bounds are read again on every frame from Data.Range, so the band follows
            // whatever the current stage sets.
            var r = Data.Range;
            // The fill is scaled to 0-1000 and truncated. With Nice 400, Good 600 and VeryGood
            // 800, a fill of 0.655 gives 655, which lies in GOOD's band from 600 up to 800.
            int value = (int)(image.fillAmount * 1000), low = rank switch { RANK.BOO => 0, RANK.NICE => r.Nice, RANK.GOOD => r.Good, _ => r.VeryGood };
            // Each band's upper end is the next rank's lower bound and is excluded; VERY_GOOD's
            // end is 1001, so a full gauge of 1000 still counts.
            int high = rank switch { RANK.BOO => r.Nice, RANK.NICE => r.Good, RANK.GOOD => r.VeryGood, _ => 1001 };
            return Mode() == 1 && value >= low && value < high;
        });
        return output + s.Do("screenTap", "screenTapOff", "wait 0.5");
    }

    static string ClearWave(Session s)
    {
        string output = "";
        // On stage 1 the wave starts at 10 and each VERY_GOOD hit removes 5 (see J13 and the clash
        // counts), so two hits clear it.
        while (Data.dGameEntity.RemainingZako > 0)
        {
            output += Hit(s, RANK.VERY_GOOD);
        }
        return output;
    }

    // Beats the boss on the field with VERY GOOD hits.
    static string BeatBoss(Session s)
    {
        string output = "";
        var boss = Find<BossController>("ObjBoss");
        // As the score formula in J17 assumes, each VERY_GOOD hit costs a boss 100 HP, so this
        // loops maxHp / 100 times, rounded up.
        while (boss.currentHp > 0)
        {
            output += Hit(s, RANK.VERY_GOOD);
        }
        return output;
    }

    // Clears the wave, reads the story and beats the stage's first boss.
    static string FirstBoss(Session s)
    {
        // The middle wait covers the boss's arrival and its story pages, which Until taps through,
        // until the gauge runs again.
        return ClearWave(s) + Until(s, () => Mode() == 1) + BeatBoss(s);
    }

    // Plays stage 1 from its start to the result's buttons.
    static string PlayToResult(Session s)
    {
        // BtnResultToEnding shows instead of BtnResultToTitle after the last boss (see J25), so
        // either button ends the wait.
        return FirstBoss(s) + Until(s, () => Shown("BtnResultToTitle") || Shown("BtnResultToEnding"));
    }

    // Stage 3 from the title up to the fight with boss 8 (after its story).
    static string ToLastBoss(Session s)
    {
        // Stage 3's first boss is 7 (see the lottery test). After it falls, boss 8's story plays,
        // and the wait ends when that fight starts at 800 HP.
        return Enter(s, 3) + FirstBoss(s) + Until(s, () => Mode() == 1 && Find<BossController>("ObjBoss").currentHp == 800);
    }

    [Fact]
    public void J11_IntroLandsCountsAndRunsTheGauge()
    {
        using var s = Player();
        string output = Enter(s, 1) + Until(s, () => Mode() == 1);
        Assert.Contains("♪ bgm_stageA", output);
        Assert.Contains("♪ se_zako_appear", output);
        // Stage 1 opens with 10 in the back row and 5 in front, and the two-digit remaining count
        // shows 1 and 0.
        Assert.Equal(10, Children("ObjZakoBack"));
        Assert.Equal(5, Children("ObjZakoFront"));
        Assert.Equal(1, Saved().GameStartCount);
        Assert.Equal("ScoreNum1", Find<Image>("ImgRemainingZakoNum_N_").sprite.name);
        Assert.Equal("ScoreNum0", Find<Image>("ImgRemainingZakoNum__N").sprite.name);
        float fill = Find<Image>("ImgTimingGage").fillAmount;
        // The gauge must have moved within 0.1 s, which shows that the sweep is running.
        s.Do("wait 0.1");
        Assert.NotEqual(fill, Find<Image>("ImgTimingGage").fillAmount);
    }

    [Fact]
    public void J12_TutorialOnFirstPlayIsSavedWhenClosed()
    {
        using var s = Player(tutorialDone: false);
        Enter(s, 1);
        // Two tutorial pages are stepped through with Next before the close button appears.
        Until(s, () => Shown("BtnTutorialNext"));
        s.Do("tutorialNext");
        Until(s, () => Shown("BtnTutorialNext"));
        s.Do("tutorialNext");
        Until(s, () => Shown("BtnTutorialClose"));
        Assert.Contains("TxtTutorialTitle \"操作方法\"", s.Do("look"));
        s.Do("closeThis");
        // The completion flag is saved when the tutorial is closed, and the wave still starts
        // afterwards.
        Assert.Equal(1, Sys().TutorialComp);
        Until(s, () => Mode() == 1, 10);
        Assert.Equal(5, Children("ObjZakoFront"));
    }

    [Fact]
    public void J13_AttackRankScoreAndRemainingCount()
    {
        using var s = Player();
        Enter(s, 1);
        // Stage 1 worked example: a VERY_GOOD hit scores 1000 and removes 5 of 10. The NICE hit
        // after it adds 100 and removes 3, leaving 2.
        string output = Hit(s, RANK.VERY_GOOD) + s.Do("wait 0.5");
        Assert.Equal(RANK.VERY_GOOD, Data.attack_rank);
        Assert.Equal("rankVeryGoodSprite", Find<Image>("ImgAttackRank").sprite.name);
        Assert.Equal(1000, Data.dGameEntity.Score);
        Assert.Equal(5, Data.dGameEntity.RemainingZako);
        Assert.Contains("♪ se_explosion", output);
        Hit(s, RANK.NICE);
        s.Do("wait 0.5");
        Assert.Equal(RANK.NICE, Data.attack_rank);
        Assert.Equal(1100, Data.dGameEntity.Score);
        Assert.Equal(2, Data.dGameEntity.RemainingZako);
        Assert.Equal("ScoreNum1", Find<Image>("ImgScoreNum_N___").sprite.name);
        Until(s, () => Mode() == 1, 10);
        // Once the gauge is back, the front row has shrunk to the 2 enemies that remain.
        Assert.Equal(2, Children("ObjZakoFront"));
    }

    [Fact]
    public void J14_WaveClearedCautionThenBoss()
    {
        using var s = Player();
        Enter(s, 1);
        string output = ClearWave(s) + Until(s, () => Shown("ImgBossEventBustUp"));
        // The boss number comes from the lottery, so the test reads it instead of fixing it.
        int boss = Data.dGameEntity.AppearBossNo;
        Assert.Equal("BustUpBoss0" + boss, Find<Image>("ImgBossEventBustUp").sprite.name);
        output += Until(s, () => Mode() == 2);
        Assert.Contains("♪ se_caution", output);
        Assert.Contains("♪ bgm_boss", output);
        Assert.NotNull(GameObject.Find("ObjBoss" + boss));
        Assert.Equal(Data.bossNm, Find<TextMeshProUGUI>("TxtEventBossNm").text);
        // The remaining-count display is gone once the boss has arrived.
        Assert.Null(GameObject.Find("ObjRemainingZako"));
    }

    [Fact]
    public void J15_BossStoryOpensAlbumEntryAndFillsHp()
    {
        using var s = Player();
        Enter(s, 1);
        ClearWave(s);
        Until(s, () => Mode() == 2);
        int boss = Data.dGameEntity.AppearBossNo;
        // The first story page must match the database text keyed by 1, the boss number, 1 and 1.
        Assert.Equal(new MBossEventTextAccess().selectData(MBossEventTextAccess.SELECT_PATERN.M_BOSS_EVENT_TEXT_SELECT_BY_KEY, 1, boss, 1, 1)[0].EventText, Find<TextMeshProUGUI>("TxtEvent").text);
        string output = Until(s, () => Mode() == 1);
        Assert.Contains("♪ se_increment_zako", output);
        // Reading the story fully opens the boss's album entry of type 3 and counts one
        // appearance.
        Assert.Equal(1, new MAlbumAccess().selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_BY_TYPE_NO, 3, boss)[0].IsFullOpen);
        Assert.Equal(1, Boss(boss).AppearCount);
        Assert.Equal(1f, Find<Image>("ImgBossHpGage").fillAmount);
        Assert.Equal(Data.bossNm, Find<TextMeshProUGUI>("TxtAppearBossNm").text);
    }

    [Fact]
    public void J16_BossBattleDamageAndDefeat()
    {
        using var s = Player();
        Enter(s, 1);
        ClearWave(s);
        Until(s, () => Mode() == 1);
        var boss = Find<BossController>("ObjBoss");
        int no = Data.dGameEntity.AppearBossNo, hp = boss.maxHp;
        Hit(s, RANK.NICE);
        Until(s, () => Mode() == 1);
        // A NICE hit takes 35 HP and the GOOD hit after it takes 70 more, 105 in all. The gauge
        // then shows the fraction left, for example 195/300 = 0.65 for a 300 HP boss, checked to
        // three places.
        Assert.Equal(hp - 35, boss.currentHp);
        Hit(s, RANK.GOOD);
        Until(s, () => Mode() == 1);
        Assert.Equal(hp - 105, boss.currentHp);
        Assert.Equal((hp - 105f) / hp, Find<Image>("ImgBossHpGage").fillAmount, 3);
        BeatBoss(s);
        // The object named after the boss leaves once it is defeated; the defeat is counted and
        // opens the next boss.
        Until(s, () => GameObject.Find("ObjBoss" + no) == null);
        Assert.Equal(1, Boss(no).DownCount);
        Assert.Equal(1, Boss(no + 1).IsOpen);
    }

    [Fact]
    public void J17_ResultScoreBountyWinningPoemButtonsAndUnlockNotice()
    {
        using var s = Player(lang: "en");
        Enter(s, 1);
        string output = PlayToResult(s);
        var poem = new MResultPoemAccess().selectData(MResultPoemAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_BY_KEY, Saved().PreviousPoem1)[0];
        var boss = Boss(Data.dGameEntity.AppearBossNo);
        // The two VERY_GOOD wave hits and the one hit per 100 HP each score 1000, plus the boss's
        // bounty. A 250 HP boss needs 3 hits, giving 1000 * 5 + bounty.
        Assert.Equal(1000 * (2 + (boss.MaxHp + 99) / 100) + boss.Score, Data.dGameEntity.Score);
        Assert.Contains("♪ bgm_result", output);
        Assert.Contains("♪ se_wanted_hidden", output);
        Assert.Contains("♪ se_breaking", output);
        Assert.Contains("♪ se_poem", output);
        Assert.Equal(poem.PoemImgNm, Find<Image>("ImgResultPoemMask").sprite.name);
        Assert.Equal(new Color(1f, 0f, 0f), Find<Image>("ImgResultPoemInner").color);
        // Stage 1 offers no way to the ending, only share and restart beside the title button.
        Assert.True(Shown("BtnResultShare") && Shown("BtnResultRestart") && !Shown("BtnResultToEnding"));
        // With the English session, the poem text comes from the localized row with language 2.
        Assert.Equal(new MResultPoemLocalizeAccess().selectData(MResultPoemLocalizeAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_BY_KEY, poem.PoemNo, 2)[0].PoemText, Find<TextMeshProUGUI>("TxtPeomText").text);
        // The unlock notice appears a second later, in English.
        s.Do("wait 1");
        Assert.Equal("Unlock of the stage became possible", Find<TextMeshProUGUI>("TxtStageOpenAnnounce").text);
    }

    [Fact]
    public void J18_BooFailsAndATapGoesToTitleSavingTheScore()
    {
        using var s = Player();
        Enter(s, 1);
        Hit(s, RANK.VERY_GOOD);
        // After one VERY_GOOD hit, a BOO fails the stage, and six seconds later the failed panel
        // and the tap prompt show.
        string output = Hit(s, RANK.BOO) + s.Do("wait 6");
        Assert.Equal(RANK.BOO, Data.attack_rank);
        Assert.True(Shown("PnlFailed") && Shown("TxtPleaseTapScreen"));
        Assert.Contains("♪ se_gage_stop", output);
        s.Do("screenTap", "wait 1");
        Assert.Equal("TitleScene", Engine.CurrentScene);
        // The 1000 from the single VERY_GOOD hit is saved as the total.
        Assert.Equal(1000, Saved().TotalScore);
    }

    [Fact]
    public void J19_ContinueStage3ByMovieOnceElseTitle()
    {
        using var s = Player();
        Enter(s, 3);
        Hit(s, RANK.BOO);
        s.Do("wait 6");
        // On stage 3 a failure offers one continue by video ad before the tap prompt.
        Assert.Equal("動画広告を見て<br>最終ステージの最初から<br>再挑戦しますか？", Find<TextMeshProUGUI>("TxtAnnounce").text);
        string output = s.Do("tapContinueYes", "wait 2");
        Assert.Contains("[ad]", output);
        Assert.True(GlobalData.Instance.isContinueGame);
        Assert.Equal("MidScene", Engine.CurrentScene);
        // The continue goes back through MidScene to the start of stage 3.
        s.Do("wait 10", "toNextScene", "wait 0.5");
        Assert.Equal(3, Data.dGameEntity.CurrentStageNo);
        Hit(s, RANK.BOO);
        s.Do("wait 6");
        // The second failure gets no continue offer, only the tap prompt.
        Assert.False(Shown("ObjContinueAlert"));
        Assert.True(Shown("TxtPleaseTapScreen"));

        // A second player declines the offer and lands on the title.
        using var no = Player();
        Enter(no, 3);
        Hit(no, RANK.BOO);
        no.Do("wait 6", "tapContinueNo", "wait 1");
        Assert.Equal("TitleScene", Engine.CurrentScene);
    }

    [Fact]
    public void J20_CutInRevivalAtTheLastBoss()
    {
        using var s = Player();
        ToLastBoss(s);
        Hit(s, RANK.BOO);
        s.Do("wait 6");
        // At the last boss a BOO brings up a push button for the cut-in instead of failing the
        // stage.
        Assert.False(Shown("ImgPlusScorePlus"));
        Assert.True(Shown("BtnPush"));
        string output = s.Do("tapPush", "wait 0.5", "tapOffPush");
        Assert.Contains("♪ se_cutin", output);
        output = Until(s, () => Mode() == 1, 10);
        Assert.Contains("♪ se_breaking", output);
        // The revival clears the player's Failed parameter and leaves the boss at 800 HP. The next
        // VERY_GOOD hit takes it to 700 and shows the plus-score mark.
        Assert.False((bool)Find<Animator>("ObjPlayer").GetParam("Failed"));
        Assert.Equal(800, Find<BossController>("ObjBoss").currentHp);
        Hit(s, RANK.VERY_GOOD);
        s.Do("wait 1");
        Assert.Equal(700, Find<BossController>("ObjBoss").currentHp);
        Assert.True(Shown("ImgPlusScorePlus"));
    }

    [Fact]
    public void J21_ScoreTimesThreeByMovie()
    {
        using var s = Player();
        // Play counts for stages 2 and 3 are set before the run; with these set, the result shows
        // the score-up video button.
        new MStageAccess().updateData(2, "PlayCount", 1);
        new MStageAccess().updateData(3, "PlayCount", 2);
        Enter(s, 1);
        PlayToResult(s);
        int score = Data.dGameEntity.Score;
        Assert.True(Shown("BtnScoreUpMovie"));
        string output = s.Do("tapScoreUpMovie", "wait 5");
        Assert.Contains("[ad]", output);
        // The video triples the score and turns the result's buttons back on.
        Assert.Equal(score * 3, Data.dGameEntity.Score);
        Assert.True(Find<ResultController>("PnlResult").resultButtonContentEnable);
    }

    [Fact]
    public void J22_ShareWritesTrimmedScreenshot()
    {
        using var s = Player();
        Enter(s, 1);
        PlayToResult(s);
        string output = s.Do("tapShare", "wait 0.1");
        byte[] png = File.ReadAllBytes(Path.Combine(s.DataDir, "screenSht.png"));
        // A PNG stores its height as the big-endian integer in bytes 20 to 23, inside the IHDR
        // chunk. The shot must be 1334 - (int)(1334 * 0.085) = 1334 - 113 = 1221 rows high.
        Assert.Equal(Screen.height - (int)(Screen.height * 0.085f), (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
        // The printed share carries a hashtag text, a link and the screenshot file.
        Assert.Contains("[share] text: #", output);
        Assert.Contains("https://links.example/ios", output);
        Assert.Contains("screenSht.png", output);
    }

    [Fact]
    public void J23_PlayAgainSavesTotalAndReloadsTheStage()
    {
        using var s = Player();
        Enter(s, 1);
        PlayToResult(s);
        int score = Data.dGameEntity.Score;
        s.Do("tapResultRestart", "wait 10", "toNextScene", "wait 0.5");
        // Restarting stores the score as the saved total and carries it into the new stage 1 run.
        Assert.Equal(score, Saved().TotalScore);
        Assert.Equal("GameScene", Engine.CurrentScene);
        Assert.Equal(1, Data.dGameEntity.CurrentStageNo);
        Assert.Equal(score, Data.dGameEntity.TotalScore);
    }

    [Fact]
    public void J24_BackToTitleSavesTotal()
    {
        using var s = Player();
        Enter(s, 1);
        PlayToResult(s);
        int score = Data.dGameEntity.Score;
        s.Do("tapResultToTitle", "wait 1");
        Assert.Equal("TitleScene", Engine.CurrentScene);
        Assert.Equal(score, Saved().TotalScore);
    }

    [Fact]
    public void HiddenButtonIsRefusedAndHelpListsOnlyTapsOnScreen()
    {
        using var s = Player();
        Enter(s, 1);
        Until(s, () => Mode() == 1);
        string help = s.Do("help");
        // Help lists actions only for buttons on screen, so no result actions appear during play.
        Assert.Contains("BtnScreenTap: screenTap, screenTapOff", help);
        Assert.DoesNotContain("tapResult", help);
        float time = Time.time;
        Assert.Contains("nothing on screen does tapResultToEnding", s.Do("tapResultToEnding"));
        // A refused action runs no frames, so the clock and the scene stay as they were.
        Assert.Equal(time, Time.time);
        Assert.Equal("GameScene", Engine.CurrentScene);
    }

    [Fact]
    public void TapRightAfterASceneLoadReachesTheStartedScene()
    {
        using var s = Player();
        Enter(s, 1);
        Hit(s, RANK.BOO);
        // The tap after the failure loads the title. A tap 0.1 s later must reach the title's
        // start button without an exception and lead to the stage list.
        string output = s.Do("wait 6", "screenTap", "wait 0.1", "tapGameStart", "look");
        Assert.Equal("TitleScene", Engine.CurrentScene);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("BtnStage1", output);
    }

    [Fact]
    public void J25_FinalBattleToTheEnding()
    {
        using var s = Player();
        string output = ToLastBoss(s);
        Assert.Contains("♪ bgm_lastbattle", output);
        // Reaching boss 8 meant beating boss 7 once.
        Assert.Equal(1, Boss(7).DownCount);
        BeatBoss(s);
        Until(s, () => Mode() == 2);
        // The last boss's defeat plays a story page before the result, and that result offers only
        // the ending.
        Assert.Equal("まさか、わたしが…", Find<TextMeshProUGUI>("TxtEvent").text);
        Until(s, () => Shown("BtnResultToEnding"));
        Assert.False(Shown("BtnResultToTitle"));
        Assert.Equal(1, Boss(8).DownCount);
        Assert.Equal("BustUpBoss08", Find<Image>("ImgResultBossWantedBustUp").sprite.name);
        int score = Data.dGameEntity.Score;
        s.Do("tapResultToEnding", "wait 1");
        Assert.Equal("EndingScene", Engine.CurrentScene);
        // Going on to the ending saves the score as the total.
        Assert.Equal(score, Saved().TotalScore);
    }

    // In-process game objects for the rules (a session gives the database and GlobalData).
    static T Part<T>(LocalGameData data) where T : Component
    {
        var part = data.gameObject.AddComponent<T>();
        // The data link is a non-public field, so it is set by reflection once the component has
        // been added.
        typeof(T).GetField("localGameData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(part, data);
        return part;
    }

    [Theory]
    [InlineData(-1, RANK.NONE)]
    [InlineData(0, RANK.BOO)]
    [InlineData(399, RANK.BOO)]
    [InlineData(400, RANK.NICE)]
    [InlineData(599, RANK.NICE)]
    [InlineData(600, RANK.GOOD)]
    [InlineData(799, RANK.GOOD)]
    [InlineData(800, RANK.VERY_GOOD)]
    [InlineData(1000, RANK.VERY_GOOD)]
    public void RankBoundsOfMainTransaction(int value, RANK rank)
    {
        Engine.Reset();
        var data = new GameObject("ObjRule").AddComponent<LocalGameData>();
        data.Range = new LocalGameData.attack_rank_range { Boo = 0, Nice = 400, Good = 600, VeryGood = 800, Perfect = 1000 };
        // Each rank's lower bound is included, and a value below 0 gives NONE, as the -1 case
        // shows.
        Assert.Equal(rank, Part<MainTransaction>(data).get(value));
    }

    [Theory]
    [InlineData(1, 3, 4)]
    [InlineData(2, 2, 3)]
    [InlineData(3, 1, 3)]
    public void ClashCountsPerStage(int stage, int nice, int good)
    {
        Engine.Reset();
        var data = new GameObject("ObjRule").AddComponent<LocalGameData>();
        data.dGameEntity = new DGameEntity { CurrentStageNo = stage };
        var main = Part<MainTransaction>(data);
        // BOO never clears any enemies and VERY_GOOD always clears 5, while NICE and GOOD clear
        // fewer on later stages (stage 3: 1 and 3).
        Assert.Equal(new[] { 0, nice, good, 5 }, new[] { RANK.BOO, RANK.NICE, RANK.GOOD, RANK.VERY_GOOD }.Select(main.getZakoClashCount));
    }

    [Fact]
    public void TipsShowUnseenHighestLevelFirstThenAnyForTheProgress()
    {
        using var s = new Session();
        var tips = new GameObject("ObjRule").AddComponent<TipsController>();
        tips.setTipsScene(3);
        tips.setTipsData();
        // For tips scene 3 the first pick is tip 2. Once tips 1 to 3 are all marked as seen, any
        // of them may come up.
        Assert.Equal(2, tips.tipsEntity.TipsNo);
        foreach (var no in new[] { 1, 2, 3 })
        {
            new MTipsAccess().updateData(no, "DispCount", 1);
        }
        for (int i = 0; i < 10; i++)
        {
            tips.setTipsData();
            Assert.Contains(tips.tipsEntity.TipsNo, new[] { 1, 2, 3 });
        }
    }

    [Fact]
    public void ResultPoemIsLeastShownForStageAndPlayCountAndNotOneOfTheLastTwo()
    {
        using var s = new Session();
        var data = new GameObject("ObjRule").AddComponent<LocalGameData>();
        var control = Part<DataController>(data);
        // Twelve plays make the least-shown rule and the exclusion of the last two act many times,
        // and PreviousPoem1 and PreviousPoem2 shift along with each play.
        for (int play = 0; play < 12; play++)
        {
            var before = Saved();
            control.initGameData();
            var poem = data.mResultPoemEntity;
            Assert.Contains(poem.StageNo, new[] { 0, 1 });
            Assert.True(poem.RequierdPlayCount <= data.mStageEntity.PlayCount);
            Assert.NotEqual(before.PreviousPoem1, poem.PoemNo);
            Assert.NotEqual(before.PreviousPoem2, poem.PoemNo);
            Assert.Equal(poem.PoemNo, Saved().PreviousPoem1);
            Assert.Equal(before.PreviousPoem1, Saved().PreviousPoem2);
        }
        var counts = new MResultPoemAccess().selectData(MResultPoemAccess.SELECT_PATERN.M_RESULT_POEM_SELECT_ALL).Where(p => p.StageNo <= 1 && p.RequierdPlayCount == 0).Select(p => p.DispCount).ToList();
        // Among stage 0 and 1 poems with no play-count requirement, the display counts stay within
        // 2 of each other.
        Assert.True(counts.Max() - counts.Min() <= 2);
    }

    [Fact]
    public void BossLotteryDrawsAnOpenBossOfTheStageNotAmongTheLastTwo()
    {
        using var s = new Session();
        var data = new GameObject("ObjRule").AddComponent<LocalGameData>();
        var control = Part<DataController>(data);
        new DGameAccess().updateData(1, "LastAppearBoss1", 1);
        control.initGameData();
        // With only boss 1 open, boss 1 is still drawn even though it was the last boss to appear.
        Assert.Equal(1, data.dGameEntity.AppearBossNo);
        new MBossAccess().updateData(2, "IsOpen", 1);
        new MBossAccess().updateData(3, "IsOpen", 1);
        new DGameAccess().updateData(1, "LastAppearBoss2", 2);
        var drawn = Enumerable.Range(0, 20).Select(i => { control.initGameData(); return data.dGameEntity.AppearBossNo; }).ToList();
        Assert.All(drawn, no => Assert.InRange(no, 1, 3));
        // Bosses 1 and 2 are the last two, so boss 3 must come up in at least 15 of the 20 draws.
        Assert.True(drawn.Count(no => no == 3) >= 15);
        new DGameAccess().updateData(1, "CurrentStageNo", 3);
        control.initGameData();
        // On stage 3 the draw gives boss 7.
        Assert.Equal(7, data.dGameEntity.AppearBossNo);
    }
}
