/*
 * Moves each mesh child that has one material and no mesh or box collider under a new empty group
 * named after the child plus a timestamp. The group is created once per name and placed at the
 * root's origin. A context-menu call walks the hierarchy recursively, filling a shared
 * name-to-group dictionary. It then gives each group holding more than one object a component
 * named CombineMeshes, and finally removes itself.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml.Xsl;

/// <summary>
///删除多个相同的mesh
///</summary>

public class CombineRoadMeshMaterialUtils : MonoBehaviour
{
	
	//子对象dic
	Dictionary<string, GameObject> childDic;

	//根对象
	Transform rootTrans;

	//临时子对象
	Transform cChild;

	//保存对象字符串
	string nameTag = "";

	//Mesh
	MeshFilter mf = null;

	//材质
	MeshRenderer mr = null;

	//组对象
	GameObject go = null;

	
	[ContextMenu("重新为道路编排子对象层级")]
	public void resetRoadChilds()
	{
		if (childDic == null) {
		
			childDic = new Dictionary<string, GameObject> ();
		
		}
		
		// Groups are parented to this root, and the timestamp set next keeps their names distinct
		// from groups made in earlier runs.
		rootTrans = this.transform;


		//用时间做子对象名字区分标识
		nameTag = System.DateTime.Now.ToString ();
		//递归遍历name
		getAllChildName (this.transform);
		//创建组成form的script
		addCombineScript ();
		
		
			
		//MonoDestroy
		DestroyImmediate (this);
	}
	
	private void addCombineScript()
	{
		//遍历字典，判断子性质
		foreach (string c in childDic.Keys) {
					
						// Only groups holding two or more moved objects get the combining
						// component, since a lone object has nothing to merge with.
						if (childDic [c].transform.childCount > 1) {
							
							//添加combole脚本
							childDic [c].AddComponent ("CombineMeshes");
							//添加材质
							childDic [c].SendMessage ("GetChildMaterial", SendMessageOptions.DontRequireReceiver);
						}
					}
	}
	
	//递归遍历子
	private void getAllChildName(Transform p)
	{
		//如果存在，终止退出
		if (childDic.ContainsKey (p.name)) {
			// Stops at a node whose name is already a group key, so a group is not walked as
			// ordinary content.
			return;
		}
		
		int childCount = p.childCount;
		
		// Counting down keeps the lower, not yet visited indices valid when the current child is
		// reparented out of p.
		for (int i = childCount - 1; i >= 0; i--) {
			
			cChild = p.GetChild (i);
			
			//检测合法性
			mf = cChild.GetComponent<MeshFilter> ();
			
			if (mf != null && mf.sharedMesh != null) {
				//多材质对象，跳过计算,不合并
				mr = cChild.GetComponent<MeshRenderer> ();
				
				if (mr.sharedMaterials.Length == 1) {
					
					//部分物件有碰撞体，为不影响碰撞结果，不合并
					if (mr.GetComponent<MeshCollider> () == null && mr.GetComponent<BoxCollider> () == null) {
					
						
						//临时虚拟对象，通过此虚拟对象合并单独对象
						if (!childDic.ContainsKey (cChild.name + "_" + nameTag)&&rootTrans.FindChild(cChild.name + "_" + nameTag)==null) {
							
							
						
						
							go = new GameObject ();
							go.transform.parent = rootTrans;
							go.transform.localPosition = Vector3.zero;
							go.name = cChild.name + "_" + nameTag;

						
							//虚拟对象加入字典
							childDic.Add (go.name , go);
							Debug.Log ("创建新组:" + go.name);
						}
						
						//把临时对象移到字典中，进行分组管理
						cChild.parent = childDic [cChild.name + "_" + nameTag].transform;
						Debug.Log ("把对象'" + cChild.name + "'放进组'" + childDic [cChild.name + "_" + nameTag].transform.name + "'中");
					}
				}
					
					
			
			}
			
			if(cChild.childCount>0)
			{
				getAllChildName(cChild);
			}
		}
	}
}
