/*
 * Serializable user record of nickname, id, score text, rank and self flag, loggable in one line.
 */
using System;
using UnityEngine;

[Serializable]
public class AldeniaUserInfo {
	public void LogShow() {
		Debug.Log ("nickName:"+this.nickName+" userId:"+this.userId+" rank:"+this.rank+" score:"+this.score);
	}
	public string nickName="--";
	public string userId="";
	public string score="0";
	public int rank=0;
	public bool mySelf=false;
}
