/*
 * When any collider enters, a prop is fetched from SpawnManager by m_propSpawnInfo's ID, placed
 * under this object's parent, loaded into its PropSpawn and activated.
 */
using UnityEngine;

/// <summary>
/// 生成一个和目标一样的propspawn
/// </summary>
public class CloneProp : MonoBehaviour {

    public PropSpawnInfo m_propSpawnInfo;

    void OnTriggerEnter(Collider other)
    {
        GameObject prefab = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, m_propSpawnInfo.spawnID);

        if (prefab != null)
        {
            prefab.transform.parent = transform.parent;
            prefab.GetComponent<PropSpawn>().DeSerialize(m_propSpawnInfo);
            prefab.SetActive(true);
        }
    }
}
