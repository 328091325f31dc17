using UnityEngine;

public class TimeScaleManager : MonoBehaviour {
	// Use this for initialization
	public TimeScaleManager instance;
	void Awake () {
		instance = this;
	}
	bool isStart = false;
	float targetScale = 0f;
	float tweenTime = 0f;
	/// <summary>
	/// _time is the per-frame Lerp fraction, not seconds. Example: 0.1 closes 10% of the remaining
	/// gap each frame, while Reset's 1 reaches the target in a single frame.
	/// </summary>
	public void TweenTo(float _targetScale, float _time) {
		targetScale = _targetScale;
		tweenTime = _time;
		isStart = true;
	}

	public void Reset(bool isTween = true) {
		if(isTween) {
			TweenTo(1f, 1f);
		} else Time.timeScale = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		if(isStart == true) {
			Time.timeScale = Mathf.Lerp(Time.timeScale, targetScale, tweenTime);
			// Once within float rounding of the target, snap to it and stop tweening.
			if(Mathf.Approximately(Time.timeScale, targetScale)) {
				Time.timeScale = targetScale;
				isStart = false;
			}
		}
	}
}
