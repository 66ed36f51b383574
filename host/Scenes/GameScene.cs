/*
 * Registers the builder of GameScene, which creates every root of one stage with Kit in a fixed
 * order. First come utilities and the timing gauge, the tap manager and screen tap, a one-layer
 * cloud background, and the player with its animator callbacks. Then come enemies and effects, the
 * header and gauges, the caution, boss event, failure, result, continue, cut-in and tutorial
 * panels, and finally ObjGame. Objects built with active false start hidden. Buttons bind to a
 * controller's handler through Tap components, and Kit.Set writes values and the references the
 * filler must not resolve by name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// GameScene: one stage (intro, zako waves, boss, result, failure, continue, cut-in), its objects and animator events.
// Fields left empty here are filled by name by the host (objFooBar -> ObjFooBar, else a new child carrying the type).
static class GameScene
{
    public static void Register()
    {
        Engine.RegisterScene("GameScene", Build);
    }

    /// <summary>
    /// Adds one active child with an Image under parent for each name, in order.
    /// </summary>
    static void Images(GameObject parent, params string[] names)
    {
        foreach (var name in names)
        {
            Kit.Obj(name, parent, true, typeof(Image));
        }
    }

    static void Build()
    {
        // Created before ObjGame: SpriteChache and the gauge's Start must run before GameSceneController.Start.
        Kit.Obj("ObjUtil", null, true, typeof(CommonUtil), typeof(SpriteChache));
        Kit.Obj("ObjTimingGage", null, true, typeof(TimingGageController), typeof(CanvasGroup));
        var taps = Kit.Obj("ObjTapManager", null, true, typeof(GameTapManager)).GetComponent<GameTapManager>();
        // The screen area calls GameTapManager's screenTap or screenTapOff, one binding per
        // command.
        Kit.ScreenTap(taps, "screenTap", "screenTapOff");

        var backGround = Kit.Obj("ObjStageBackGround", null, true, typeof(BackGroundController));
        var layer = Kit.Obj("ObjCloud1", backGround, true, typeof(CloudController));
        var ctrl = layer.GetComponent<CloudController>();
        // One layer with two sprites at x = 2 and -2 and speed 60, where EndingScene.Clouds uses
        // three sprites at speed 30. objCloud gets a one-element array.
        ctrl.cloud = new[] { Kit.Obj("SprtCloud1", layer, true, typeof(SpriteRenderer)), Kit.Obj("SprtCloud2", layer, true, typeof(SpriteRenderer)) };
        ctrl.cloud[0].transform.localPosition = new Vector3(2f, 0f, 0f);
        ctrl.cloud[1].transform.localPosition = new Vector3(-2f, 0f, 0f);
        ctrl.moveSpeed = 60f;
        Kit.Set(backGround.GetComponent<BackGroundController>(), "objCloud", new[] { layer });

        // The rider: intro -> standbyAfter; ready pose (Attack 9); jump (Attack 1-3, ToAttack) -> explosion, clash;
        // landing, failed, revival and winning clips each call back at their end.
        var player = Kit.Obj("ObjPlayer", null, true, typeof(Animator), typeof(PlayerAnimation));
        var rider = player.GetComponent<Animator>();
        Kit.Set(player.GetComponent<PlayerAnimation>(), "animator", rider);
        // standbyAfter follows 1.5 s after the start, with no parameter needed.
        rider.OnStart((1.5f, "standbyAfter"));
        // Matches Attack when it is set to the value 9, the ready pose, rather than to true.
        rider.OnParam("Attack", 9, (0.3f, "attackStandbyAfter"));
        // The condition reads Attack when ToAttack turns true. Attack 2 queues startFireEffect at
        // 0.2 s and startClash at 0.3 s, while Attack 9, or an Attack that is not an int, fails
        // the 1 to 3 range.
        rider.OnParam("ToAttack", true, a => a.GetParam("Attack") is int n && n >= 1 && n <= 3, (0.2f, "startFireEffect"), (0.3f, "startClash"));
        rider.OnParam("LandingNow", true, (0.3f, "landingAfter"));
        rider.OnParam("Failed", true, (1.0f, "failedAfter"));
        rider.OnParam("Revival", true, (0.8f, "revivalSlideAfter"));
        rider.OnParam("Winning", true, (1.0f, "winningAfter"));

        // These controllers get no children here; their empty fields are left to the filler.
        Kit.Obj("ObjZakoBack", null, true, typeof(ZakoBackController));
        Kit.Obj("ObjZakoFront", null, true, typeof(ZakoFrontController));
        Kit.Obj("ObjBoss", null, true, typeof(BossController));
        var fire = Kit.Obj("ObjFireEffect", null, true, typeof(FireEffectController)).GetComponent<FireEffectController>();
        for (int level = 1; level <= 3; level++)
        {
            // Sets objExplosionLv1_Prfb to objExplosionLv3_Prfb. Because they are non-null, the
            // filler, which fills only empty fields, leaves them as they are.
            Kit.Set(fire, "objExplosionLv" + level + "_Prfb", Prefabs.Explosion(level));
        }

        var header = Kit.Obj("ObjHeader", null, true, typeof(HeaderController), typeof(CanvasGroup));
        Kit.Obj("ObjScore", header, true, typeof(ScoreController));
        Kit.Obj("ObjRemainingZako", header, true, typeof(RemainingZakoController), typeof(CanvasGroup));
        // A plain holder. The three gauge images below have fixed names, so a field named
        // imgBossHpGage would resolve to ImgBossHpGage.
        var bossHp = Kit.Obj("ObjBossHp", null, true);
        Images(bossHp, "ImgBossHpGage", "ImgBossHpDamageGage", "ImgBossHpDamageGageInner");
        Kit.Obj("ObjAppearBoss", null, true, typeof(AppearBossController));
        Kit.Obj("ObjAttackRank", null, true, typeof(AttackRankController), typeof(Animator)).GetComponent<Animator>()
            .OnParam("DispAttackRank", true, (0.6f, "dispAfter"));

        // Starts inactive, so neither look nor help shows it or its images until it is activated.
        var caution = Kit.Obj("ObjCaution", null, false, typeof(CautionController), typeof(Animator));
        Images(caution, "ImgCautionLineInner1", "ImgCautionLineInner2");
        Kit.Set(caution.GetComponent<CautionController>(), "animator", caution.GetComponent<Animator>());
        // Two callbacks on one parameter: playCautionSE at 0.1 s, then dispCationAfter at 1.5 s.
        caution.GetComponent<Animator>().OnParam("DispCaution", true, (0.1f, "playCautionSE"), (1.5f, "dispCationAfter"));

        var bossEvent = Kit.Obj("ObjBossEvent", null, false, typeof(BossEventController));
        // The boss name text sits inside the bust-up image, and the event text sits inside the
        // speech image with its Animator.
        Kit.Obj("TxtEventBossNm", Kit.Obj("ImgBossEventBustUp", bossEvent, true, typeof(Image), typeof(CanvasGroup)), true, typeof(TextMeshProUGUI));
        Kit.Obj("TxtEvent", Kit.Obj("ImgFukidashi", bossEvent, true, typeof(Image), typeof(Animator)), true, typeof(TextMeshProUGUI));

        // PnlFailed starts hidden, holding its five images.
        Images(Kit.Obj("PnlFailed", null, false, typeof(FailedController)), "ImgFailedText", "ImgFailedComma1", "ImgFailedComma2", "ImgFailedComma3", "TxtPleaseTapScreen");
        BuildResult(taps);

        var alert = Kit.Obj("ObjContinueAlert", null, false, typeof(ContinueAlertController), typeof(Animator));
        var alertCtrl = alert.GetComponent<ContinueAlertController>();
        alert.GetComponent<Animator>().OnParam("MovieWait", true, (1.0f, "movieWaitProgressFullAfter"));
        // The question is inside the frame, so it hides with it while the ad's wait gauge shows.
        var frame = Kit.Obj("ImgAlertFrame", alert, true, typeof(Image));
        Kit.Obj("TxtAnnounce", frame, true, typeof(TextMeshProUGUI));
        // These buttons call ContinueAlertController directly, not the tap manager.
        Kit.Button("BtnContinueYes", frame, true, alertCtrl, "tapContinueYes");
        Kit.Button("BtnContinueNo", frame, true, alertCtrl, "tapContinueNo");
        // The wait gauge's holder starts inactive inside the alert.
        Images(Kit.Obj("ObjMovieWait", alert, false), "ImgMovieWaitGage");

        var cutIn = Kit.Obj("ObjCutIn", null, false, typeof(CutInController));
        var cutInEffect = Kit.Obj("ObjCutInEffect", cutIn, true, typeof(CanvasGroup));
        Kit.Obj("ImgCutInEffect", cutInEffect, true, typeof(Image), typeof(Animator));
        Images(cutInEffect, "ImgCutInPlayer");
        // BtnPush gets two bindings without a number, tapPush and tapOffPush, both on
        // CutInController.
        Kit.Tap(Kit.Obj("BtnPush", cutIn, true, typeof(Button), typeof(Image)), cutIn.GetComponent<CutInController>(), null, "tapPush", "tapOffPush");

        // The tutorial has its own demo gauge; its fields must not reach the game's ObjTimingGage.
        var tutorial = Kit.Obj("ObjTutorial", null, false, typeof(TutorialController));
        var tutorialCtrl = tutorial.GetComponent<TutorialController>();
        Kit.Obj("ImgTutorialFrame", tutorial, true, typeof(Image), typeof(CanvasGroup));
        Kit.Button("BtnTutorialNext", tutorial, true, tutorialCtrl, "tutorialNext");
        Kit.Button("BtnTutorialClose", tutorial, true, tutorialCtrl, "closeThis");
        Images(Kit.Obj("ObjTutorialHand", tutorial, false), "ImgTutorialHandShadow", "ImgTutorialHand", "ImgTutorialTapEffect");
        var demoGage = Kit.Obj("ObjTutorialTimingGage", tutorial, false, typeof(CanvasGroup));
        // Set explicitly because the filler's name table would otherwise map a field named
        // objTimingGage to the game's ObjTimingGage.
        Kit.Set(tutorialCtrl, "objTimingGage", demoGage);
        foreach (var part in new[] { "Frame", "", "Rank0", "Rank1", "Rank2", "Rank3" })
        {
            // The parts give imgTimingGageFrame, imgTimingGage and imgTimingGageRank0 to
            // imgTimingGageRank3. Each points at the ImgTutorialTimingGage object with the same
            // suffix under the demo gauge.
            Kit.Set(tutorialCtrl, "imgTimingGage" + part, Kit.Obj("ImgTutorialTimingGage" + part, demoGage, true, typeof(Image)).GetComponent<Image>());
        }

        // The last root built, after the utilities and gauge noted at the top. Four components
        // share this one object.
        Kit.Obj("ObjGame", null, true, typeof(LocalGameData), typeof(DataController), typeof(MainTransaction), typeof(GameSceneController));
    }

    // Result panel: background -> score, wanted poster -> bounty, score-up, winning poem, footer buttons.
    static void BuildResult(GameTapManager taps)
    {
        // The whole panel starts hidden, while its children keep their own active flags for when
        // it shows.
        var result = Kit.Obj("PnlResult", null, false, typeof(ResultController));
        // Setting IsDisp to true queues dispResultBackGroundAfter after 1 s.
        Kit.Obj("ImgResultBackGround", result, true, typeof(Image), typeof(Animator), typeof(AnimationController)).GetComponent<Animator>()
            .OnParam("IsDisp", true, (1.0f, "dispResultBackGroundAfter"));
        Kit.Obj("SprtBackGround", result, true, typeof(SpriteRenderer));
        // Five digit images, where N marks each one's position from left to right.
        Images(Kit.Obj("ObjResultScore", result, true), "ImgResultScoreN____", "ImgResultScore_N___", "ImgResultScore__N__", "ImgResultScore___N_", "ImgResultScore____N");

        // ObjWanted starts inactive under the panel; its IsDisp calls dispWantedAfter after 0.8 s.
        var wanted = Kit.Obj("ObjWanted", result, false, typeof(Animator), typeof(AnimationController));
        wanted.GetComponent<Animator>().OnParam("IsDisp", true, (0.8f, "dispWantedAfter"));
        Images(wanted, "ImgResultBossWanted", "ImgResultBossWantedBustUp", "ImgResultBossWantedBlackMark");
        Images(Kit.Obj("ObjResultBossScore", wanted, false, typeof(CanvasGroup)), "ImgResultBossScoreN____", "ImgResultBossScore_N___", "ImgResultBossScore__N__", "ImgResultBossScore___N_", "ImgResultBossScore____N");

        Images(Kit.Obj("ObjScoreUp", result, false, typeof(CanvasGroup)), "ImgScoreUpText");
        // Kit.Button returns the button object, so ImgScoreUpMovie becomes its child.
        Images(Kit.Button("BtnScoreUpMovie", result, false, taps, "tapScoreUpMovie"), "ImgScoreUpMovie");

        // Splash clip -> poem; poem clip -> SE, then the footer. Only ResultPoemController receives dispResultPoemAfter.
        var poem = Kit.Obj("ObjResultPoem", result, true, typeof(ResultPoemController), typeof(Animator));
        var poemAnim = poem.GetComponent<Animator>();
        Kit.Set(poem.GetComponent<ResultPoemController>(), "animator", poemAnim);
        poemAnim.OnParam("DispSplash", true, (0.6f, "dispResultPoemSplashAfter"));
        // playPoemSe at 0.2 s, then dispResultPoemAfter at 1 s.
        poemAnim.OnParam("DispPoem", true, (0.2f, "playPoemSe"), (1.0f, "dispResultPoemAfter"));
        Images(poem, "ImgResultPoemInner", "ImgResultPoemMask", "ImgResultPoemEffect");
        Kit.Obj("TxtPeomText", Kit.Obj("ObjPoemText", poem, false, typeof(CanvasGroup)), true, typeof(TextMeshProUGUI));

        var footer = Kit.Obj("ObjResultFotterButton", result, true, typeof(CanvasGroup));
        // All four footer buttons start inactive, and only BtnResultToTitle also carries an
        // Animator.
        Kit.Button("BtnResultToTitle", footer, false, taps, "tapResultToTitle").AddComponent<Animator>();
        Kit.Button("BtnResultShare", footer, false, taps, "tapShare");
        Kit.Button("BtnResultRestart", footer, false, taps, "tapResultRestart");
        Kit.Button("BtnResultToEnding", footer, false, taps, "tapResultToEnding");
        // Both the announce holder and its text start inactive.
        Kit.Obj("TxtStageOpenAnnounce", Kit.Obj("ObjStageUnlockAnnounce", result, false, typeof(Animator)), false, typeof(TextMeshProUGUI));
    }
}
