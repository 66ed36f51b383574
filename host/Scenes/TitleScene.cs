using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// TitleScene: the objects the code looks up or that need more than the filler gives, their start state,
// array lengths (sized from the data as the scene matched it) and animator events. The filler adds the rest.
static class TitleScene
{
    public static void Register()
    {
        Engine.RegisterScene("TitleScene", Build);
    }

    static void Build()
    {
        Kit.Taps = new[] { "tapGameStart", "tapAlbum", "tapReview", "tapJudgement", "tapLanguageSetting", "tapStage", "tapStageUnlock",
            "tapReturnByStageSelect", "tapReturnByAlbum", "tapOk", "tapYes", "tapNo", "tapCharaButton" };
        var manager = Kit.Obj("ObjTitleManager", null, true, typeof(TitleSceneManager), typeof(ScoreUpManager));
        Kit.Obj("ImgJudgementText", manager, true, typeof(Image), typeof(Animator));
        Kit.Obj("ObjTapManager", null, true, typeof(TitleTapManager));
        Kit.Obj("ObjUtil", null, true, typeof(CommonUtil), typeof(SpriteChache));
        Kit.Obj("CrispBanner", null, true, typeof(CrispBannerController));
        Kit.Set(Kit.Obj("ObjTotalScore", null, true, typeof(TotalScoreController)).GetComponent<TotalScoreController>(), "imgTotalScoreNum", new Image[7]);

        // Active at load so its Start runs, parked off-screen where hiddenThis leaves it.
        var stageSelect = Kit.Obj("PnlStageSelect", null, true, typeof(StageSelectController));
        stageSelect.transform.position = new Vector2(500f, 0f);
        var select = stageSelect.GetComponent<StageSelectController>();
        Kit.Set(select, "objTitleMngr", manager);
        Kit.Obj("ImgUnlockFlash", stageSelect, false, typeof(Image));
        Kit.Obj("ImgOverGround", stageSelect, false, typeof(Image));
        for (int stage = 1; stage <= 3; stage++)
        {
            Kit.Obj("ObjLock" + stage, stageSelect, true, typeof(Image), typeof(Animator));
            int bosses = new MBossAccess().selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_STAGE, stage).Count;
            Kit.Set(select, "imgStage" + "ABC"[stage - 1] + "_Boss", new Image[bosses]);
        }
        foreach (var stage in new[] { "B", "C" })
        {
            var term = Kit.Obj("ObjOpenTermStage" + (stage == "B" ? 2 : 3), stageSelect);
            Kit.Set(select, "imgStage" + stage + "_UnlockScoreNum", Enumerable.Range(0, 6)
                .Select(i => Kit.Obj("ImgStage" + stage + "_UnlockScoreNum" + i, term, true, typeof(Image)).GetComponent<Image>()).ToArray());
        }
        Kit.Obj("TxtScoreUpAnnounceStgA", Kit.Obj("ObjScoreUpAnnounceA", stageSelect), true, typeof(TextMeshProUGUI));
        Kit.Obj("TxtScoreUpAnnounceStgB", Kit.Obj("ObjScoreUpAnnounceB", stageSelect), true, typeof(TextMeshProUGUI));

        // One button per M_Album row, button i showing entry i.
        var album = Kit.Obj("PnlAlbum", null, false, typeof(AlbumController));
        var content = Kit.Obj("Content", album);
        int entries = new MAlbumAccess().selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_ALL).Count;
        Kit.Set(album.GetComponent<AlbumController>(), "btnAlbumChara", Enumerable.Range(1, entries).Select(i =>
        {
            var button = Kit.Obj("BtnAlbumChara" + i, content, true, typeof(Button), typeof(Image), typeof(AlbumCharaButtonData));
            button.GetComponent<AlbumCharaButtonData>().buttonIdx = i;
            return button.GetComponent<Button>();
        }).ToArray());
        Kit.Set(album.GetComponent<AlbumController>(), "spriteBike", new Sprite[Math.Max(entries, 3)]);

        var alert = Kit.Obj("ObjAlert", null, false, typeof(AlertController));
        Kit.Set(alert.GetComponent<AlertController>(), "objTitleMngr", manager);
        Kit.Obj("ImgAlertFrame", alert, true, typeof(Image), typeof(CanvasGroup));
        Kit.Obj("BtnOk", Kit.Obj("ObjAlertButtonPtn1", alert), true, typeof(Button), typeof(Image));
        var yesNo = Kit.Obj("ObjAlertButtonPtn2", alert);
        Kit.Obj("BtnYes", yesNo, true, typeof(Button), typeof(Image));
        Kit.Obj("BtnNo", yesNo, true, typeof(Button), typeof(Image));

        Kit.Obj("ObjLanguageChangeProgress", null, false, typeof(Image), typeof(Animator), typeof(AnimationController)).GetComponent<Animator>()
            .OnParam("LanguageChangeNow", true, (1f, "languageChangeAfter"));
        var interstitial = Kit.Obj("ObjInterstitial", null, false, typeof(Image), typeof(Animator), typeof(InterStitialController)).GetComponent<Animator>();
        Kit.Set(interstitial.GetComponent<InterStitialController>(), "animator", interstitial);
        interstitial.OnParam("IsDisp", true, (0.1f, "playInterstitialSE"), (1f, "dispInterStitial"));
    }
}
