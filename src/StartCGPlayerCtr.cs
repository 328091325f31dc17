/*
 * Moves the object along a SplineController set by SetSplineRun, sampling by elapsed unpaused
 * time. Touching a trigger named "shoot" plays a shooting animation, starts music after 2 s, and
 * switches back to running after 2 more s. The object stops on the spline during this only when
 * is_GTQ is set.
 */
using UnityEngine;
using System.Collections;

public class StartCGPlayerCtr : MonoBehaviour 
{
	public Animator animControl;
	public bool is_GTQ = false;
	public float m_soundtime = 2;
	
	private SplineController splineCtrl;
	private float playTime = 0f;
	private bool isPause = false;
	
	void Start () {
	}
	
	void Update () 
	{
		if(splineCtrl != null && !isPause) 
		{
			playTime += Time.deltaTime;
			SplineRun();
		}
	}
	
	public void SetSplineRun(SplineController _splineCtrl)
	{
		splineCtrl = _splineCtrl;
	}
	
	void SplineRun()
	{
		transform.position = splineCtrl.getPointAtTime(playTime);
		// At frame times of 0.0125 s or more, deltaTime*80 reaches 1 and the rotation snaps to the
		// spline orientation.
		transform.rotation = Quaternion.Lerp(transform.rotation, splineCtrl.GetQuaternionAtTime(playTime), Time.deltaTime * 80.0f);
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name == "shoot")
		{
			if(is_GTQ) isPause = true;
			StartCoroutine("PlayShoot");
		}
	}
	
	IEnumerator PlayShoot()
	{
		animControl.Play("SelectRole_Ani_2");
		yield return new WaitForSeconds(2f);

		MusicManager.instance.PlayNewCGGTQ();
		yield return new WaitForSeconds(2f);
		isPause = false;
		animControl.Play("Run_Ani_Normal");
	}
}
