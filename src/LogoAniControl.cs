/*
 * Plays a logo animation on each enable. The optional LTAnimation is hidden, LogoAni plays once,
 * and after its length LogoLoopAni starts and the LTAnimation intro begins. Start sets the
 * optional flag sprite from saved data.
 */
using UnityEngine;
using System.Collections;

public class LogoAniControl : MonoBehaviour {

	private Animation ani;
	public LTAnimation mAnima;
	public UISprite spFlag;
	void Awake()
	{
		ani = GetComponent<Animation>() ;
	}


	void Start()
	{
		if(spFlag!=null)
		{
			spFlag.spriteName=GameDataManager.getValstr (G_DataType.LoadingFlag);
			spFlag.MakePixelPerfect();
		}
	}
	
	void OnEnable()
	{
		if(mAnima!=null)
			mAnima.gameObject.SetActive (false);
		StartCoroutine("playLogoAni");
	}
	
	IEnumerator playLogoAni()
	{
		ani = GetComponent<Animation>() ;
		ani.Play("LogoAni") ;
		yield return new WaitForSeconds(ani["LogoAni"].length);
		ani.Play("LogoLoopAni") ;
		if(mAnima!=null)
			mAnima.startIntro (false);
	}
}
