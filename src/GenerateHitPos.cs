/*
 * Calls generateHitPos with the shared offset on each active ModelControl under this object, then
 * removes the component.
 */
using UnityEngine;

// 给场景添加碰撞点
public class GenerateHitPos : MonoBehaviour {
	
	// 碰撞点创建的偏移
	public Vector3 offset = new Vector3 (0, 0, -0.5f);
	
	[ContextMenu("生成打击点")]
	public void generateHitPos() {
		ModelControl[] modelCtrl = transform.GetComponentsInChildren<ModelControl> ();
		
		foreach (var item in modelCtrl) {
			item.generateHitPos (offset);
		}
		
		DestroyImmediate (this);	// 执行一次即可
	}
}
