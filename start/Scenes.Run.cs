// Scenes 2 (the run) and 4 (the loader between the menu and a run).
public static partial class Scenes
{
    static void BuildRun() { }
    static void BuildLoader2() { }
}
