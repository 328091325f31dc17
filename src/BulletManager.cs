/*
 * Loads the list of BulletData records from a config file and indexes them by id. It hands out
 * parsed clones, so each shooter can set its own level. instance finds an existing manager or
 * creates one through ManagerGeneral.
 */
using System.Collections.Generic;
using UnityEngine;


public class BulletManager :MonoBehaviour{
	private static BulletManager _instance;
	public List<BulletData> configDatas=null;
	public string fileName="BulletConfig.xml";
	private Dictionary<string, BulletData> bulletDic=null;
	void Start(){
		// Start loads the data only when either object is missing from the scene; otherwise it
		// waits for an explicit init call.
		if(GameObject.Find("Managers/BulletManager") == null||GameObject.Find("DataController") == null){
			init();
		}
	}

	public void init(){
		ConfigLoader.loadConfig<List<BulletData>>(ref configDatas,fileName);
		parseBulletDatas();
	}
	
	private void parseBulletDatas(){
		bulletDic=new Dictionary<string, BulletData>();
		BulletData bd=null;
		for(int i=0;i<configDatas.Count;i++){
			bd=configDatas[i];
			bd.parseData();
			// Keys are the id as text; a duplicate id makes Add throw.
			bulletDic.Add(bd.id+"",bd);
		}
	}
	
	public BulletData getBulletDataById(int id){
		if(bulletDic==null)
			return null;
		if(bulletDic.ContainsKey(id+"")){
			// Before init, or for an unknown id, null is returned.
			return bulletDic[id+""].clone();
		}else{
			return null;
		}
	}
	
	public static BulletManager instance{
		get{
			if(_instance == null){
				BulletManager instanc = FindObjectOfType<BulletManager>();
				if(instanc != null)_instance = instanc;
				else{
					
					System.Type managerType=System.Type.GetType(typeof(BulletManager).FullName);
					_instance = ManagerGeneral.addNewManager(managerType) as BulletManager;
				}
			}
			return _instance;
		}
	}
}//class end
