using UnityEngine;

// The game's prefabs as builders: front and back zako, the bosses and the explosion, with their animator events.
static class Prefabs
{
    public static void Register()
    {
        foreach (var type in new[] { "A", "B", "C" })
        {
            Engine.RegisterPrefab("Prefabs/Zako/ObjZako" + type, () => Zako("ObjZako" + type));
            Engine.RegisterPrefab("Prefabs/BackZako/ObjBackZako" + type, () => BackZako("ObjBackZako" + type));
        }
        for (int no = 1; no <= 8; no++)
        {
            var name = "ObjBoss" + no;
            Engine.RegisterPrefab("Prefabs/Boss/" + name, () => Boss(name));
        }
        Engine.RegisterPrefab("Prefabs/Boss/ObjBoss1x", () => Boss("ObjBoss1x"));
    }

    // Handle for the serialized explosion prefab fields (objExplosionLv1_Prfb..Lv3): level 3 calls back at frame 30,
    // so its particles live 40 frames; levels 1 and 2 call back at frame 100.
    public static GameObject Explosion(int level)
    {
        return Engine.Prefab("ObjExplosionLv" + level, () =>
        {
            var root = new GameObject("ObjExplosionLv" + level);
            root.AddComponent<ExplosionController>().level = level;
            for (int i = 1; i <= 2; i++)
            {
                var child = Kit.Obj("ParticleExplosion" + i, root, true, typeof(ParticleSystem));
                child.GetComponent<ParticleSystem>().lifetimeFrames = level == 3 ? 40 : 110;
            }
            return root;
        });
    }

    // Entry clip ends in run; each clash clip (Clash 1-4) ends by destroying the zako.
    static GameObject Zako(string name)
    {
        var root = Kit.Obj(name, null, true, typeof(ZakoObjectData), typeof(ZakoController), typeof(Animator), typeof(ZakoAnimation));
        Kit.Obj("SprtZakoShadow", root, true, typeof(SpriteRenderer));
        Kit.Obj("SprtZakoBody", root, true, typeof(SpriteRenderer));
        var anim = root.GetComponent<Animator>();
        Kit.Set(root.GetComponent<ZakoAnimation>(), "animator", anim);
        anim.OnStart((0.3f, "changeToRun"));
        for (int clash = 1; clash <= 4; clash++)
        {
            anim.OnParam("Clash", clash, (0.4f, "destroyThis"));
        }
        return root;
    }

    static GameObject BackZako(string name)
    {
        var root = Kit.Obj(name, null, true, typeof(BackZakoObjectData), typeof(ZakoController), typeof(Animator), typeof(AnimationController));
        Kit.Obj("SprtBackZakoShadow", root, true, typeof(SpriteRenderer));
        Kit.Obj("SprtBackZakoBody", root, true, typeof(SpriteRenderer));
        root.GetComponent<Animator>().OnParam("Fade", true, (0.3f, "backZakoAppearAfter"));
        return root;
    }

    // Entry (descend) clip -> appearAfter; damage clip -> changeToRun; clash clip -> clashAfter.
    static GameObject Boss(string name)
    {
        var root = Kit.Obj(name, null, true, typeof(Animator), typeof(BossAnimation));
        Kit.Obj("SprtBoss", root, true, typeof(SpriteRenderer));
        var anim = root.GetComponent<Animator>();
        Kit.Set(root.GetComponent<BossAnimation>(), "animator", anim);
        anim.OnStart((1.0f, "appearAfter"));
        anim.OnParam("DamageNow", true, (0.3f, "changeToRun"));
        anim.OnParam("IsClash", true, (1.0f, "clashAfter"));
        return root;
    }
}
