/*
 * Evolve screen for the selected pet. It shows current and next models, star rows, skill text and
 * fragment progress, with buttons for normal evolve and super evolve. OnEnable and Refresh run
 * InitData, InitModel and InitUI in that order, because the UI reads the attribute, next evolution
 * data and item that InitData loads. A failed evolve opens EvolveTipUI at depth 1500, which calls
 * Refresh after it succeeds. Item count events keep the progress section current while the
 * listener is registered between Awake and OnDestroy.
 */
using UnityEngine;
public class EvolveUI : MonoBehaviour {

    /// <summary>
    /// Set on each enable, so EvolveTipUI can refresh the last opened screen.
    /// </summary>
    public static EvolveUI instance;
    public static string name = "EvolvePanel";

    private int petId;

    private EvoResult evoResult;

    private PetAttribute petAttribute;

    private PetEvolutionData petEvolutionData;

    private Item petItem;

    public GameObject nowModel;
    public GameObject nextModel;
    public GameObject nextLevelObject;
    public GameObject maxLevelSprite;

    public UISprite petNum;
    public UISprite[] nowQuality;
    public UISprite[] nextQuality;

    public Transform nowPetPosition;
    public Transform nextPetPosition;

    public UILabel evolveProcess;
    public UILabel crurSkillInfo;
    public UILabel nextSkillInfo;

    public UISprite petAvatar;
    public UISprite petNameSpriteNow;
    public UISprite petNameSpriteNext;
    public UILabel nameLabel1;
    public UILabel nameLabel2;

    //宠物等级
    private string[] petSpriteName = new string[] { "cw_jinhuabaidi","cw_jinhualandi",
                                                    "cw_jinhualvdi","cw_jinhuazidi",
                                                    "cw_jinhuachengdi"};

