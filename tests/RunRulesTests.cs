/*
 * Checks run rules on objects built by hand instead of a started run: a runner assembled from its
 * components, trigger boxes moved onto it, a track list and a spline. Runner wires the character,
 * running state and spline follower into a CharacterControl before Init. Meet and Swipe then drive
 * that control as the engine's triggers and touch input would. Death and obstacle outcomes are
 * read through GameEventDispatcher listeners, each removed again before the asserts run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Rules of the run (part 008): steering, the track, splines, deaths and obstacles.</summary>
public class RunRulesTests : GameTest
{
    // A runner as the run scene holds it: the character, its running state and its control.
    static CharacterControl Runner()
    {
        // The game controller, its tutorial manager and a camera tagged MainCamera are made first,
        // so they already exist when the runner is spawned and initialised.
        GameControl game = new GameObject("GameControl").AddComponent<GameControl>();
        game.tutorialManager = new GameObject("TutorialManager").AddComponent<TutorialManager>();
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        // Spawn only adds the four components; their references to each other are wired by hand
        // below, and Init is called only after that wiring.
        GameObject go = EngineHost.Spawn("Runner", typeof(Character), typeof(Running), typeof(SplineRun), typeof(CharacterControl));
        Character character = go.GetComponent<Character>();
        Running running = go.GetComponent<Running>();
        SplineRun splineRun = go.GetComponent<SplineRun>();
        CharacterControl ctrl = go.GetComponent<CharacterControl>();
        ctrl.character = character;
        ctrl.running = running;
        ctrl.splineRun = splineRun;
        // A fresh SwipeInfo gives the control an empty swipe record for the faked touches to fill.
        ctrl.swipe = new CharacterControl.SwipeInfo();
        ctrl.Init();
        // A CharacterController is added only when spawning did not already give one, so the
        // runner never carries two.
        if (go.GetComponent<CharacterController>() == null) go.AddComponent<CharacterController>();
        return ctrl;
    }

    // The object's trigger box put where the runner stands: the engine's trigger reaches the runner on the next frame.
    static void Meet(CharacterControl ctrl, GameObject thing)
    {
        // An existing box collider is reused, otherwise one is added; either way it becomes a
        // trigger.
        BoxCollider box = thing.GetComponent<BoxCollider>() ?? thing.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // Placing the box on the runner's position makes the overlap, and the single frame lets
        // the engine report it to the runner.
        thing.transform.position = ctrl.transform.position;
        Frames(1);
    }

    /// <summary>
    /// Fakes one sideways swipe: a touch begins at (360, 640) and moves dx pixels, each phase
    /// passed straight to HandleControls with no frame in between; a negative dx swipes left. The
    /// touches are cleared at the end so the next swipe starts fresh.
    /// </summary>
    static void Swipe(CharacterControl ctrl, float dx)
    {
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(360, 640) });
        ctrl.HandleControls();
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(360 + dx, 640) });
        ctrl.HandleControls();
        Input.SetTouches();
    }

    [Fact]
    public void SwipesMoveTheRunnerAcrossTheThreeLanesAndNoFurther()
    {
        CharacterControl ctrl = Runner();
        // Lanes run -1, 0 and 1 from the start lane 0: a second left swipe at -1 stays at -1, and
        // three right swipes from -1 stop at 1.
        Swipe(ctrl, -300);
        Assert.Equal(-1, ctrl.character.trackId);
        Swipe(ctrl, -300);
        Assert.Equal(-1, ctrl.character.trackId);
        Swipe(ctrl, 300);
        Swipe(ctrl, 300);
        Swipe(ctrl, 300);
        Assert.Equal(1, ctrl.character.trackId);
    }

    [Fact]
    public void FallingOffTheRoadIsAFallDeath()
    {
        CharacterControl ctrl = Runner();
        // Each death event's type is recorded; touching the DeathCollider-tagged edge must give
        // exactly one entry, of the fall type.
        var deaths = new List<DeathType>();
        OnGameEvent listener = (s, e) => deaths.Add(((CharacterGetDeathEvent)e).deathType);
        GameEventDispatcher.addListener(GameEvents.CHARACTER_GET_DEATH_EVT, listener);
        Meet(ctrl, new GameObject("Edge") { tag = "DeathCollider" });
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_GET_DEATH_EVT, listener);
        Assert.Equal(new[] { DeathType.掉落死亡 }, deaths);
    }

    static GameObject Obstacle(string name, TriggerType type)
    {
        // An Obstacle-tagged object whose ObstacleComponent has the given trigger type and the
        // hurting result.
        GameObject go = new GameObject(name) { tag = "Obstacle" };
        ObstacleComponent obstacle = go.AddComponent<ObstacleComponent>();
        obstacle.triggerType = type;
        obstacle.triggerResult = TriggerResult.角色受伤;
        return go;
    }

    [Fact]
    public void AJumpObstacleHurtsOnlyARunnerNotJumping()
    {
        CharacterControl ctrl = Runner();
        int hits = 0;
        OnGameEvent listener = (s, e) => hits++;
        GameEventDispatcher.addListener(GameEvents.CHARACTER_GET_OBSTACLE_EVT, listener);
        // With isJump set, the jump-type obstacle must raise no obstacle event; with it cleared,
        // the second one raises exactly one, so hits goes from 0 to 1.
        ctrl.character.isJump = true;
        Meet(ctrl, Obstacle("Fence1", TriggerType.上跳));
        int whileJumping = hits;
        ctrl.character.isJump = false;
        Meet(ctrl, Obstacle("Fence2", TriggerType.上跳));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_GET_OBSTACLE_EVT, listener);
        Assert.Equal(0, whileJumping);
        Assert.Equal(1, hits);
    }

    [Fact]
    public void TheTrackListIsPlayedInOrderWithPackagesInlineAndWraps()
    {
        MapRandom maps = new GameObject("Maps").AddComponent<MapRandom>();
        // The package entry in the content list stands in for the one package's roads 7 and 8.
        // Five calls trace 5, then 7 and 8, then 9, and wrap back to 5.
        maps.mapPackage = new[] { new MapLib { maps = new[] { 7, 8 } } };
        maps.mapContentArrList = new[] { new MapContentArr { SceneID = 1, mapContents = new[] {
            new MapContent(MapType.Common, 5, 1, 20), new MapContent(MapType.package, 1, 1, 20), new MapContent(MapType.Common, 9, 1, 20) } } };
        var roads = new List<int>();
        for (int i = 0; i < 5; i++) roads.Add(maps.GetNextMapContent().mapID);
        Assert.Equal(new[] { 5, 7, 8, 9, 5 }, roads);
    }

    [Fact]
    public void ASplinePassesItsNodesAtEvenTimesAndStopsAtTheLast()
    {
        SplineController spline = new GameObject("Spline").AddComponent<SplineController>();
        spline.SplineRoot = new GameObject("Nodes").transform;
        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 20) };
        foreach (Vector3 p in points)
        {
            Transform node = new GameObject("Node").transform;
            node.SetParent(spline.SplineRoot, false);
            node.position = p;
        }
        // Three nodes over a 4-second Duration sit at times 0, 2 and 4. A time past the end, such
        // as 9, still gives the last node.
        spline.Duration = 4;
        spline.Setup(false);
        Assert.Equal(points[0], spline.getPointAtTime(0));
        Assert.Equal(points[1], spline.getPointAtTime(2));
        Assert.Equal(points[2], spline.getPointAtTime(4));
        Assert.Equal(points[2], spline.getPointAtTime(9));
    }
}
