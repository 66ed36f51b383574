// The one place that registers every scene and prefab builder with the engine.
static class Scenes
{
    public static void Register()
    {
        TitleScene.Register();
        MidScene.Register();
        GameScene.Register();
        EndingScene.Register();
        MovieScene.Register();
        Prefabs.Register();
    }
}