    void Awake()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnFragmentAddEvent);
    }

    void OnEnable()
    {
        instance = this;
        InitData();
        InitModel();
        InitUI();
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnFragmentAddEvent);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(name, false);

        // Lets an open pet-check panel update after this one closes; DontRequireReceiver avoids an
        // error if it has no Refresh method.
        if(UIManager.instance.GetPanel(CheckPetUI.Name)!=null) UIManager.instance.GetPanel(CheckPetUI.Name).SendMessage("Refresh",SendMessageOptions.DontRequireReceiver);
    }

    //一键进化
    public void OnEvolve()
    {
        // InitData reloads the selected pet and its next evolution data before evolving.
        InitData();
        Item curPetItem = PetManager.SharedPetManager().GetPetItem(petId);
        dealEvole();
    }

    //进化
    void dealEvole()
    {
        Item curPetItem = PetManager.SharedPetManager().GetPetItem(petId);
        // Records the evolve intent; each failure branch below records it again with a different
        // fourth argument.
        LogSender.SaveIntentPayInfo(PayReason.PayReason_EvolveConsume, curPetItem.itemId, curPetItem.Level, 1, PayPos.PayPos_PetMainMenu, "");
        evoResult = PetManager.SharedPetManager().PetEvolve(petId,EvoMode.Normal);

        if (evoResult == EvoResult.InsufficientPet)
        {
            LogSender.SaveIntentPayInfo(PayReason.PayReason_EvolveConsume, curPetItem.itemId, curPetItem.Level, 2, PayPos.PayPos_PetMainMenu, "");
            // Passes the required fragment count from the data loaded before the attempt, and
            // EvolveTipUI shows it as the target.
            EvolveTipUI.Show(EvoleType.Evolue_Suipian, petEvolutionData.m_RequiredCount,petId,1500);
        }
        else if (evoResult == EvoResult.NonQualified)//宠物等级未达标
        {
            LogSender.SaveIntentPayInfo(PayReason.PayReason_EvolveConsume, curPetItem.itemId, petEvolutionData.m_RequiredLevel, 3, PayPos.PayPos_PetMainMenu, "");
            EvolveTipUI.Show(EvoleType.Evolue_Level, petEvolutionData.m_RequiredLevel, petId,1500);
        }
        else
        {
            // Any other result counts as success: the consumption is logged and the screen
            // rebuilt.
            AldeniaManager.instance.logSender.sendConsumeLog(curPetItem.itemId, 0, -1);
            Refresh();
        }
    }

    //超级进化（一键进化到最高血统）
    public void OnSuperEvolve()
    {
        Item curPetItem = PetManager.SharedPetManager().GetPetItem(petId);
        LogSender.SaveIntentPayInfo(PayReason.PayReason_EvolveConsume, curPetItem.itemId, curPetItem.Level, 1, PayPos.PayPos_PetMainMenu, "");
        // The pet only changes in DealSuperEvolve, after the payment reports success.
        PaymentManager.instance.StartOneUpgrade(-1, curPetItem.itemId, DealSuperEvolve);
    }

    public void DealSuperEvolve(bool result,int param1,int param2)
    {
        if(result)
        {
            evoResult = PetManager.SharedPetManager().PetEvolveToMax(petId);
            Refresh();
        }
    }

    public void Refresh()
    {
        InitData();
        InitModel();
        InitUI();
    }

    void InitModel()
    {
        // Old models are removed before new ones are made, so repeated refreshes do not stack
        // models.
        Destroy(nowModel);
        Destroy(nextModel);

        petId = PetManager.SharedPetManager().GetSelectedPetId();
        petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);
        // Two separate instances of the same pet model are created; the second is switched to its
        // next-stage look.
        nowModel = PetModelManager.SharedPetModelManager().GetUIPetModel(petId);
        nextModel = PetModelManager.SharedPetModelManager().GetUIPetModel(petId);

        if (nowModel)
        {
            // Each model is set at its anchor's origin with no rotation and unit scale.
            nowModel.transform.parent = nowPetPosition;
            nowModel.transform.localPosition = Vector3.zero;
            nowModel.transform.localRotation = Quaternion.identity;
            nowModel.transform.localScale = new Vector3(1,1,1);
            nextModel.GetComponent<PetModelCtrl>().ShowNextModel();
            nextModel.transform.parent = nextPetPosition;
            nextModel.transform.localPosition = Vector3.zero;
            nextModel.transform.localRotation = Quaternion.identity;
            nextModel.transform.localScale = new Vector3(1,1,1);
        }
    }

    //数据获取
    void InitData()
    {
        petId = PetManager.SharedPetManager().GetSelectedPetId();
        petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);

        petEvolutionData = PetManager.SharedPetManager().GetNextPetEvoData(petId, petAttribute.m_EvoLevel);
        // The pet's item id is its pet id plus 31, the same offset the logo classes use for egg
        // items.
        petItem = PetManager.SharedPetManager().GetItemById(petId + 31);
    }

    void InitUI()
	{
        Debug.Log("NOW LEVEL "+petAttribute.m_EvoLevel+" petAttribute.m_Config.m_MaxEvoLevel "+petAttribute.m_Config.m_MaxEvoLevel);
        InitLevelNormalUI();
        InitLevelMaxUI();
	}

    public void AddPetNum()
    {
        PetAttribute curPetAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);

        Refresh();
    }

    //宠物各等级正常情况下的进度表现
    void InitLevelNormalUI()
    {
        //星星展示
        for (int i = 0; i < nowQuality.Length; i++)
        {
            // With evolution level 2: stars 0 and 1 are filled in both rows, star 2 is empty now
            // and filled next if 2 ≤ m_MaxLevel, and later stars are empty in both.
            if (i < petAttribute.m_EvoLevel)
            {
                nowQuality[i].spriteName = "sj_shixing";
                nextQuality[i].spriteName = "sj_shixing";
            }
            else if (i < petAttribute.m_EvoLevel + 1 && i <= petAttribute.m_Config.m_MaxLevel)
            {
                nowQuality[i].spriteName = "sj_kongxing";
                nextQuality[i].spriteName = "sj_shixing";
            }
            else
            {
                nowQuality[i].spriteName = "sj_kongxing";
                nextQuality[i].spriteName = "sj_kongxing";
            }
        }
        petAvatar.spriteName = ItemManager.instance.GetItem((ItemID)petAttribute.m_Config.upgradeFragmentId).spriteName;
        // Expects an evolution level from 1 to 5 to stay inside the five frame names.
        petNameSpriteNow.spriteName = petSpriteName[petAttribute.m_EvoLevel-1];
        // The buff bonus is a fraction shown as a percentage, so 0.15 reads "15%".
        crurSkillInfo.text = petAttribute.GetBuffDescription() + petAttribute.GetBuffBonus(petAttribute.m_EvoLevel) * 100 + "%\n"+petAttribute.GetSkillDescription()+"\n冷却时间" + petAttribute.GetSkillCD(petAttribute.m_EvoLevel) + "秒";
        nameLabel1.text = nameLabel2.text = petItem.name;
    }

    //等级满级后的UI
    void InitLevelMaxUI()
    {
        // At or above the max evolution level the next-stage column is hidden, so the frame lookup
        // by the current level below is skipped.
        if (petAttribute.m_EvoLevel >= petAttribute.m_Config.m_MaxEvoLevel)
        {
            nextLevelObject.SetActive(false);
            maxLevelSprite.SetActive(true);
        }
        else
        {
            nextLevelObject.SetActive(true);
            maxLevelSprite.SetActive(false);
            // Progress is owned count over required count, for example "3/10" with a fill of 0.3;
            // adding 0.0f forces float division.
            evolveProcess.text = ItemManager.instance.GetItem((ItemID)petAttribute.m_Config.upgradeFragmentId).Count + "/" + petEvolutionData.m_RequiredCount;
            petNum.gameObject.SetActive(true);
            petNum.fillAmount = ItemManager.instance.GetItem((ItemID)petAttribute.m_Config.upgradeFragmentId).Count / (petEvolutionData.m_RequiredCount + 0.0f);
            petNameSpriteNext.spriteName = petSpriteName[petAttribute.m_EvoLevel];
            nextSkillInfo.text = petAttribute.GetBuffDescription() + petAttribute.GetBuffBonus(petAttribute.m_EvoLevel + 1) * 100 + "%\n" + petAttribute.GetSkillDescription() + "\n冷却时间" + petAttribute.GetSkillCD(petAttribute.m_EvoLevel + 1) + "秒";
        }
    }

    //UI层面进化碎片数量同步
    public void OnFragmentAddEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent msg = (ItemCountChangeEvent)evt;
        ItemID itemId = msg.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        // Only fragment count changes redraw the progress section; the rest of the screen is left
        // as it is.
        if (item.tag == "fragment")
        {
            InitLevelMaxUI();
        }
    }
}
