/*
 * Handles a collectible power-up prop: it can start with its renderers hidden, hides itself when
 * it is a pet item and a pet egg index is already set, and on GetProp fires a
 * CharacterGetPropEvent once and goes back to the pool. Serialize and DeSerialize copy its
 * transform, collider radius and timing fields to and from a PropSpawnInfo record.
 */
using UnityEngine;

public class PropSpawn : SpawnBase {

	public PropSpawnType propType;
	private bool isTriggered = false;
	public bool isShow = true;
	private void Start() {
		// Only renderers are turned off; colliders and this script stay enabled.
		if (!isShow) {
			hideAllChildRender(transform);
		}

	}

	//已有宠物蛋时隐藏宠物道具
	public void OnEnable() {
		if (propType == PropSpawnType.PetItem) {
			if (GameDataManager.getVali(G_DataType.PetEggIndex, false) >= 0)
			{
				gameObject.SetActive(false);
			}
		}

	}

	//将所有网格渲染关了
	private void hideAllChildRender(Transform tr) {
		// Walks the whole hierarchy depth-first, starting with tr itself, and covers MeshRenderer
		// and SkinnedMeshRenderer only.
		if (tr.GetComponent<MeshRenderer>() != null) tr.GetComponent<MeshRenderer>().enabled = false;
		if (tr.GetComponent<SkinnedMeshRenderer>() != null) tr.GetComponent<SkinnedMeshRenderer>().enabled = false;
		for (int i = 0; i < tr.childCount; i++) {
			hideAllChildRender(tr.GetChild(i));
		}
	}

	public void GetProp(CharacterControl playerControl) {
		// isTriggered is cleared only by DeSerialize and on copies made in CloneProp; until then
		// further calls do nothing.
		if (!isTriggered) {
			Debug.LogWarning("GetProp:" + gameObject);
			isTriggered = true;
			GameEventDispatcher.dispatcherEvent(this, new CharacterGetPropEvent(playerControl, propType, duration));

			SpawnManager.Instance.PutbackSpawnObject(gameObject);

			//更换彩虹公路的材质
			if (propType == PropSpawnType.Flyer) {
				RainbowManger.instance.EnterRainbowRoad(1);
			}
		}
	}

	/// <summary>
	/// Needs a SphereCollider on this object; propType is not part of the record.
	/// </summary>
	public PropSpawnInfo Serialize() {
		PropSpawnInfo info = new PropSpawnInfo();
		info.localPosition = transform.localPosition;
		info.localRotation = transform.localRotation;
		info.localScale = transform.localScale;
		info.spawnID = spawnID;
		info.colliderRadius = GetComponent<SphereCollider>().radius;
		info.duration = duration;
		info.showRate = showRate;
		info.isShow = isShow;

		return info;
	}

	public void DeSerialize(PropSpawnInfo propSpawnInfo) {
		Transform self = transform;
		self.localPosition = propSpawnInfo.localPosition;
		self.localRotation = propSpawnInfo.localRotation;
		self.localScale = propSpawnInfo.localScale;

		GetComponent<SphereCollider>().radius = propSpawnInfo.colliderRadius;

		duration = propSpawnInfo.duration;
		showRate = propSpawnInfo.showRate;
		isShow = propSpawnInfo.isShow;
		isTriggered = false;
	}

	private void CloneProp() {
		if (propType == PropSpawnType.DriverTiger || propType == PropSpawnType.Magnet) {
			GameObject go = Instantiate(gameObject) as GameObject;
			// The copy is created without a parent, so this local position is applied in world
			// space.
			go.transform.localPosition = transform.localPosition;
			go.GetComponent<PropSpawn>().isTriggered = false;
			if (propType == PropSpawnType.DriverTiger) {
				go.GetComponent<SphereCollider>().radius = 1.2f;
			}
		}
	}

}

/// <summary>
/// Defaults give a collider radius of 1, a showRate of 1 and a visible prop.
/// </summary>
[System.Serializable]
public class PropSpawnInfo {
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	public int spawnID;
	public float duration;
	public float colliderRadius = 1f;
	public float showRate = 1;
	public bool isShow = true;
}
