/*
 * Registers a builder for EndingScene. The builder creates the scene's manager, tap manager and
 * utility objects, a background with three cloud layers, and the ending player and thank-you
 * objects, whose animators call back after set delays. It also creates a timing gauge, two footer
 * buttons, a whole-screen tap area and six-slot ending text, then sets the timings an inspector
 * would hold.
 */
using TMPro;
using UnityEngine;

// EndingScene: the ending text pages, the finishing tap, the thank-you and the footer buttons.
static class EndingScene
{
    public static void Register()
    {
        Engine.RegisterScene("EndingScene", Build);
    }

    static void Build()
    {
        Kit.Set(Kit.Obj("ObjGame", null, true, typeof(EndingSceneManager)).GetComponent<EndingSceneManager>(), "dispBlackGroundTweenTime", 1f);
        var taps = Kit.Obj("ObjTapManager", null, true, typeof(EndingTapManager)).GetComponent<EndingTapManager>();
        Kit.Obj("ObjUtil", null, true, typeof(CommonUtil));

        var bg = Kit.Obj("ObjStageBackGround", null, true, typeof(BackGroundController));
        // Black at 0.75 alpha; look prints it as " alpha 0.75 tint 0".
        Kit.Obj("SprtBlackGround", bg, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0.75f);
        Kit.Set(bg.GetComponent<BackGroundController>(), "objCloud", new[] { Clouds("ObjCloud1", bg), Clouds("ObjCloud2", bg), Clouds("ObjCloud3", bg) });
        Kit.Set(bg.GetComponent<BackGroundController>(), "bgChangeTweenTime", 2f);

        var player = Animated("ObjEndingPlayer", typeof(PlayerAnimation));
        // When StandBy is set to true, endingStandbyAfter follows after 1 second. Each pair is a
        // delay in seconds and a handler name, as in GameScene's rider table.
        player.OnParam("StandBy", true, (1f, "endingStandbyAfter"));
        player.OnParam("Winning", true, (1.5f, "endingWinningAfter"));
        var thankYou = Animated("ObjThankYou", typeof(ThankYouController));
        thankYou.OnParam("DispThankYouSplash", true, (1f, "dispThankYouSplashAfter"));
        // Two callbacks on one parameter, in delay order: the sound at 0.3 s, then
        // dispThankYouAfter at 1.5 s.
        thankYou.OnParam("DispThankYou", true, (0.3f, "playThankYouSE"), (1.5f, "dispThankYouAfter"));

        Kit.Obj("ObjEndingTimingGage", null, true, typeof(EndingTimingGageController), typeof(CanvasGroup));
        var footer = Kit.Obj("ObjFotterButton", null, true, typeof(CanvasGroup));
        Kit.Button("BtnShare", footer, true, taps, "tapShare");
        Kit.Button("BtnResultToTitle", footer, true, taps, "tapResultToTitle");
        // One area with two bindings, so the commands screenTap and screenTapOff each pick one of
        // them.
        Kit.ScreenTap(taps, "screenTap", "screenTapOff");

        var text = Kit.Obj("ObjEndingText", null, true, typeof(EndingTextController), typeof(CanvasGroup)).GetComponent<EndingTextController>();
        // Six empty slots. Filler fills empty slots of a serialized array by name, so
        // txtEndingText yields TxtEndingText0 to TxtEndingText5. Each is created under
        // ObjEndingText with a TextMeshProUGUI when no object of that name exists.
        Kit.Set(text, "txtEndingText", new TextMeshProUGUI[6]);
        Kit.Set(text, "textDispFadeTime", 1f);
        Kit.Set(text, "textDelayTime", 0.3f);
        Kit.Set(text, "textHiddenFadeTime", 1f);
        Kit.Set(text, "textHiddenAfterDispTime", 3f);
        Kit.Set(text, "textAllDispTime", 5f);
    }

    // An object with the given component and an Animator, the component's "animator" field pointing at it.
    static Animator Animated(string name, System.Type type)
    {
        var go = Kit.Obj(name, null, true, type, typeof(Animator));
        Kit.Set(go.GetComponent(type), "animator", go.GetComponent<Animator>());
        return go.GetComponent<Animator>();
    }

    // A cloud layer: CloudController with three cloud sprites, right to left (also used by MovieScene).
    public static GameObject Clouds(string name, GameObject parent)
    {
        var layer = Kit.Obj(name, parent, true, typeof(CloudController));
        var clouds = new GameObject[3];
        for (int i = 0; i < clouds.Length; i++)
        {
            clouds[i] = Kit.Obj(name + "Cloud" + i, layer, true, typeof(SpriteRenderer));
            // x is 5, 0 and -5 for i = 0, 1 and 2, so the first layer's sprites ObjCloud1Cloud0 to
            // ObjCloud1Cloud2 run right to left.
            clouds[i].transform.localPosition = new Vector3(5f - 5f * i, 0f, 0f);
        }
        var ctrl = layer.GetComponent<CloudController>();
        ctrl.cloud = clouds;
        ctrl.moveSpeed = 30f;
        return layer;
    }
}
