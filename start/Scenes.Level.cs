// Scenes 3 (level mode) and 5 (fly mode).
public static partial class Scenes
{
    static void BuildLevelMode() { }
    static void BuildFly() { }
}
