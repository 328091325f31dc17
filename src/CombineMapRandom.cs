// 将几个随机地图合并成一个
using UnityEngine;

public class CombineMapRandom : MonoBehaviour
{
	// 要合并的地图
	public MapRandom[] mapRandoms;

	/// <summary>
	/// Count of content arrays already copied into the merged list; ConcatMapContentArr writes the
	/// current source's arrays starting at this index.
	/// </summary>
	private int mapContentArrOffset = 0;

	/// <summary>
	/// Start index of the current source's mapLib entries in the merged mapLib; CopyMapContents
	/// adds it to random-type mapIDs so they still point at the same library entry.
	/// </summary>
	private int randomOffset = 0;

	/// <summary>
	/// Start index of the current source's mapPackage entries in the merged mapPackage;
	/// package-type mapIDs are shifted by it.
	/// </summary>
	private int packageOffset = 0;

	[ContextMenu("Combine")]
	public void Combine()
	{

		// Offsets are reset so that running the menu item again starts filling from index zero.
		mapContentArrOffset = randomOffset = packageOffset = 0;

		if(mapRandoms.Length > 0)
		{
			// An existing MapRandom on this object is reused, and its three arrays are replaced by
			// the merged ones.
			var mapRandom = gameObject.GetComponent<MapRandom>();
			if(mapRandom == null)
				mapRandom = gameObject.AddComponent<MapRandom>();	
			
			int ncontents = 0;
			int narr = 0;
			int packlen = 0;
			
			// Sizes are summed first so each merged array is allocated once. For example, sources
			// with 3 and 2 mapLib entries give 5 slots, and the second source's random mapID 1
			// becomes 3 + 1 = 4.
			for (int i = 0; i < mapRandoms.Length; ++i) 
			{
				ncontents += mapRandoms[i].mapContentArrList.Length;
				narr += mapRandoms[i].mapLib.Length;
				packlen += mapRandoms[i].mapPackage.Length;
			}	
			
			mapRandom.mapContentArrList = new MapContentArr[ncontents];
			mapRandom.mapLib = new MapLib[narr];
			mapRandom.mapPackage = new MapLib[packlen];

			
			for(int i = 0; i < mapRandoms.Length; ++ i)
			{
				var random = mapRandoms[i];
				ConcatMapContentArr(random.mapContentArrList, ref mapRandom.mapContentArrList);
				ConcatMapLibs(random.mapLib, ref mapRandom.mapLib, randomOffset);
				ConcatMapLibs(random.mapPackage, ref mapRandom.mapPackage, packageOffset);
				
				mapContentArrOffset += random.mapContentArrList.Length;
				randomOffset += random.mapLib.Length;
				packageOffset += random.mapPackage.Length;
			}
		}
		else
		{
			Debug.LogError("待合并的地图配置为空！");
		}
	}

	private void ConcatMapContentArr(MapContentArr[] source, ref MapContentArr[] des)
	{
		for(int i = 0; i < source.Length; ++i)
		{
			des[i + mapContentArrOffset] = new MapContentArr(); 
			des[i + mapContentArrOffset].mapContents = new MapContent[source[i].mapContents.Length];
			CopyMapContents(source[i].mapContents, ref des[i + mapContentArrOffset].mapContents);
			des[i + mapContentArrOffset].SceneID = source[i].SceneID;
		}
	}

	private void CopyMapContents(MapContent[] source, ref MapContent[] des)
	{
		for(int i = 0; i < source.Length; ++ i)
		{
			// Only random and package entries have their mapID shifted; entries of any other type
			// keep their mapID unchanged.
			MapContent temp = new MapContent(source[i].type, source[i].mapID, source[i].obstacleID, source[i].speed);

			if(source[i].type == MapType.random) 
			{
				temp.mapID += randomOffset;
			}
			else if(source[i].type == MapType.package)
			{
				temp.mapID += packageOffset;
			}
			
			des[i] = temp;
		}
	}

	private void ConcatMapLibs(MapLib[] source, ref MapLib[] des, int offset)
	{
		for(int i = 0; i < source.Length; ++ i)
		{
			des[i+offset] = new MapLib();
			des[i+offset].info = source[i].info;
			des[i+offset].maps = source[i].maps;
		}
	}
}
