/*
 * Drives the game host through scripted sessions to check the loading scene shown between scenes,
 * the ending sequence and the intro movie. Each test opens a Session with a language and seed,
 * types commands through Do, and then reads back the current scene, component values, printed
 * output and saved rows through the Shared helpers. ThroughMidScene writes the target scene and
 * loading flag into GlobalData before loading MidScene, so the loading scene finds them already
 * set.
 */
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Shared;

public class MidEndingMovieTests
{
    // Loads the next scene through MidScene without the loading screen, as GameScene's toTitle / toEnding do.
    static void ThroughMidScene(GlobalData.SCENE_TYPE next)
    {
        // Both fields are set before LoadScene; the title case in J10 expects MidScene to be left
        // within 0.15 seconds of waiting when the loading screen is off.
        GlobalData.Instance.nextScene = next;
        GlobalData.Instance.sceneChangeLoad = false;
        SceneManager.LoadScene("MidScene");
    }

    [Fact]
    public void J10_LoadingShowsTipCountsPlayAndWaitsForTap()
    {
        using var s = new Session(lang: "ja", seed: 1);
        // Read before the stage starts, so the check after loading measures exactly one added
        // play.
        int playCount = Stage(1).PlayCount;
        s.Do("tapGameStart", "tapStage 1", "wait 1.5");
        Assert.Equal("MidScene", Engine.CurrentScene);
        // The tip is captured while the panel is up; its DispCount is the value from before this
        // display is counted, which is why the later check expects one more.
        var tip = Find<TipsController>("PnlTips").tipsEntity;
        Assert.Equal(new MTipsTextAccess().selectData(MTipsTextAccess.SELECT_PATERN.M_TIPS_TEXT_SELECT_BY_KEY, tip.TipsNo, 1)[0].TipsText, Find<TextMeshProUGUI>("TxtTipsText").text);
        Assert.Null(GameObject.Find("TxtPleaseTapScreen"));
        // A tap sent before loading ends does not leave the scene; after the 8 seconds the gauge
        // is full and the tap prompt has appeared.
        s.Do("toNextScene", "wait 8");
        Assert.Equal("MidScene", Engine.CurrentScene);
        Assert.NotNull(GameObject.Find("TxtPleaseTapScreen"));
        Assert.Equal(1f, Find<UnityEngine.UI.Image>("ImgLoadingGage").fillAmount);
        Assert.Equal(tip.DispCount + 1, new MTipsAccess().selectData(MTipsAccess.SELECT_PATERN.M_TIPS_SELECT_BY_KEY, tip.TipsNo)[0].DispCount);
        Assert.Equal(playCount + 1, Stage(1).PlayCount);
        // Only a tap after loading has finished moves on to GameScene.
        s.Do("toNextScene", "wait 0.5");
        Assert.Equal("GameScene", Engine.CurrentScene);

        ThroughMidScene(GlobalData.SCENE_TYPE.SCENE_TITLE);
        s.Do("wait 0.05");
        Assert.Equal("MidScene", Engine.CurrentScene);
        s.Do("wait 0.1");
        Assert.Equal("TitleScene", Engine.CurrentScene);
    }

    [Fact]
    public void J26_EndingTextFinishingTapThankYouToTitle()
    {
        using var s = new Session(lang: "ja", seed: 1);
        ThroughMidScene(GlobalData.SCENE_TYPE.SCENE_ENDING);
        // Output is kept to check that the ending music started with the scene.
        string output = s.Do("wait 0.5");
        Assert.Equal("EndingScene", Engine.CurrentScene);
        Assert.Contains("♪ bgm_ending", output);
        Assert.Equal("最後の敵は倒れた。", Find<TextMeshProUGUI>("TxtEndingText0").text);
        s.Do("wait 10");
        Assert.Equal("光は遠くへ消えた。", Find<TextMeshProUGUI>("TxtEndingText0").text);
        // The first tap plays only the exhaust sound; the breaking and poem sounds come with the
        // second tap, together with the fully shown footer.
        output = s.Do("screenTap", "screenTapOff", "wait 12");
        Assert.DoesNotContain("se_breaking", output);
        Assert.Contains("♪ se_exhaust", output);
        output = s.Do("screenTap", "screenTapOff", "wait 10");
        Assert.Contains("♪ se_breaking", output);
        Assert.Contains("♪ se_poem", output);
        Assert.Equal(1f, Find<CanvasGroup>("ObjFotterButton").alpha);
        s.Do("tapResultToTitle", "wait 0.5");
        Assert.Equal("TitleScene", Engine.CurrentScene);

        // A JP page that fills every row: page 1's lines again as rows 4-6.
        using var full = new Session(lang: "ja", seed: 1);
        // Copies the first page's lines under sub-numbers shifted by three; the run must print no
        // Exception within 13 seconds and still reach the same later text.
        new SqliteDatabase("MB.sqlite").ExecuteNonQuery("INSERT INTO M_EndingText SELECT Location, TextNo, TextSubNo + 3, EndingText FROM M_EndingText WHERE Location = 1 AND TextNo = 1");
        ThroughMidScene(GlobalData.SCENE_TYPE.SCENE_ENDING);
        Assert.DoesNotContain("Exception", full.Do("wait 13"));
        Assert.Equal("光は遠くへ消えた。", Find<TextMeshProUGUI>("TxtEndingText0").text);
    }

    [Fact]
    public void J27_TwoTapsToTheBigExplosion()
    {
        using var s = new Session(lang: "ja", seed: 1, scene: "MovieScene");
        // Two taps, with waits between them, bring up five fire explosion children.
        s.Do("tapScreen", "wait 2", "tapScreen", "wait 1.5");
        Assert.Equal(5, Children("ObjMovieFireExplosion"));
        string look = s.Do("wait 3", "look");
        // Requires six MovieZako entries in a row, each clashing with a number from 1 to 4.
        Assert.Matches(@"(MovieZako\d \{MovieClash [1-4]\}\s+){6}", look);
        Assert.Contains("SprtBlack alpha 0.60 tint 0", look);
        Assert.Contains("ObjExplosion {Explosion}", look);
        // Gathers every child of ObjCloud1 to ObjCloud3 so their x positions can be snapshotted
        // and compared after two more seconds; equal values mean the clouds have stopped.
        var clouds = Enumerable.Range(1, 3).SelectMany(i => GameObject.Find("ObjCloud" + i).transform.Cast<Transform>()).ToList();
        var stopped = clouds.Select(c => c.localPosition.x).ToList();
        s.Do("wait 2");
        Assert.Equal(stopped, clouds.Select(c => c.localPosition.x));
    }
}
