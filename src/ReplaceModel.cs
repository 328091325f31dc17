/*
 * Context-menu tool that finds each transform under this object whose name equals oldModelName,
 * including inactive ones and this object itself. It either swaps each match for a new instance of
 * newModel placed the same way, or deletes it. Afterwards the component destroys itself.
 */
using UnityEngine ;



public class ReplaceModel : MonoBehaviour
{
	public GameObject newModel;  
	
	public string oldModelName = string.Empty;
	
	
	// 开始替换
	[ContextMenu("开始替换")]
	public void startReplace() {
		replaceSameNameModel ();
		Object.DestroyImmediate (this);
	}

	// 删除
	[ContextMenu("删除指定名称模型")]
	public void delectModel() {
		deletSameNameModel ();
		Object.DestroyImmediate (this);
	}
	
	// 替换和指定名称相同的模型
	private void replaceSameNameModel()
	{
				var componentTrans = gameObject.GetComponentsInChildren<Transform> (true);
				for (int i = 0; i < componentTrans.Length; ++i) {
						// Destroying a match also destroys its children that are still in the
						// array, and destroyed objects compare equal to null, so those entries are
						// skipped.
						if (componentTrans [i] == null) {
								continue;
						}
			
						if (oldModelName == componentTrans [i].name) {
								GameObject go = Object.Instantiate (newModel) as GameObject;
								// The parent is set before the local values are copied, so the new
								// model sits where the old one did relative to that parent.
								go.transform.parent = componentTrans [i].parent;
								go.transform.localPosition = componentTrans [i].localPosition;
								go.transform.localRotation = componentTrans [i].localRotation;
								go.transform.localScale = componentTrans [i].localScale;
				
								Object.DestroyImmediate (componentTrans [i].gameObject);
						}
				}
	}
	
	// 删除和指定名称相同的模型
	private void deletSameNameModel()
	{
				var componentTrans = gameObject.GetComponentsInChildren<Transform> (true);
				for (int i = 0; i < componentTrans.Length; ++i) {
						if (componentTrans [i] == null) {
								continue;
						}
			
						if (oldModelName == componentTrans [i].name) {
								// If this object's own name matches, it is destroyed as well.
								Object.DestroyImmediate (componentTrans [i].gameObject);
						}
				}
	}
}
