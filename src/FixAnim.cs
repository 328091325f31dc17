/*
 * Walks every ObstacleGroup under this object, including inactive ones, and replaces each
 * obstacle's animation clip references with the clips' names. The single-clip slots and idle clips
 * are cleared once their names are stored. After that, the component removes itself.
 */
using UnityEngine;

/// <summary>
/// 修复障碍物的动画
/// </summary>
public class FixAnim : MonoBehaviour {
	

	[ContextMenu("FixAnimation")]
	public void fixAnim () {
		ObstacleGroup[] grps = this.transform.GetComponentsInChildren<ObstacleGroup>(true);
		ObstacleComponentFieldInfo[] obstacleInfoList = null;

		if(grps.Length == 0)
		{
			// Returning here skips DestroyImmediate, so the component stays when no group is
			// found.
			return;
		}

		for(int i = 0; i < grps.Length; ++ i)
		{
			if(grps[i] != null && grps[i].obstacleInfoList != null && grps[i].obstacleInfoList.Length > 0)
			{
				Debug.Log(grps[i].transform.name);

				obstacleInfoList = grps[i].obstacleInfoList;

				for(int j = 0; j < obstacleInfoList.Length; ++ j)
				{
					if(obstacleInfoList[j] != null)
					{
						if(obstacleInfoList[j].animClip != null && obstacleInfoList[j].animClip.clip != null)
						{
							obstacleInfoList[j].animClip.name = obstacleInfoList[j].animClip.clip.name;
							obstacleInfoList[j].animClip.clip = null;
						}

						if(obstacleInfoList[j].activeAnimClip != null && obstacleInfoList[j].activeAnimClip.clip != null)
						{
							obstacleInfoList[j].activeAnimClip.name = obstacleInfoList[j].activeAnimClip.clip.name;
							obstacleInfoList[j].activeAnimClip.clip = null;
						}

						if(obstacleInfoList[j].idleAnimClips != null)
						{
							// Names are rebuilt only when they are missing or their count differs
							// from the clips. A matching names array is kept as it is, and the
							// clip array is nulled either way.
							if(obstacleInfoList[j].idleAnimNames == null || obstacleInfoList[j].idleAnimNames.Length != obstacleInfoList[j].idleAnimClips.Length)
							{
								obstacleInfoList[j].idleAnimNames = new string[obstacleInfoList[j].idleAnimClips.Length];

								for(int k = 0 ; k < obstacleInfoList[j].idleAnimClips.Length; ++ k)
								{
									// A null clip slot leaves its name entry null.
									if(obstacleInfoList[j].idleAnimClips[k] != null)
									{
										obstacleInfoList[j].idleAnimNames[k] = obstacleInfoList[j].idleAnimClips[k].name;
										obstacleInfoList[j].idleAnimClips[k] = null;
									}
								}
							}

							obstacleInfoList[j].idleAnimClips = null;
						}
					}
				}

			}
		}

		DestroyImmediate (this);
	}
}
