/*
 * Keeps per-character run data: pet and driver flags, the current buff, the combo chain, shield
 * uses and two activity counters. init binds it to a CharacterControl and clears the combo and
 * shield counts; updateInfo must run every frame for a combo to expire, and onGotComboObj adds
 * combo points to the run score.
 */
using UnityEngine;

[System.Serializable]
public class PlayerDate {
	public bool isHavePet = false;
	public bool isTakePet = false;
	public bool isTakeDriver = false;
	public bool isDriving = false;
	
	public DriverConfigInfo driverInfo;

	public BuffPropInfo buffInfo = null;

	public bool isBuffProtect = false;						//判断是否处于buff保护状态

	public CharacterControl character;

	public int comboCount = 0;												//连击次数
	public float comboCD = 3;									//连击间隔
	int useShieldCount = 0;

	public void initCharacterData() {
		comboCount = 0;
		useShieldCount = 0;
	}

	public void onPlayerDie() {

	}

	int telChargeCount = 0;
	/// <summary>
	/// A negative count can lower the total, which is clamped at zero; only the player's total
	/// reaches the UI.
	/// </summary>
	public void onGotTelCharge(int count) {
		telChargeCount += count;
		if(telChargeCount < 0) telChargeCount = 0;
		Debug.Log(character.name + " is got telCharge, count is " + count + ", total is " + telChargeCount);
		if (!character.IsPlayer()) return;
		CharacterManager.Instance.UpdateUIActivityProgress (telChargeCount);
	}

	public int getChargeCount() {
		return telChargeCount;
	}

	int redPaperCount = 0;
	public void onGotRedPaper(int count) {
		redPaperCount += count;
		if(redPaperCount < 0) redPaperCount = 0;
		Debug.Log(character.name + " is got redPaper, count is " + count + ", total is " + redPaperCount);
		if (!character.IsPlayer()) return;
		CharacterManager.Instance.UpdateUIActivityProgress (redPaperCount);
	}

	public int getRedPaperCount() {
		return redPaperCount;
	}

	float lastComboTime = 0;
	/// <summary>
	/// Counts down what is left of the combo window; when it runs out with a combo active, the
	/// chain resets and the combo display hides.
	/// </summary>
	public void updateInfo() {
		lastComboTime -= Time.deltaTime;
		if(lastComboTime <= 0 && comboCount > 0) {
			lastComboTime = 0;
			comboCount = 0;
			if(GameRunUI.instance != null) GameRunUI.instance.HideCombo();
		}
	}

	int ls1 = 0;
	int ls2 = 0;
	/// <summary>
	/// Each hit refreshes the window to comboCD and awards the sum of the previous two awards,
	/// capped at 1000: 100, 200, 300, 500, 800, then 1000 from the sixth hit on. A new chain starts
	/// again at 100.
	/// </summary>
	public void onGotComboObj(ComboType type ) {
		lastComboTime = comboCD;
		comboCount ++;
		if(comboCount == 1) {
			ls1 = 0;
			ls2 = 100;
		}
		int temp = ls1 + ls2;
		ls1 = ls2;
		if(temp > 1000) temp = 1000;
		ls2 = temp;
		DynamicData.RunScore += temp;

		if(GameRunUI.instance != null) GameRunUI.instance.ShowCombo(type,RewardType.积分奖励,comboCount,temp);
	}

	public void init (CharacterControl chracter) {
		buffInfo = null;
		character = chracter;
		initCharacterData ();
	}

	public void onGotBuffProp (BuffPropInfo prop) {
		buffInfo = prop;
		buffInfo.buffCatser = character;
		Debug.Log (character.gameObject.name + " got this buff:" + prop.type);
	}

	/// <summary>
	/// 判断是否能碰撞到其它角色，有buffer的角色无法受到碰撞
	/// </summary>
	/// <returns><c>true</c> if this instance can hit buy other character; otherwise, <c>false</c>.</returns>
	public bool canHitBuyOtherCharacter() {
		if(isBuffProtect) return false;
		return true;
	}

	public bool canUseBufferItem() {
		return  buffInfo != null;
	}

	/// <summary>
	/// Only a driver with skill type 5 whose skill is still usable qualifies, and the check uses it
	/// up, so a second call returns false.
	/// </summary>
	public bool isCanGoOnWhenDied() {
		if (driverInfo != null) {
			if (driverInfo.driverSkillType == 5 && driverInfo.isCanUseSkill) {
				driverInfo.isCanUseSkill = false;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Grants at most 30 shield uses between calls to initCharacterData.
	/// </summary>
	public bool isCanUseShield() {
		if(useShieldCount < 30) {
			useShieldCount ++;
			return true;
		}
		return false;
	}
}
