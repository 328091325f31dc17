// Scene 1 "Menu": the 3-D stage that the menu screens turn.
public static partial class Scenes
{
    static void BuildMenu()
    {
        // The stage camera plays the turn clips (Camera_Turn_Up/Left/Right...) before a page opens.
        Spawn("Start/sceneCamera", "Animation", "Camera");
        Spawn("Start", "StartSceneCtrl");
    }
}
