/*
 * When the object starts, and from the menu, sends attackObj its bullet level and then the bullet
 * id to initialise its automatic bullets.
 */
using UnityEngine;

public class UIShooterShow : MonoBehaviour {
	
	public GameObject attackObj;
	
	public int bulletId = 1;
	
	public int level = 1;
	// Use this for initialization
	void Start () {
		Reset();
	}

	// 重置
	[ContextMenu("重置")]
	public void Reset()
	{
		// Nothing is sent while attackObj is unset.
		if(attackObj != null)
		{
			attackObj.SendMessage("setAutoBulletLevel", level);
			attackObj.SendMessage("initAutoBullet", bulletId);
		}
	}
}
