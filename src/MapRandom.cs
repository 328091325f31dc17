using System.Collections.Generic;
using UnityEngine;

/// <summary>Kind of a track entry. Specail is a command (mapID 1 boss road, 2 jump in the list, 3 change scene);
/// random and package take their road ids from mapLib / mapPackage (1-based mapID).</summary>
public enum MapType
{
    Common = 0,
    Specail = 1,
    random = 2,
    package = 3,
}

/// <summary>One entry of a scene's track list.</summary>
[System.Serializable]
public class MapContent
{
    public MapType type;
    public int mapID;
    public int obstacleID;
    public float speed;

    public MapContent(MapType type, int mapID, int obstacleID, float speed)
    {
        this.type = type;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;
    }
}

/// <summary>The track list of one scene (theme).</summary>
[System.Serializable]
public class MapContentArr
{
    public int SceneID;
    public MapContent[] mapContents;
}

/// <summary>A set of road ids: a random entry picks one of them, a package entry plays all in order.</summary>
[System.Serializable]
public class MapLib
{
    public string info;
    public int[] maps;
}

/// <summary>The next road to place: scene (theme), road id, obstacle set and run speed.</summary>
public class MapConfig
{
    public MapType type;
    public int sceneID;
    public int mapID;
    public int obstacleID;
    public float speed;

    public MapConfig(MapType type, int sceneID, int mapID, int obstacleID, float speed)
    {
        this.type = type;
        this.sceneID = sceneID;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;
    }
}

/// <summary>How many copies of one road the pool needs.</summary>
public class LoadMapInfo
{
    public int num;
}

/// <summary>
/// Walks the track list of the current scene (SceneID) from SceneMapId on, wrapping at its end,
/// and turns each entry into a MapConfig for GroundManager.
/// </summary>
public class MapRandom : MonoBehaviour
{
    public MapContentArr[] mapContentArrList = new MapContentArr[0];
    public MapLib[] mapLib = new MapLib[0];
    public MapLib[] mapPackage = new MapLib[0];

    [HideInInspector]
    public int SceneID = 1;
    [HideInInspector]
    public int SceneMapId = 0;

    // Roads of a package still to hand out.
    private Queue<MapConfig> pending = new Queue<MapConfig>();

    public MapConfig GetNextMapContent()
    {
        if (pending.Count > 0)
            return pending.Dequeue();
        MapContentArr arr = GetSceneContents(SceneID);
        if (SceneMapId >= arr.mapContents.Length)
            SceneMapId = 0;
        MapContent c = arr.mapContents[SceneMapId++];
        if (c.type == MapType.random)
        {
            int[] maps = mapLib[c.mapID - 1].maps;
            return new MapConfig(MapType.Common, arr.SceneID, maps[Random.Range(0, maps.Length)], c.obstacleID, c.speed);
        }
        if (c.type == MapType.package)
        {
            foreach (int id in mapPackage[c.mapID - 1].maps)
                pending.Enqueue(new MapConfig(MapType.Common, arr.SceneID, id, c.obstacleID, c.speed));
            return pending.Dequeue();
        }
        return new MapConfig(c.type, arr.SceneID, c.mapID, c.obstacleID, c.speed);
    }

    /// <summary>Every road id any list can hand out, per scene, with the copies to pool
    /// (its count in the lists, at most 3: the pieces behind, under and ahead of the player).</summary>
    public Dictionary<int, Dictionary<int, LoadMapInfo>> GetAllMapID()
    {
        Dictionary<int, Dictionary<int, LoadMapInfo>> all = new Dictionary<int, Dictionary<int, LoadMapInfo>>();
        foreach (MapContentArr arr in mapContentArrList)
        {
            Dictionary<int, LoadMapInfo> roads;
            if (!all.TryGetValue(arr.SceneID, out roads))
                all.Add(arr.SceneID, roads = new Dictionary<int, LoadMapInfo>());
            foreach (MapContent c in arr.mapContents)
            {
                if (c.type == MapType.Common)
                    Count(roads, c.mapID);
                else if (c.type == MapType.random)
                    foreach (int id in mapLib[c.mapID - 1].maps) Count(roads, id);
                else if (c.type == MapType.package)
                    foreach (int id in mapPackage[c.mapID - 1].maps) Count(roads, id);
            }
        }
        return all;
    }

    private static void Count(Dictionary<int, LoadMapInfo> roads, int id)
    {
        LoadMapInfo info;
        if (!roads.TryGetValue(id, out info))
            roads.Add(id, info = new LoadMapInfo());
        if (info.num < 3)
            info.num++;
    }

    private MapContentArr GetSceneContents(int sceneID)
    {
        foreach (MapContentArr arr in mapContentArrList)
            if (arr.SceneID == sceneID)
                return arr;
        return mapContentArrList[0];
    }
}
