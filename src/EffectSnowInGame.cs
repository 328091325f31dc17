/*
 * Exposes the last-awakened instance statically and switches one assigned in-game snow effect
 * object on or off, directly or from a flag.
 */
using UnityEngine;

public class EffectSnowInGame : MonoBehaviour
{
	public static EffectSnowInGame instance;
	public GameObject SnowEffect;

	void Awake(){
		instance = this;
	}

	void Start()
	{
	}

	public void ShowSnowEffect(){
		SnowEffect.SetActive(true);
	}

	public void HideSnowEffect(){
		SnowEffect.SetActive(false);
	}

	public void IsShowSnowEffect(bool is_show){
		SnowEffect.SetActive(is_show);
	}
}
