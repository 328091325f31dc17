/*
 * Inspector context-menu helpers: one writes the configured food array to a config file, the other
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// 配置文件读取
/// </summary>
public class PetConfigDebug : MonoBehaviour {

    [ContextMenu("生成默认宠物配置文件")]
    public void CreateDeafultPetConfig()
    {
    }

    [ContextMenu("生成默认食物配置文件")]
    public void CreateDefaultPetFood()
    {
        PetFood[] food = PetManager.SharedPetManager().m_PetConfigs.m_PetFoodArr;
        FileUtil.writeConfigToFile("tmp_pet_config", food,false);
    }
}
