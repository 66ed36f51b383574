using UnityEngine;
using UnityEngine.UI;

// MidScene: the loading screen between the title, the game and the ending (tips, gauge, "please tap").
static class MidScene
{
    public static void Register()
    {
        Engine.RegisterScene("MidScene", Build);
    }

    static void Build()
    {
        var manager = Kit.Obj("ObjMidManager", null, true, typeof(MiddleSceneManager)).GetComponent<MiddleSceneManager>();
        var loading = Kit.Obj("ObjLoading");
        Kit.Obj("ImgLoadingGageBase", loading, true, typeof(Image));
        Kit.Obj("ImgLoadingGage", loading, true, typeof(Image));
        Kit.Obj("PnlTips", null, true, typeof(TipsController));
        Kit.Obj("TxtPleaseTapScreen", null, true, typeof(Image));
        Kit.Obj("ObjGround", null, true, typeof(Animator));
        Kit.ScreenTap(manager, "toNextScene");
    }
}
