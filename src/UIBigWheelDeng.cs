/*
 * Drives one light of the big wheel marquee. Each frame after the opening sequence, it reads the
 * main panel's state. When the shared counter bigwheeldengcount reaches curBigWheelDengSpeed - 1,
 * it swaps between the flash and unflash sprite names and steps backward through the manager's
 * colour list. UIBigWheelDengsBegin sets mStartColorId and mStartFlash while the light is
 * inactive, and OnEnable applies them.
 */
using UnityEngine;
public class UIBigWheelDeng : MonoBehaviour
{
	[HideInInspector]
	public static string altasname_unflash = "daxiao_paomadeng_zhuangtai2";

	[HideInInspector]
	public static string altasname_flash = "daxiao_paomadeng_zhuangtai1";

	[HideInInspector]
	public int mStartColorId;

	[HideInInspector]
	public bool mStartFlash;

	public UISprite point;

	private int colorcount;

	private int curColorId;

	private bool curFlash;

	private bool fromWheeled = false;

	private Color oriColor;

	private void Awake()
	{
		oriColor = point.color;
	}

	private void Start()
	{
		fromWheeled = false;
	}

	private void OnEnable()
	{
		BigWheelDengColorsConfig bigWheelDengColorsConfig = UIBigWheelManager.SharedUIBigWheelManager().bwdColorsConfigList[mStartColorId];
		// Config channels run from 0 to 255 and are scaled to Unity's 0–1 range, so an r of 255
		// becomes 1.0.
		point.color = new Color((float)bigWheelDengColorsConfig.r / 255f, (float)bigWheelDengColorsConfig.g / 255f, (float)bigWheelDengColorsConfig.b / 255f, (float)bigWheelDengColorsConfig.a / 255f);
		// The colour count is cached here so that ChangeColor can wrap without looking it up
		// again.
		colorcount = UIBigWheelManager.SharedUIBigWheelManager().bwdColorsConfigList.Count;
		curColorId = mStartColorId;
		curFlash = mStartFlash;
	}

	public void ResetColor()
	{
		point.color = oriColor;
	}

	public bool getStartFlash()
	{
		return mStartFlash;
	}

	private void Update()
	{
		if (UIBigWheelDengsBegin.SharedBigWheelDengsBegin().doingBigWheelDengsBegin)
		{
			return;
		}
		int bigwheeldengcount = UIBigWheelMainPanel.SharedBigWheelMain().bigwheeldengcount;
		int curBigWheelDengSpeed = UIBigWheelMainPanel.SharedBigWheelMain().curBigWheelDengSpeed;
		switch (UIBigWheelMainPanel.SharedBigWheelMain().bigWheelState)
		{
		case BigWheelState.Wheelend:
			// A negative curResult returns the light to the unflashed sprite and its Awake colour.
			// Otherwise it keeps blinking at the same beat as while spinning.
			if (UIBigWheelMainPanel.SharedBigWheelMain().curResult < 0)
			{
				ChangeFlash(flash: false);
				ResetColor();
			}
			else if (bigwheeldengcount == curBigWheelDengSpeed - 1)
			{
				curFlash = !curFlash;
				ChangeFlash(curFlash);
				ChangeColor();
			}
			// Records that Wheelend was seen, so the next Wheelstart resets this light only once.
			fromWheeled = true;
			break;
		case BigWheelState.Wheelstart:
			if (fromWheeled)
			{
				fromWheeled = false;
				ChangeFlash(flash: false);
				BigWheelDengColorsConfig bigWheelDengColorsConfig = UIBigWheelManager.SharedUIBigWheelManager().bwdColorsConfigList[mStartColorId];
				point.color = new Color((float)bigWheelDengColorsConfig.r / 255f, (float)bigWheelDengColorsConfig.g / 255f, (float)bigWheelDengColorsConfig.b / 255f, (float)bigWheelDengColorsConfig.a / 255f);
				// Resetting the shared counter restarts the blink timing for the new spin.
				UIBigWheelMainPanel.SharedBigWheelMain().bigwheeldengcount = 0;
			}
			break;
		case BigWheelState.Wheeling:
			if (bigwheeldengcount == curBigWheelDengSpeed - 1)
			{
				curFlash = !curFlash;
				ChangeFlash(curFlash);
				ChangeColor();
			}
			break;
		}
	}

	public void ChangeFlash(bool flash)
	{
		point.spriteName = ((!flash) ? altasname_unflash : altasname_flash);
	}

	private void ChangeColor()
	{
		// Steps backward through the colours and wraps around: with 4 colours, index 0 becomes 3.
		curColorId--;
		if (curColorId < 0)
		{
			curColorId = colorcount - 1;
		}
		BigWheelDengColorsConfig bigWheelDengColorsConfig = UIBigWheelManager.SharedUIBigWheelManager().bwdColorsConfigList[curColorId];
		point.color = new Color((float)bigWheelDengColorsConfig.r / 255f, (float)bigWheelDengColorsConfig.g / 255f, (float)bigWheelDengColorsConfig.b / 255f, (float)bigWheelDengColorsConfig.a / 255f);
	}
}
