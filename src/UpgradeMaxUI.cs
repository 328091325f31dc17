/*
 * Panel for a role's max-level upgrade. ShowPage stores the role id and looks up the role item,
 * adding 100 to ids below 100 (3 becomes 103). It then fills two attribute labels and places the
 * role model on the boat. From Awake to OnDestroy it listens for ItemUpgradeEvent. Each event
 * closes the panel if the role has reached the max level, and redraws the role otherwise. A sound
 * plays each time the panel is enabled.
 */
using UnityEngine;

public class UpgradeMaxUI : MonoBehaviour
{

    public const string Name = "OneKeyFullLevelPanel";
    public static UpgradeMaxUI instance;

    public UnityEngine.Transform LeftArea ;

    private GameObject boat;
    public int roleId=0;
   
    private Item mRole = null;


    void OnEnable() {
        MusicManager.instance.PlayerSound(MusicType.UpgradeMax);   
    }
    private GameObject player1;

   
    public UILabel maxCoinAttrLabel;
    public UILabel maxPropAttrLabel;

 

    public static void Show(int roleId,int depth = 0)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(roleId);
    }
    private void ShowPage(int roleId)
    {
        // The field keeps the id as passed, and ShowUserMaxAttr and AddRoleOnBoat read the field.
        // Only the local copy gets the +100 offset for the item lookup.
        this.roleId = roleId;
        if (roleId < 100) {
            roleId += 100;
        }
        mRole = ItemManager.instance.GetItem(roleId);
        ShowUserMaxAttr();
        Flush();
    }

    /// <summary>
    /// ShowUserMaxAttr runs here with roleId 0 (role 100); ShowPage runs it again for the shown role.
    /// </summary>
    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
        ShowUserMaxAttr();
    }


    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

  


    /// <summary>
    /// Finds the Boat child once and caches it, then rebuilds the role model there at the maximum
    /// level.
    /// </summary>
    private void Flush()
    {

        if (!boat)
        {
            boat = LeftArea.FindChild("Boat").gameObject;
        }

        AddRoleOnBoat(boat.transform, LTUIInterface.instance.GetRoleMaxLevel());
    }

    /// <summary>
    /// Reads the level-5 description of roleId and splits it on commas. The first part goes to the
    /// coin label and the second to the prop label, so "a,b" shows a and b. An empty description
    /// clears both labels.
    /// </summary>
    private void ShowUserMaxAttr()
    {
        RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);

        string intro = RoleManager.instance.getRoleLevelAttr(roleId, 5).desc;

        if (!intro.Equals(""))
        {
            string[] strs = intro.Split(',');
            maxCoinAttrLabel.text = strs[0];
            maxPropAttrLabel.text = strs[1];
        }
        else
        {
            maxCoinAttrLabel.text = "";
            maxPropAttrLabel.text = "";
        }
    }


    /// <summary>
    /// Destroys the previous model, takes the role's prefab and sends it setup messages: a
    /// skateboard at the given level, water particles hidden, and an idle animation. It then
    /// attaches the prefab to the boat.
    /// </summary>
    private void AddRoleOnBoat(UnityEngine.Transform boat, int level)
    {
        if (player1 != null)
            Destroy(player1);

        player1 = RoleManager.instance.getRoleModel(roleId, -1).prefab;

        player1.SendMessage("createSkateBoard", level, SendMessageOptions.DontRequireReceiver);
        player1.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        // Random.Range with ints excludes the max, so the idle animation is 1 or 2. Unlike the two
        // messages above, this one requires a receiver.
        player1.SendMessage("playIdleAni", Random.Range(1, 3));

        if (player1 != null)
        {
            AddRoleOnBoatPos(player1, boat.transform);
        }
    }

    /// <summary>
    /// Resets the local transform so the role sits exactly on the anchor. Every child renderer's
    /// object moves to the UI1 layer.
    /// </summary>
    private void AddRoleOnBoatPos(GameObject role, UnityEngine.Transform pos)
    {
        role.transform.parent = pos;
        role.transform.localPosition = Vector3.zero;
        role.transform.localRotation = Quaternion.identity;
        role.transform.localScale = Vector3.one;

        Renderer[] rds = role.GetComponentsInChildren<Renderer>();

        foreach (Renderer rd in rds)
        {
            rd.gameObject.layer = LayerMask.NameToLayer("UI1");
        }
    }


    public void OnClose()
    {

        UIManager.instance.HidePanel(Name);
    }

    public void OnMaxUpgrade()
     {

         Item role = mRole;

         // Redraws only while the role is below the max level.
         if (role.Level < LTUIInterface.instance.GetRoleMaxLevel()) {
             Flush();
         }
    }

    /// <summary>
    /// Does not check which item the event names; it looks only at the shown role's level.
    /// </summary>
    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {

        if (mRole.Level == LTUIInterface.instance.GetRoleMaxLevel())
        {
            OnClose();
        }
        else
        {
            Flush();
        }


    }



}
