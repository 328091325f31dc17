/*
 * Relays payment results to OnPayResultHandle subscribers. handleResult parses the result string
 * to an int code and passes -1 for the other two arguments. testSuccess passes code 1, the charge
 * id and 0.
 */
using UnityEngine;

public class JavaInterface : MonoBehaviour {
	public static JavaInterface self;
	private OnPayHandleResult onPayResultHandle;

	public event OnPayHandleResult OnPayResultHandle
	{
		add
		{
			onPayResultHandle += value;
		}
		remove
		{
			onPayResultHandle -= value;
		}
	}

	public void testSuccess(int chargeId)
	{
		if (onPayResultHandle != null)
			onPayResultHandle (1, chargeId, 0);
	}

	void Awake()
	{
		self = this;
		DontDestroyOnLoad (gameObject);
	}

	public void handleResult(string result)
	{
		int tmp = -1;
		// Non-numeric text leaves tmp at 0.
		int.TryParse (result, out tmp);
		Debug.Log ("handleResult|||||||||||||||| : " + result + "__" + tmp+ "__" + onPayResultHandle );
		if (onPayResultHandle != null)
			onPayResultHandle (tmp, -1, -1);
	}

}
