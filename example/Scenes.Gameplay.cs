static partial class Scenes
{
    static void GameplayScene()
    {
    }
}
