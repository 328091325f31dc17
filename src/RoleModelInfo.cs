/*
 * Plain, non-serializable holder for one model GameObject reference.
 */
using UnityEngine;

public class RoleModelInfo {
	public GameObject model;
}
