/*
 * Tracks the EnemyGroupItem children of one group for a parent Enemy. init stores the parent and
 * activates and initialises each child item with the parent's data. Items report their deaths
 * through onItemDead, and once the list is empty the parent's onGroupDead is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class EnemyGroupControl : MonoBehaviour
{
	private Enemy parent = null;
	private Transform mTrans = null;
	private List<EnemyGroupItem> items = null;
	public Transform endPoint;

	private void Awake()
	{
		mTrans = transform;
	
	}

	public Transform getEndPoint()
	{
		return endPoint;
	}

	public Enemy getParentEnemy()
	{
		return parent;
	}
	/// <summary>
	/// 获取所有子物体
	/// </summary>
	private void getAllChildItem()
	{
		EnemyGroupItem[] tempItems = mTrans.GetComponentsInChildren<EnemyGroupItem>(true);
		items = new List<EnemyGroupItem>();

		for (int i = 0, imax = tempItems.Length; i < imax; i++)
		{
			tempItems[i].gameObject.SetActive(true);

			tempItems[i].init(this, parent.data);

			items.Add(tempItems[i]);
		}

		tempItems = null;

	}

	public void onItemDead(EnemyGroupItem item)
	{
		items.Remove(item);// 当其中一个子物体死亡

		if (items.Count == 0)
		{
			parent.onGroupDead();
		}
	}

	public void setAllItemDead()
	{
		for (int i = items.Count - 1; i >= 0; i--)
		{
			// Walking backwards and re-checking the count keeps the index valid if the list
			// shrinks while items die.
			if (i >= items.Count)
				continue;

			if (items[i] != null)
			{
				items[i].onDead(true);
			}
		}
	}

	public void init(Enemy parent)
	{
		this.parent = parent;
		// Must run after the parent is assigned, because each item is initialised with
		// parent.data.
		getAllChildItem();
	
	}
}
