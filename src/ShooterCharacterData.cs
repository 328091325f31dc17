/*
 * Keeps a character's stats and its active buffs, keyed by buff type. update advances each timed
 * buff and tells the owning ShooterCharacterControl when one expires. isInvincible also uses up a
 * shield, turning it into a short invincibility.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// shooter chr data.
/// </summary>
[System.Serializable]
public class ShooterCharacterData{
	private ShooterCharacterControl character;
	
	public float flyHeight=0;
	public float moveSpeed=50;
	public float shootRate=1;
	public float life=3;
	public Dictionary<BUFF类型,ShooterCharacterBuffData> buffList=null;

	public ShooterCharacterData(ShooterCharacterControl _character){
		buffList=new Dictionary<BUFF类型, ShooterCharacterBuffData>();
		character=_character;
	}

	private void checkPetSkill(){

	}

	public void update(){
		checkBuffDuration();
	}

	private void checkBuffDuration(){
		if(buffList==null)
			return;
		// Buffs with a total duration of 0 or less never expire.
		foreach (KeyValuePair<BUFF类型, ShooterCharacterBuffData> keypair in buffList){
			if(keypair.Value==null)
				continue;
			if(keypair.Value.buffTotalDuration>0){
				keypair.Value.buffcurDuration+=Time.deltaTime;
				if(keypair.Value.buffcurDuration>=keypair.Value.buffTotalDuration){
					onBuffEnd(keypair.Key);
					Debug.Log(keypair.Value.buffType+" 时间结束.");
					buffList.Remove(keypair.Key);
					// The break leaves the loop right after Remove, so the changed dictionary is
					// not enumerated again; at most one buff ends per frame.
					break;
				}
			}
		}
	}

	private void onBuffEnd(BUFF类型 buffType){
		character.onBuffEnd(buffType);
	}

	public void addbuff(ShooterCharacterBuffData data){
		// Reapplying a buff type restarts its timer with the new duration and keeps the stored
		// object. A new type stores the passed object itself.
		if(buffList.ContainsKey(data.buffType)){
			buffList[data.buffType].buffcurDuration=0;
			buffList[data.buffType].buffTotalDuration=data.buffTotalDuration;
		}else{
			buffList.Add(data.buffType,data);

		}
	}

	public void giveInvicinble(float time){
		ShooterCharacterBuffData buffdata0=new ShooterCharacterBuffData();
		buffdata0.buffType=BUFF类型.无敌;
		buffdata0.buffTotalDuration=time;
		addbuff(buffdata0);
	}

	public bool isSpeedUp(){
		if(buffList.ContainsKey(BUFF类型.无敌冲刺))
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Each check is tried in order, so a shield is consumed only when no other invincibility
	/// applies. Calling this therefore has side effects.
	/// </summary>
	public bool isInvincible(){
		if(ShooterGameManager.instance.isInvicinble){
			return true;
		}else if(buffList.ContainsKey(BUFF类型.无敌冲刺))
			return true;
		else if(buffList.ContainsKey(BUFF类型.无敌))
			return true;
		else if(buffList.ContainsKey(BUFF类型.护盾)){
			// The shield absorbs one hit: it is removed, its effect is pooled and 0.5 s of 无敌
			// follows.
			buffList.Remove(BUFF类型.护盾);
			onBuffEnd(BUFF类型.护盾);
			giveInvicinble(0.5f);
			return true;
		}else
			return false;
	}

	public bool isHaveBuff(BUFF类型 buffType){
		if(buffList==null)
			return false;
		return buffList.ContainsKey(buffType);
	}
}//class end
