/*
 * Shows a bomb warning. On enable, the label appears at four times its normal scale and shrinks
 * back each frame while the game is being played. Once it is within 1% of normal size, the label
 * hides, the object moves to the position given to init, and the warning line appears. After
 * showBombTime seconds of the line, the object goes back to the effects pool under index 3.
 */
using UnityEngine;

/// <summary>
/// 炸弹显示警告
/// </summary>
public class BombWarningShaing : MonoBehaviour {

	public GameObject warningLabel;
	public GameObject warningLine;
	public float showBombTime = 2f;

	private bool isEnable = false;
	private Vector3 targetPos = Vector3.zero;
	private Vector3 localSize = Vector3.one;
	private int shaningCount = 3;
	private float shaningStep = 0.5f;

	private int curCount = 0;
	private float curStep = 0;

	private void Awake () {
		// Caches the label's authored scale once, so that each enable restarts the zoom from four
		// times this size.
		localSize = warningLabel.transform.localScale;
	}

	public void init (Vector3 pos) {
		targetPos = pos;
	}

	private void OnEnable () {
		curCount = 0;
		curStep = 0;
		warningLine.SetActive(false);
		warningLabel.SetActive(true);
		warningLabel.transform.localScale = localSize * 4;
		isEnable = true;
	}

	private void OnDisable () {
		isEnable = false;
	}

	private void Update () {
		if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中) return;
		if (isEnable) {
			// Each frame closes deltaTime*5 of the remaining gap, which is about 8% at 60 fps. The
			// scale only nears its target, so the check below allows 1% over.
			warningLabel.transform.localScale += (localSize - warningLabel.transform.localScale) * Time.deltaTime * 5;

			if (warningLabel.transform.localScale.x <= localSize.x * 1.01f) {
				if (warningLabel.activeSelf) {
					warningLabel.SetActive(false);
					// 刚要开始警告的时候显示在目的位置
					transform.localPosition = targetPos;
				}

				if (!warningLine.activeSelf)
					warningLine.SetActive(true);
				startShaing();
			}

		}
	}

	private void startShaing () {
		curStep += Time.deltaTime;
		if(curStep >= showBombTime) {
			shaningOver();
		}
	}

	/// <summary>
	/// 开始一次闪烁
	/// </summary>
	private void shaning () {
		
	}

	/// <summary>
	/// 警告时间完毕 现在正式开始一次摆动
	/// </summary>
	private void shaningOver () {
		// 重新添加到池中等到复用PlaneControl.enemyBombBegin方法再启用
		ShooterAssetManager.instance.addObject(gameObject, GameObjectPoolType.特效, 3);
	}

}
