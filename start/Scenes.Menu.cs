// Scene 1 "Menu": the 3-D stage that the menu screens turn.
public static partial class Scenes
{
    static void BuildMenu()
    {
        Spawn("Start", "StartSceneCtrl");
    }
}
