/*
 * Builds the title scene by hand: a manager and a tap manager, then the stage select, album,
 * alert, language-progress and interstitial groups, each wired so a tap reaches a named method on
 * TitleTapManager or on the group's own controller. Array fields are sized from master data at
 * build time, with boss images per stage from MBossAccess and album buttons from MAlbumAccess. The
 * stage select starts active, while the album, alert, language progress and interstitial start
 * hidden.
 */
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
        // This object parents the language buttons and the ad toggle, and the stage select and the
        // alert both get it as objTitleMngr.
        var manager = Kit.Obj("ObjTitleManager", null, true, typeof(TitleSceneManager), typeof(ScoreUpManager));
        var taps = Kit.Obj("ObjTapManager", null, true, typeof(TitleTapManager)).GetComponent<TitleTapManager>();
        // The title's buttons; the judgement button holds the flashing text.
        Kit.Button("BtnGameStart", null, true, taps, "tapGameStart");
        Kit.Button("BtnAlbum", null, true, taps, "tapAlbum");
        Kit.Button("BtnReview", null, true, taps, "tapReview");
        // Kit.Button returns the button object, which here becomes the parent of the flashing
        // text.
        Kit.Obj("ImgJudgementText", Kit.Button("BtnJudgement", null, true, taps, "tapJudgement"), true, typeof(Image), typeof(Animator));
        // The arguments 1 and 2 match GlobalData.LOCALIZE, where JP is 1 and US is 2.
        Kit.Button("BtnLanguageJP", manager, true, taps, "tapLanguageSetting", 1);
        Kit.Button("BtnLanguageUS", manager, true, taps, "tapLanguageSetting", 2);
        // The ad toggle starts switched on.
        Kit.Tap(Kit.Obj("TglAdSetting", manager, true, typeof(Toggle), typeof(Image)), manager.GetComponent<TitleSceneManager>(), null, "changeAdSettingToggle")
            .GetComponent<Toggle>().isOn = true;
        Kit.Obj("ObjUtil", null, true, typeof(CommonUtil), typeof(SpriteChache));
        Kit.Obj("CrispBanner", null, true, typeof(CrispBannerController));
        // Seven empty image slots hold the total score's digits.
        Kit.Set(Kit.Obj("ObjTotalScore", null, true, typeof(TotalScoreController)).GetComponent<TotalScoreController>(), "imgTotalScoreNum", new Image[7]);

        // Active at load so its Start runs, parked off-screen where hiddenThis leaves it.
        var stageSelect = Kit.Obj("PnlStageSelect", null, true, typeof(StageSelectController));
        stageSelect.transform.position = new Vector2(500f, 0f);
        var select = stageSelect.GetComponent<StageSelectController>();
        Kit.Set(select, "objTitleMngr", manager);
        // Both of these start inactive inside the otherwise active panel.
        Kit.Obj("ImgUnlockFlash", stageSelect, false, typeof(Image));
        Kit.Obj("ImgOverGround", stageSelect, false, typeof(Image));
        Kit.Button("BtnClose", stageSelect, true, taps, "tapReturnByStageSelect");
        // The arguments are stage numbers, 2 and 3, as in GlobalData.Difficulty; stage 1 has no
        // unlock button.
        Kit.Button("BtnUnlockStageB", stageSelect, true, taps, "tapStageUnlock", 2);
        Kit.Button("BtnUnlockStageC", stageSelect, true, taps, "tapStageUnlock", 3);
        for (int stage = 1; stage <= 3; stage++)
        {
            Kit.Button("BtnStage" + stage, stageSelect, true, taps, "tapStage", stage);
            Kit.Obj("ObjLock" + stage, stageSelect, true, typeof(Image), typeof(Animator));
            // One image slot per boss row of the stage: for stage 2, "ABC"[1] gives 'B', so the
            // field is imgStageB_Boss, sized by stage 2's row count.
            int bosses = new MBossAccess().selectData(MBossAccess.SELECT_PATERN.M_BOSS_SELECT_BY_STAGE, stage).Count;
            Kit.Set(select, "imgStage" + "ABC"[stage - 1] + "_Boss", new Image[bosses]);
        }
        foreach (var stage in new[] { "B", "C" })
        {
            // Stage B's conditions sit under ObjOpenTermStage2 and C's under ObjOpenTermStage3,
            // each with six digit images numbered 0 to 5.
            var term = Kit.Obj("ObjOpenTermStage" + (stage == "B" ? 2 : 3), stageSelect);
            Kit.Set(select, "imgStage" + stage + "_UnlockScoreNum", Enumerable.Range(0, 6)
                .Select(i => Kit.Obj("ImgStage" + stage + "_UnlockScoreNum" + i, term, true, typeof(Image)).GetComponent<Image>()).ToArray());
        }
        Kit.Obj("TxtScoreUpAnnounceStgA", Kit.Obj("ObjScoreUpAnnounceA", stageSelect), true, typeof(TextMeshProUGUI));
        Kit.Obj("TxtScoreUpAnnounceStgB", Kit.Obj("ObjScoreUpAnnounceB", stageSelect), true, typeof(TextMeshProUGUI));

        // One button per M_Album row, button i showing entry i.
        var album = Kit.Obj("PnlAlbum", null, false, typeof(AlbumController));
        Kit.Button("BtnAlbumReturn", album, true, taps, "tapReturnByAlbum");
        var content = Kit.Obj("Content", album);
        int entries = new MAlbumAccess().selectData(MAlbumAccess.SELECT_PATERN.M_ALBUM_SELECT_ALL).Count;
        // Range starts at 1, so the buttons are numbered from 1; with no album rows the array is
        // empty.
        Kit.Set(album.GetComponent<AlbumController>(), "btnAlbumChara", Enumerable.Range(1, entries).Select(i =>
        {
            var button = Kit.Obj("BtnAlbumChara" + i, content, true, typeof(Button), typeof(Image), typeof(AlbumCharaButtonData));
            // buttonIdx is 1-based, the same number as in the button's name.
            button.GetComponent<AlbumCharaButtonData>().buttonIdx = i;
            Kit.Tap(button, button.GetComponent<AlbumCharaButtonData>(), null, "tapCharaButton");
            return button.GetComponent<Button>();
        }).ToArray());
        // The sprite array is never shorter than 3: 2 entries still give 3 slots, while 10 give
        // 10.
        Kit.Set(album.GetComponent<AlbumController>(), "spriteBike", new Sprite[Math.Max(entries, 3)]);

        var alert = Kit.Obj("ObjAlert", null, false, typeof(AlertController));
        var alertCtrl = alert.GetComponent<AlertController>();
        Kit.Set(alertCtrl, "objTitleMngr", manager);
        Kit.Obj("ImgAlertFrame", alert, true, typeof(Image), typeof(CanvasGroup));
        // Layout 1 holds only OK, while layout 2 holds Yes and No, and all three report to the
        // alert's controller.
        Kit.Button("BtnOk", Kit.Obj("ObjAlertButtonPtn1", alert), true, alertCtrl, "tapOk");
        var yesNo = Kit.Obj("ObjAlertButtonPtn2", alert);
        Kit.Button("BtnYes", yesNo, true, alertCtrl, "tapYes");
        Kit.Button("BtnNo", yesNo, true, alertCtrl, "tapNo");

        Kit.Obj("ObjLanguageChangeProgress", null, false, typeof(Image), typeof(Animator), typeof(AnimationController)).GetComponent<Animator>()
            .OnParam("LanguageChangeNow", true, (1f, "languageChangeAfter"));
        var interstitial = Kit.Obj("ObjInterstitial", null, false, typeof(Image), typeof(Animator), typeof(InterStitialController)).GetComponent<Animator>();
        Kit.Set(interstitial.GetComponent<InterStitialController>(), "animator", interstitial);
        // When IsDisp turns true, the sound call comes at 0.1, before dispInterStitial at 1.
        interstitial.OnParam("IsDisp", true, (0.1f, "playInterstitialSE"), (1f, "dispInterStitial"));
    }
}
