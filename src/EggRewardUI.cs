/*
 * Shows the result of an egg draw started from OpenEggUI. It binds each drawn item to a pooled
 * reward slot and animates the slots into place. In a multi-item draw, each slot's finished intro
 * starts the next slot, so the items fill two rows. With a fragment id, it either previews the
 * item the fragments promise or, once enough fragments are owned, swaps them for that item when
 * the chain ends or the panel closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EggRewardUI : MonoBehaviour {
    private const string Name = "EggRewardUI";

    /// <summary>
    /// Set in Awake and read by the static Show, so Show needs an awoken instance.
    /// </summary>
    private static EggRewardUI instance;

    public UILabel labNums;
    public UILabel labName;
    public GameObject rlNote;

    public UILabel labPayAnnotate;
    public UILabel labPayBtn;

    private Vector3 center;

    /// <summary>
    /// 显示模型的UITexture
    /// </summary>
    public GameObject m_Models;
    /// <summary>
    /// 3D宠物的父节点
    /// </summary>
    public Transform m_ModelsFather;
    /// <summary>
    /// UITexture的父节点
    /// </summary>
    public Transform m_DefaultFather;
    /// <summary>
    /// 3D坐骑的父节点
    /// </summary>
    public Transform m_RiderModelFather;
    /// <summary>
    /// 3D宠物
    /// </summary>
    public GameObject m_TheModel;

    /// <summary>
    /// 来自哪个UI(孵蛋\进化)
    /// </summary>
    private OpenEggFrom from;

    void Awake() {
        instance = this;
    }

    bool flag = false;
    /// <summary>
    /// Only the local copy of center has its z zeroed. The panel depth is the egg panel's absolute
    /// local z plus 500, e.g. z = -200 gives 700.
    /// </summary>
    public static void Show(OpenEggFrom from, List<Item> items, int itemId, int fragmentId, int count, Vector3 center, float price, int priceInLess, int priceType) {
        center.z = 0f;
        UIManager.instance.ShowPanel(Name, (int)Mathf.Abs(UIManager.instance.GetPanel(OpenEggUI.Name).transform.localPosition.z) + 500);
        instance.ShowPage(from, items, itemId, fragmentId, count, center, price, priceInLess, priceType);
    }

    public void ShowPage(OpenEggFrom from, List<Item> items, int itemId, int fragmentId, int count, Vector3 center, float price, int priceInLess, int priceType) {
        this.from = from;
        this.center = center;
        ShowEggReward(items, itemId, fragmentId, count, price, priceInLess, priceType);
    }

    private int size;
    private int exchangeItemId;
    private int fragmentId;
    private int fragmentNum;
    /// <summary>
    /// Slots from the second row on fly with these rates added to startSpeed and startAccelerate.
    /// </summary>
    public int speedAddRate = 400;
    public int accelerateAddRate = 1000;
    public float startSpeed = 100f;
    public float startAccelerate = 200f;
    private float price;
    private int priceType;
    /// <summary>
    /// Reused across draws and grown only when a draw has more items than slots made so far.
    /// </summary>
    private List<EggRewardItem> scripts = new List<EggRewardItem>();
    public int line1Y = 130;
    public int line2Y = -50;
    public int rewardBetweenWidth = 120;
    private List<Item> items;
    /// <summary>
    /// True when the owned fragments already cover the exchange; cleared once OnEnd runs so the
    /// exchange happens once.
    /// </summary>
    private bool closeAfterAnima = false;
    public Transform rewardContainer;
    public GameObject EggRewardItemModel;
    public GameObject rlReward;

    private void ShowEggReward(List<Item> items, int itemId, int fragmentId, int count, float price, int priceInLess, int priceType) {
        exchangeItemId = itemId;
        this.fragmentId = fragmentId;
        fragmentNum = count;
        this.items = items;
        this.price = price;
        this.priceType = priceType;

        if (labPayAnnotate != null) {
            labPayAnnotate.gameObject.SetActive(false);
        }

        if (priceType == 1) { //钻石抽蛋
            labPayBtn.text = price + "元 超级十连抽";
        } else {
            PetManager.SharedPetManager().mPetInf.TryShowPaymentNote(labPayAnnotate, price, priceInLess, priceType);
            labPayBtn.text = "再来一次";
        }
        rlReward.SetActive(true);
        // flag turns on the chained animation in onAnimaEvent, so a single item never chains.
        size = items.Count;
        if (items.Count > 1) {
            flag = true;
        } else {
            flag = false;
        }
        for (int i = 0; i < size; i++) {
            Item item = items[i];
            EggRewardItem script;
            // onAnimaEvent is subscribed only when a slot is created, so a reused slot is not
            // subscribed twice.
            if (scripts.Count > i) {
                script = scripts[i];
            } else {
                GameObject obj = (GameObject)Instantiate(EggRewardItemModel);
                obj.name = "item-" + i;
                script = obj.GetComponent<EggRewardItem>();
                obj.transform.parent = rewardContainer;
                obj.transform.localScale = Vector3.one;
                scripts.Add(script);
                script.anima.callback += onAnimaEvent;
            }
            script.BindData(item, -1);
            script.gameObject.SetActive(false);
        }
        //准备碎片
        if (fragmentId > 0) {
            // Fewer than count fragments on a multi-item, non-evolve draw previews the promised
            // item and its model. At least count fragments outside an evolve draw arm the
            // exchange. E.g. count 10 with 7 owned previews; with 10 owned it exchanges.
            Item fragment = ItemManager.instance.GetItem(fragmentId);
            //拥有碎片小于10
            if (fragment.Count < count && items.Count != 1 && from != OpenEggFrom.Evolue_Pet) {
                //显示碎片
                closeAfterAnima = false;
                Item exchangeItem = ItemManager.instance.GetItem(itemId);
                labName.text = "必得" + exchangeItem.name + "!";
                rlNote.SetActive(true);
                labNums.text = "再来1次,";
                m_Models.SetActive(true);
                if (exchangeItem.tag == "pet") {
                    CreatPetModel(itemId);
                } else if (exchangeItem.tag == "rider") {
                    PetManager.SharedPetManager().mPetInf.CreateRiderModel(itemId, ref m_TheModel, m_RiderModelFather, m_DefaultFather);
                } else {
                    Debug.LogError("Create Model Wrong");
                }
            } else {//正常抽蛋或拥有10个碎片
                // Evolve draws never arm the exchange, even with enough fragments.
                if (fragment.Count >= count && from != OpenEggFrom.Evolue_Pet) {
                    closeAfterAnima = true;
                } else {
                    closeAfterAnima = false;
                }
                rlNote.SetActive(false);
                m_Models.SetActive(false);
            }
        } else {
            closeAfterAnima = false;
            rlNote.SetActive(false);
            m_Models.SetActive(false);
        }
        StartCoroutine(StartAnima());
    }

    private int nextId = -1;
    /// <summary>
    /// Starts only the first slot; onAnimaEvent chains the rest. Needs size 1 or at least 2, as the
    /// layout divides by size / 2.
    /// </summary>
    private IEnumerator StartAnima() {
        if (size == 1) { //单抽
            nextId = -1;
            scripts[0].ShowAnima(center, Vector3.zero, startSpeed, startAccelerate, 0f);
        } else {
            nextId = 1;
            // Slot i goes to column i % (size/2) minus (size/2 - 1)/2, times rewardBetweenWidth,
            // and to row i / (size/2); for size 10, slot 0 sits at x = -240 on line1Y.
            scripts[0].ShowAnima(center, new Vector3((0 % (size / 2) - (size / 2 - 1) / 2) * rewardBetweenWidth, ((0 / (size / 2)) == 0 ? line1Y : line2Y)),
                 startSpeed, startAccelerate, (nextId - 1) * 0.05f);
        }
        yield return 1;
    }

    //隐藏奖励
    public void HideReward() {
        for (int i = 0, len2 = scripts.Count; i < len2; i++) {
            scripts[i].gameObject.SetActive(false);
        }
        rlReward.SetActive(false);
        UIManager.instance.HidePanel(Name, false);
        //检查是否有宠物碎片
        PetManager.SharedPetManager().mPetInf.CheckFragment();
    }
    //再来一次
    public void ReTry() {
        PetDebugLog.SendButtonLog(PetButtonID.十连抽再来一次按钮);
        // Hides first so the panel is cleared before OpenEggUI starts the next draw.
        HideReward();
        OpenEggUI.instance.Retry(false);
    }

    private void OnClose() {
        // Drops any pending Invoke of this method so a delayed close does not follow a manual one.
        CancelInvoke("OnClose");
        HideReward();
        // An exchange still armed here, e.g. on a single draw where no chain runs, happens on
        // close.
        if (closeAfterAnima) {
            OnEnd();
        }
    }

    private void OnEnd() {
        Item exchangeItem = ItemManager.instance.GetItem(exchangeItemId);
        UIManager.instance.showAlertTip("已成功兑换" + exchangeItem.name);
        ItemManager.instance.UseItem(fragmentId, fragmentNum);
        ItemManager.instance.AddItem(exchangeItem.itemId, 1);
    }

    public void onAnimaEvent(LTAnimation target, bool intro, bool finish) {
        // Acts only on a finished intro in a multi-item draw.
        if (flag) {
            if (intro && finish) {
                // nextId runs from 1 to size - 1 with the StartAnima layout, a 0.05 s delay per
                // index and the speed boost from the second row on; for size 10, slot 7 lands at x
                // = 0 on line2Y.
                if (nextId > 0 && nextId < size) {
                    EggRewardItem script = scripts[nextId];
                    script.ShowAnima(center, new Vector3((nextId % (size / 2) - (size / 2 - 1) / 2) * rewardBetweenWidth,
                        (nextId / (size / 2)) == 0 ? line1Y : line2Y),
                        startSpeed + speedAddRate * (nextId < size / 2 ? 0 : 1),
                        startAccelerate + accelerateAddRate * (nextId < size / 2 ? 0 : 1), nextId * 0.05f);
                    nextId++;
                } else {
                    // After the last slot an armed exchange runs once; clearing the flag stops
                    // OnClose repeating it.
                    if (closeAfterAnima) {
                        closeAfterAnima = false;
                        OnEnd();
                    }
                }
            }
        }
    }

    private void CreatPetModel(int _itemId) {
        Item exchangeItem = ItemManager.instance.GetItem(_itemId);
        //孵蛋UI只显示当前孵出的宠物
        //删上次的
        if (m_TheModel != null) {
            Destroy(m_TheModel);
        }
        PetModelItem loadModel = PetModelManager.SharedPetModelManager().loadPetModel2(_itemId, false);
        // A prefab is skinned by the item's Level, set idle with particles stopped and put on the
        // Water layer under m_ModelsFather. Otherwise the default object is shown as a texture
        // under m_DefaultFather.
        if (loadModel.isPrefab) {
            m_TheModel = loadModel.prefab;
            m_TheModel.SendMessage("UpdateSkin", exchangeItem.Level, SendMessageOptions.DontRequireReceiver);
            m_TheModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
            m_TheModel.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
            NGUITools.SetLayer(m_TheModel, LayerMask.NameToLayer("Water"));
            m_TheModel.transform.parent = m_ModelsFather;
        } else {
            m_TheModel = loadModel.defaultObj.gameObject;
            loadModel.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
            m_TheModel.transform.parent = m_DefaultFather;
        }
        m_TheModel.transform.localScale = Vector3.one;
        m_TheModel.transform.localPosition = Vector3.zero;
        m_TheModel.transform.localEulerAngles = Vector3.zero;
    }
}
