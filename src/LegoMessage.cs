/*
 * Shows showTrans when an animation ends, but only if the parent's ObstacleComponent has
 * totemsAniID 7. Enabling or disabling the object hides it again.
 */
using UnityEngine;

public class LegoMessage : MonoBehaviour
{
	public Transform showTrans;
	
    // 动画结束
    public void onAnimationOver()
    {
        if (transform.parent.GetComponent<ObstacleComponent>().totemsAniID == 7)
							showTrans.gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		showTrans.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		showTrans.gameObject.SetActive(false);
	}

	void Start()
	{

	}

	void Update()
	{

	}
}
