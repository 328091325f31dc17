/*
 * Shows one gift entry: a 3D model and up to two item icons. Bind scans the config items, sending
 * items tagged role, rider, skin or pet to SetModelData. Other items fill leftProp, then
 * rightProp, and empty slots are hidden. SetModelData loads the model through the role, pet or
 * rider manager and places it under modelContainer. Refresh later re-sends the per-tag animation
 * and particle messages to that model.
 */
using UnityEngine;

public class ItemForModel : MonoBehaviour
{
    public ItemLogoInfo leftProp;
    public ItemLogoInfo rightProp;

    public Transform modelContainer;
    public UILabel labDesc;

    public float sizeForPet;
    /// <summary>
    /// Unlike the other sizes, this one has a default value.
    /// </summary>
    public float sizeForDefaultPet = 0.7f;
    public float sizeForRider;
    public float sizeForDefaultRider;
    public float sizeForRole;
    public float sizeForDefautRole;

    public Vector3 posForPet;
    public Vector3 posForDefaultPet;
    public Vector3 posForRider;
    public Vector3 posForDefaultRider;
    public Vector3 posForRole;
    public Vector3 posForDefaultRole;

    public float height = 100f;
    public float startY = -276f;
    public float fixY = 50f;

    PropPageConfig config;
    /// <summary>
    /// model and item hold the last model-tagged entry Bind handled; Refresh does nothing unless
    /// both are set.
    /// </summary>
    GameObject model = null;
    /// <summary>
    /// Read only by Test.
    /// </summary>
    public int itemId;
    Item item = null;

    public void Bind(PropPageConfig config)
    {
        this.config = config;
        Item tmpItem;
        // Counts filled icon slots: the first non-model item goes left and every later one right,
        // so a third item overwrites the second on rightProp.
        int idx = 0;
        int length = config.items.Count;
        labDesc.text = config.desc;
        for (int i = 0; i < length; i++)
        {
            tmpItem = config.items[i];
            if (tmpItem.tag == "role" || tmpItem.tag == "rider" || tmpItem.tag == "skin" || tmpItem.tag == "pet")
            {
                // When several model items exist, each is placed; the last one stays in item and
                // model.
                item = tmpItem;
                SetModelData(tmpItem);
            }
            else
            {
                if (idx == 0)
                {
                    SetData(leftProp, tmpItem);
                    idx++;
                }
                else
                {
                    SetData(rightProp, tmpItem);
                    idx++;
                }
            }
        }

        // 0 filled hides both slots, 1 hides only the right one, and 2 or more hides none.
        if (idx < 2)
        {
            SetData(rightProp, null);
        }

        if (idx < 1)
        {
            SetData(leftProp, null);
        }
    }

    public void Refresh()
    {
        // Both fields are set only by Bind through SetModelData.
        if (model == null || item == null)
        {
            return;
        }
        if (item.tag == "role")
        {
            // DontRequireReceiver lets models without a matching handler ignore the message; role
            // and skin get the same two messages.
            model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
            model.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        }
        else if (item.tag == "pet")
        {
            model.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
        }
        else if (item.tag == "rider")
        {
            model.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
        }
        else if (item.tag == "skin")
        {
            model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
            model.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// A prefab model uses the sizeFor and posFor values and is turned to -180 degrees yaw (riders
    /// -145). A default object uses the default size and position with zero rotation.
    /// </summary>
    void SetModelData(Item item)
    {
        GameObject modelPrefab = null;
        float scale = 0f;
        Vector3 pos = Vector3.zero;
        Vector3 eular = Vector3.zero;

        RoleAttr curRoleAttr = null;
        RoleModelItem roleModelItem;
        if (item.tag == "role")
        {
            curRoleAttr = RoleManager.instance.getRoleAttr(item.itemId);
            roleModelItem = RoleManager.instance.getRoleModel(item.itemId, 0, false);
            if (roleModelItem.isPrefab)
            {
                modelPrefab = roleModelItem.prefab;
                scale = sizeForRole;
                pos = posForRole;
                eular = new Vector3(0f, -180f, 0f);
            }
            else
            {
                modelPrefab = roleModelItem.defaultObj.gameObject;
                scale = sizeForDefautRole;
                pos = posForDefaultRole;
            }
            // Messages go to the object before it is reparented and placed.
            modelPrefab.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
            modelPrefab.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        }
        else if (item.tag == "pet")
        {
            PetModelItem petModelItem = PetModelManager.SharedPetModelManager().loadPetModel(item.itemId, false);
            if (petModelItem.isPrefab)
            {
                modelPrefab = petModelItem.prefab;
                scale = sizeForPet;
                pos = posForPet;
                eular = new Vector3(0f, -180f, 0f);
            }
            else
            {
                modelPrefab = petModelItem.defaultObj.gameObject;
                scale = sizeForDefaultPet;
                pos = posForDefaultPet;
            }
            modelPrefab.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
        }
        else if (item.tag == "rider")
        {
            RiderModelItem riderModelItem = RiderModelManager.Instance.loadRiderModel(item.itemId);
            if (riderModelItem.isPrefab)
            {
                modelPrefab = riderModelItem.prefab;
                scale = sizeForRider;
                pos = posForRider;
                eular = new Vector3(0f, -145f, 0f);
            }
            else
            {
                modelPrefab = riderModelItem.defaultObj.gameObject;
                scale = sizeForDefaultRider;
                pos = posForDefaultRider;
            }
            // Only the rider branch checks for a null object before sending.
            if (modelPrefab != null)
                modelPrefab.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
        }
        else if(item.tag=="skin")
        {
            int skinPostion=0;
            // findSkinOwner returns the owning role's id and writes the skin slot through ref;
            // that role's model is then loaded with that skin.
            int roleID= RoleManager.instance.findSkinOwner(item.itemId, ref skinPostion);
             roleModelItem = RoleManager.instance.getRoleModel(roleID, skinPostion, false);
            if (roleModelItem.isPrefab)
            {
                modelPrefab = roleModelItem.prefab;
                scale = sizeForRole;
                pos = posForRole;
                eular = new Vector3(0f, -180f, 0f);
            }
            else
            {
                modelPrefab = roleModelItem.defaultObj.gameObject;
                scale = sizeForDefautRole;
                pos = posForDefaultRole;
            }
            modelPrefab.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
            modelPrefab.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        }

        // Parent is set first so scale, position and rotation are relative to modelContainer.
        modelPrefab.transform.parent = modelContainer;
        modelPrefab.transform.localScale = scale * Vector3.one;
        modelPrefab.transform.localPosition = pos;
        modelPrefab.transform.localEulerAngles = eular;

        model = modelPrefab;
        // NGUITools.SetLayer applies the layer to the model's children as well.
        NGUITools.SetLayer(modelPrefab, LayerMask.NameToLayer("UI2"));
    }

    /// <summary>
    /// A null item hides the slot; otherwise it shows the item's sprite and count.
    /// </summary>
    void SetData(ItemLogoInfo logo, Item item)
    {
        if (item != null)
        {
            logo.rlContent.SetActive(true);
            logo.spLogo.spriteName = item.spriteName;
            logo.labNum.text = item.Count.ToString();
        }
        else
        {
            logo.rlContent.SetActive(false);
        }
    }

    /// <summary>
    /// Runs from the inspector context menu. It writes itemId into the first config item and
    /// re-sends messages to the existing model without loading a new one, so Bind must have run
    /// first.
    /// </summary>
    [ContextMenu("测试")]
    public void Test()
    {
        config.items[0].itemId = itemId;
        Refresh();
    }
}
