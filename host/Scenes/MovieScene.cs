/*
 * Builds the promotion movie scene around a MovieController, which gets the ground animator and
 * three cloud controllers set on it by field name, while the fire effect gets three explosion
 * prefabs the same way. The player's animator calls standByMoveAfter and attackStandByAfter once
 * its two run parameters turn true. Six zako sprites share one parent, and a black sprite starts
 * transparent. A tap anywhere reaches the controller's tapScreen.
 */
using UnityEngine;

// MovieScene: the promotion movie (two taps: stand-by, attack; explosions, blackout, big explosion).
static class MovieScene
{
    public static void Register()
    {
        Engine.RegisterScene("MovieScene", Build);
    }

    static void Build()
    {
        var main = Kit.Obj("ObjMain", null, true, typeof(MovieController)).GetComponent<MovieController>();

        var player = Kit.Obj("ObjPlayer", null, true, typeof(PlayerMovieAnimation), typeof(Animator)).GetComponent<Animator>();
        // Each pair gives the point in the clip where the event fires and the method it calls
        // there, here once MovieRunStandby is true.
        player.OnParam("MovieRunStandby", true, (1f, "standByMoveAfter"));
        player.OnParam("MovieRunAttackStandby", true, (0.8f, "attackStandByAfter"));

        var fire = Kit.Obj("ObjMovieFireExplosion", null, true, typeof(MovieFireEffectController)).GetComponent<MovieFireEffectController>();
        for (int level = 1; level <= 3; level++)
        {
            // The field name is built from the loop count, so the fields objExplosionLv1_Prfb to
            // objExplosionLv3_Prfb each get the prefab of their own level.
            Kit.Set(fire, "objExplosionLv" + level + "_Prfb", Explosion(level));
        }

        var zako = Kit.Obj("ObjMovieZako1");
        for (int i = 1; i <= 6; i++)
        {
            Kit.Obj("MovieZako" + i, zako, true, typeof(SpriteRenderer), typeof(Animator));
        }
        Kit.Obj("ObjExplosion", null, true, typeof(SpriteRenderer), typeof(Animator));
        // Alpha 0 keeps the screen uncovered until the blackout.
        Kit.Obj("SprtBlack", null, true, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
        Kit.Set(main, "groundAnimator", Kit.Obj("ObjGround", null, true, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>());
        for (int i = 1; i <= 3; i++)
        {
            // The clouds come from EndingScene's cloud builder without a parent; the result must
            // carry a CloudController, as GetComponent reads it here.
            Kit.Set(main, "cloudCtrl" + i, EndingScene.Clouds("ObjCloud" + i, null).GetComponent<CloudController>());
        }
        Kit.ScreenTap(main, "tapScreen");
    }

    // Explosion prefab: MovieExplosionController of that level over two particle systems.
    static GameObject Explosion(int level)
    {
        // One name serves as the prefab key, the root's name and the children's prefix: level 2
        // gives ObjMovieExplosionLv2 with ObjMovieExplosionLv2Fire and ObjMovieExplosionLv2Smoke.
        string name = "ObjMovieExplosionLv" + level;
        return Engine.Prefab(name, () =>
        {
            var root = Kit.Obj(name, null, true, typeof(MovieExplosionController));
            root.GetComponent<MovieExplosionController>().level = level;
            Kit.Obj(name + "Fire", root, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>().lifetimeFrames = 45;
            // Smoke lives 70 frames against the fire's 45, so it stays 25 frames longer.
            Kit.Obj(name + "Smoke", root, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>().lifetimeFrames = 70;
            return root;
        });
    }
}
