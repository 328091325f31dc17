/*
 * Spawns copies of prefabs set in the inspector, picked by level or id through a static instance.
 */
using UnityEngine;

public class LTUITest : MonoBehaviour {

    public static LTUITest instance;

    public GameObject[] Boats;
    public GameObject[] Pets;
    public GameObject[] Rides;
    public GameObject MaxLevelRole;
    void Awake()
    {
        instance = this;
    }

    public GameObject GetMaxRoleModel()
    {
        return Instantiate(MaxLevelRole) as GameObject;
    }
    public GameObject GetBoatModelByLevel(int level)
    {
        // Level 1 maps to Boats[0].
        return Instantiate(Boats[level-1]) as GameObject;
    }

    public GameObject GetPetModelByID(int id)
    {
        // Ids from 31 up are shifted down by 31, so id 33 uses Pets[2].
        if (id >= 31) id -= 31;
        
        return Instantiate(Pets[id]) as GameObject;
    }
}
