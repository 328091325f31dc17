/*
 * Holds endless-mode settings behind a lazily resolved singleton: a list of level data, and a
 * multiplier that scales character life relative to the previous round. The accessor returns an
 * instance found in the scene by FindObjectOfType, or otherwise one from
 * ManagerGeneral.addNewManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessManager : MonoBehaviour

{
    static EndlessManager _instance;

    //关卡数据
    public List<LevelData> levelDatas = null;

    //无尽模式中，角色生命值是上一局的多少倍
    public float endlessLifeMult = 1;

    /// <summary>
    /// The list always starts with three default LevelData entries.
    /// </summary>
    public EndlessManager()
    {
        levelDatas = new List<LevelData>();
        levelDatas.Add(new LevelData());
        levelDatas.Add(new LevelData());
        levelDatas.Add(new LevelData());
    }

    public static EndlessManager instance
    {
        get
        {
            if (_instance == null)
            {
                EndlessManager insta = FindObjectOfType<EndlessManager>();
                if (insta != null)
                    _instance = insta;
                else
                {
                    System.Type type = System.Type.GetType(typeof(EndlessManager).FullName);
                    _instance = ManagerGeneral.addNewManager(type) as EndlessManager;
                }
            }
            return _instance;
        }
    }
}
