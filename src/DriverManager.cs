/*
 * Keeps a single DriverManager alive across scene loads and loads its driver config list from
 * "DriverConfig" on wake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


//英雄管理器
public class DriverManager : MonoBehaviour {

    public static DriverManager instance;

    public List<DriverConfigInfo> driverConfigList = null;

    /// <summary>
    /// 初始化
    /// </summary>
	void init()
	{
		FileUtil.loadConfig<List<DriverConfigInfo>>("DriverConfig",ref driverConfigList,null,false);
	}

	void Awake () {
		if(instance!=null)
		{
			// A duplicate destroys its own GameObject and returns before init, so only the
			// surviving instance loads the config.
			if(instance!=this)
			{
				Destroy(gameObject);
				return;
			}
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		init();
	}
}

[Serializable]
public class DriverConfigInfo
{
    public int driverId = 0;                //驾驶员ID
    public int driverSkillType = 0;         //驾驶员技能类型
    public int skillCDTime = 10;            //驾驶员技能CD时间(秒)

    public int skillDuration = 10;          //驾驶员技能持续时间(秒)

    public string driverName = "-";
    public string driverDescrption = "-";

   
    public bool isCanUseSkill = false;      //是否可以使用技能

    //是否可以使用技能
    public DriverConfigInfo()
    {
        // Runs after the field initializer, so every new entry starts with isCanUseSkill true.
        isCanUseSkill = true;
    }
}
