/*
 * Walks an ordered table of "scene_ground_obstacle" strings. StringToID parses the current entry
 * into three IDs, then, unless isLoop is set, moves ID on with wrap-around. When the next entry's
 * middle part is "Boss", it sets GroundManager's ground type and skips that entry. GetSceneId
 * reads only the first part of any entry, and the CreateConfig context menu rebuilds the table.
 */
using UnityEngine;
using System;

public class GroundsConfig : MonoBehaviour {
	[HideInInspector]
	public int SceneID = 1;
	[HideInInspector]
	public int GroundID = 0;
	[HideInInspector]
	public int ObstaclesID = 0; 
	public int ID = 0;
	public bool isLoop = false;
	public String[] Config = 
  {
		"1_1_0","1_1_1","1_0_2","1_0_3",//1
		"1_1_0","1_1_1","1_1_2","1_1_3","1_1_4",//2
		"1_2_0","1_2_1","1_2_2","1_2_3","1_2_4",//3
		"1_3_0","1_3_1","1_3_2","1_3_3","1_3_4",//4

		"1_4_0","1_4_1","1_4_2","1_4_3","1_4_4","1_4_5","1_4_6","1_4_7","1_4_8","1_4_9",//5
		"2_0_0",
		"2_0_1",
		"2_0_2"
   }; 

	//地面配置
	private String[] strs; 
	/// <summary>
	/// 地面类型ID转换
	/// </summary>
	public void StringToID(){
		// ID must index Config; an entry that does not split into exactly three parts leaves the
		// three IDs unchanged, and a non-numeric part makes int.Parse throw.
		strs = Config[ID].Split('_');
		if(strs.Length == 3)
		{
			SceneID = int.Parse(strs[0]);
			GroundID = int.Parse(strs[1]);
			ObstaclesID = int.Parse(strs[2]);
			Debug.Log("ID:"+ID+" str:"+Config[ID]+" GroundID:"+GroundID+" ObstaclesID:"+ObstaclesID);
		}
		if(! isLoop)
		{	 
			ID++;
			// The modulo wraps: with 32 entries, ID 31 becomes 32 % 32 = 0.
			ID = ID % Config.Length;
			strs = Config[ID].Split('_');
		 	// An entry whose middle part is "Boss" is skipped here after switching the ground
		 	// type; this step also wraps to the start after the last entry.
		 	if(strs[1] == "Boss")
			{
		 		GroundManager.instance.groundType = GroundType.Boss;
				ID++;
				ID = ID % Config.Length;
				Debug.Log("ID:"+ID +" Enter Boss Scene!!");
		 	}
		}
	}

	public int GetSceneId(int id){
		// Reads the scene part of entry id without changing ID or the parsed IDs.
		strs = Config[id].Split('_');
		return Convert.ToInt32(strs[0]);
	}


#region 故意

	[ContextMenu("CreateConfig")]
	private void CreateConfig()
	{//配置表生成工具
		// Each array gives obstacle counts per ground for scenes 1, 2 and 3, adding up to 76, 28
		// and 28, which makes 132 entries. Entries read "m_ground_obstacle", with ground
		// restarting at 1 for each scene; index 0 is "1_1_0" and index 13 is "1_2_0".
		int[] ww1 = {13,13,26,13,11};
		int[] ww2 = {10,5,5,5,3};
		int[] ww3 = {10,5,5,5,3};
		int idd = 1;
		int all = 0;
		for(int i = 0 ;i < ww1.Length;i++)
        {
			all+=ww1[i];
        }
		for(int i = 0 ;i < ww2.Length;i++)
        {
			all+=ww2[i];
        }
		for(int i = 0 ;i < ww3.Length;i++)
        {
			all+=ww3[i];
        }
		// Replaces the whole inspector table.
		Config = new string[all];

		int a = 0;
		int m = 1;
		for(int i = 0 ;i < ww1.Length;i++)
        {
			for(int j = 0 ;j < ww1[i];j++)
            {
				Config[a] = m+"_"+idd+"_"+j;
				a++;
            }	
			idd++;
        }
		
		idd = 1;
		m = 2;

		for(int i = 0 ;i < ww2.Length;i++)
        {
			for(int j = 0 ;j < ww2[i];j++)
            {
				Config[a] = m+"_"+idd+"_"+j;
				a++;

            }	
			idd++;
        }

		m = 3;
		idd = 1;

		for(int i = 0 ;i < ww3.Length;i++)
        {
			for(int j = 0 ;j < ww3[i];j++)
            {
				Config[a] = m+"_"+idd+"_"+j;
				a++;

            }	
			idd++;	
        }			
	}

#endregion
}
