/*
 * Holds one bullet's config: comma-separated per-level lists of speed, damage and shoot interval,
 * plus its layout type and whether it penetrates. parseData turns the lists into arrays, and
 * setLevel picks which entry the getters return. clone copies only the config fields and reparses,
 * so each copy has its own arrays and level.
 */
using UnityEngine;
using System.Globalization;
[System.Serializable]
public class BulletData:BaseConfigData{

	public string speedList="20, 20, 20";
	public string damageList="0.5,0.75,1";
	public string shootRateList="0.1,0.1,0.1";

	public BulletType bulletType=BulletType.直射;
	public bool isPenetrate=false;

	public float[] damage=null;
	public float[] speed=null;
	public float[] shootRate=null;
	private int curLevel=0;

	/// <summary>
	/// Levels start at 1: level n reads index n-1. Level 0, the default, or a level past the list
	/// length throws IndexOutOfRangeException.
	/// </summary>
	public void setLevel(int level){
		curLevel=level;
	}
	
	public float getCurDamage(){
		return damage[curLevel-1];
	}
	public float getCurSpeed(){
		return speed[curLevel-1];
	}
	/// <summary>
	/// The value is the seconds between volleys, compared against AttackControl's timer.
	/// </summary>
	public float getCurShootRate(){
		return shootRate[curLevel-1];
	}

	/// <summary>
	/// float.Parse uses the invariant culture and skips surrounding spaces. An empty entry throws
	/// FormatException.
	/// </summary>
	public void parseData(){
		string[] temp=damageList.Split(',');
		damage=new float[temp.Length];
		for(int i=0;i<temp.Length;i++){
			damage[i]=float.Parse(temp[i],CultureInfo.InvariantCulture);
		}
		temp=speedList.Split(',');
		speed=new float[temp.Length];
		for(int i=0;i<temp.Length;i++){
			speed[i]=float.Parse(temp[i],CultureInfo.InvariantCulture);
		}
		
		temp=shootRateList.Split(',');
		shootRate=new float[temp.Length];
		for(int i=0;i<temp.Length;i++){
			shootRate[i]=float.Parse(temp[i],CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// curLevel is not copied, so callers must call setLevel before using the getters.
	/// </summary>
	public BulletData clone(){
		BulletData bd=new BulletData();
		bd.id=id;
		bd.name=name;
		bd.describe=describe;
		bd.speedList=speedList;
		bd.damageList=damageList;
		bd.shootRateList=shootRateList;
		bd.bulletType=bulletType;
		bd.isPenetrate=isPenetrate;
		bd.parseData();
		return bd;
	}

}//class end
