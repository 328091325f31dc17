/*
 * Holds the scroll distance data and the GameMoveBoxControl, which registers itself here from its
 * Awake. The instance property returns the cached manager, else one found in the scene, else a new
 * one made through ManagerGeneral.addNewManager. init replaces the data, setting moveDistance back
 * to zero, and returns the control to its start position.
 */
using System;
using UnityEngine;

/// <summary>
/// 卷屏的管理器
/// </summary>
public class GameMoveBoxManager : MonoBehaviour
{
	public GameMoveBoxData data = null;
    public GameMoveBoxControl moveControl = null;
    private static GameMoveBoxManager _instance;

    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {
        data = new GameMoveBoxData();

        Debug.Log("GameMoveBoxManager is init.");
        if (moveControl != null) moveControl.init();
    }

    public static GameMoveBoxManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameMoveBoxManager tempManager = GameObject.FindObjectOfType(typeof(GameMoveBoxManager)) as GameMoveBoxManager;

                if (tempManager != null)
                    _instance = tempManager;
                else
                {
                    Type compType = Type.GetType(typeof(GameMoveBoxManager).FullName);

                    _instance = ManagerGeneral.addNewManager(compType) as GameMoveBoxManager;
                }
            }

            return _instance;
        }
    }
}

[Serializable]
public class GameMoveBoxData
{
    /// <summary>
    /// 移动的距离
    /// </summary>
    public float moveDistance = 0;


}
