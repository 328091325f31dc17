/*
 * Places a role marker on a map tile and switches it between an open-ground and a closed-ground
 * look. The ground objects use their legacy Animation components, and the role plays its
 * "map_down" or "map_jump" clip. SetTarget reparents the marker, and the other methods toggle the
 * two ground objects against each other.
 */
using UnityEngine;

/// <summary>
/// 地图界面骑手动画表现
/// </summary>
public class MapRoleAni : MonoBehaviour {
	public GameObject rlGroundOpen;
	public GameObject rlGroundClose;
	public GameObject rlRole;
	public int curIndex;

	// Stands the role on the level's tile.
	public void SetTarget(GameObject target, int index) {
		curIndex = index;
		// Reparenting before zeroing the local position puts the marker exactly at the target's
		// origin.
		transform.parent = target.transform;
		transform.localPosition = Vector3.zero;
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void Init(bool closed = false) {
		gameObject.SetActive(true);
		rlGroundOpen.SetActive(!closed);
		rlGroundClose.SetActive(closed);
	}

	public void Reset() {
		rlGroundClose.SetActive(false);
		rlGroundOpen.SetActive(true);
	}

	public void PlayGroundOpen() {
		rlRole.SetActive(true);
		rlGroundOpen.SetActive(true);
		rlGroundClose.SetActive(false);
		// Plays the legacy Animation component's default clip.
		rlGroundOpen.animation.Play();
        rlRole.animation.Play("map_down");
	}

	/// <summary>
	/// With showRole false the role is hidden, but its "map_jump" clip is still started.
	/// </summary>
	public void PlayGroundClose(bool showRole = true) {
		rlRole.SetActive(showRole);
		rlGroundOpen.SetActive(false);
		rlGroundClose.SetActive(true);
		rlGroundClose.animation.Play();
        rlRole.animation.Play("map_jump");
	}
}
