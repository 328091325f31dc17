/*
 * A track pickup that shows either an ordinary buff model or, in the TelephoneCharge game mode, an
 * activity model chosen by actType, and reports its collection to CharacterManager as a
 * BuffPropInfo snapshot. The object stays hidden until DeSerialize copies a BuffPropInfo into it,
 * sets isDeserial and calls OnEnable, which decides from the mode, a random roll and the player's
 * charge count whether to show it. Once collected it hides its model and collider, and Update
 * brings it back after autoCreateTime seconds. OnDisable clears isDeserial, so each reuse needs
 * another DeSerialize.
 */
using UnityEngine;

//buff道具基类
[System.Serializable]
public class BaseBuffProp : MonoBehaviour {
	public float buffKeepDuration = 3.0f;
	public float showRate = 100;
	public float autoCreateTime = 2f;
	public bool isNeedTelCharge = false;
	public ActType_20150504 actType = ActType_20150504.无;
	public int showTelChargeRate = 0;
	public string telChargeCount = "0";

    public BuffPropType type;
	//---------编辑器序列化数据---------
    public Transform buffPropTrans;
	public Transform telChargeTrans;
	public Transform redPaperTrans;

	private bool isTriggerd = false;
	private bool isTelephoneCharge = false;
	private bool isDeserial = false;
	private int maxTelCharge = 100;

	private float curReCreateTime = 0;

    //---------缓存数据---------
    //如果是动态生成的buffprop，需提供该配置信息，用来生成相应buff
    public int spawnID;
	void OnEnable(){
      
		maxTelCharge = ActivityManager.Instance.TelChargeMaxTarget;

        // Without a prior DeSerialize, enabling the object turns it straight back off.
        if (!isDeserial)
        {
            gameObject.SetActive(false);
            return;
        }

		// This must come before the int.Parse calls below, because telChargeCount may still hold a
		// range such as "2,5" until it is converted.
		convertChargeCount ();

		int num = Random.Range (0, 101);
		if(GameControl.instance != null &&  GameControl.instance.curGameModel == GameModel.TelephoneCharge){
			// num runs from 0 to 100 inclusive, so a rate of 30 selects the activity model for 31
			// of the 101 values, and a rate of 0 still selects it when num is 0.
			isTelephoneCharge = num <= showTelChargeRate;

			if(isNeedTelCharge && int.Parse(telChargeCount) == 0){
				gameObject.SetActive (false);
				return;
			}	
		}
		else{
			if(LevelModelManager.Instance == null){
				gameObject.SetActive(false);
				return;
			}
		}

		if (isTelephoneCharge) {
			// Unless isAllowLastTel is set, a prize that would bring the player within 3 of
			// maxTelCharge is withheld: with a max of 100, a count of 95 and a prize of 2, 97 >=
			// 97 hides the prop.
			if(GameControl.instance != null && !GameControl.instance.isAllowLastTel){
				int curChargeCount = PlayerControl.Instance.characterData.getChargeCount ();
				if (curChargeCount + int.Parse (telChargeCount) >= maxTelCharge - 3) {
					gameObject.SetActive (false);
					return;
				}
			}

		}
		init ();

    }

	private void init(){
		
		// All three models are hidden first, so only the one picked by setChildActive ends up
		// visible.
		buffPropTrans.gameObject.SetActive (false);
		telChargeTrans.gameObject.SetActive (false);
		redPaperTrans.gameObject.SetActive (false);

		if (CharacterManager.Instance != null) {
			CharacterManager.Instance.changePropTexture (buffPropTrans.renderer.sharedMaterial);
		}
		
		curReCreateTime = 0;
		setChildActive (true);
	}

    void OnDisable()
    {
        isDeserial = false;
        setChildActive(false);
    }

    private void setChildActive(bool isActive)
    {
        // isTriggerd is the inverse of visibility: a hidden prop ignores triggers, and Update uses
        // the flag to run the respawn timer.
        isTriggerd = !isActive;
        GetComponent<BoxCollider>().enabled = isActive;
		if (isTelephoneCharge) {
			activeActTrans (isActive);
		}
		else
			activeBuffProp (isActive);
    }

	private void activeActTrans(bool isActive){
		// Only the 红包 and 话费 values show a model; any other actType shows none.
		if (actType == ActType_20150504.红包) {
			if(redPaperTrans != null)
				redPaperTrans.gameObject.SetActive (isActive);
		}
		else if(actType == ActType_20150504.话费){
			if(telChargeTrans != null)
				telChargeTrans.gameObject.SetActive (isActive);
		}
	}

	private void activeBuffProp(bool isActive){
		if(buffPropTrans != null)
			buffPropTrans.gameObject.SetActive (isActive);
	}

    void OnTriggerEnter(Collider other)
    {     
		if (isTriggerd)
			return;

        if (other.CompareTag("Player") && other.gameObject.name == "Player" || other.CompareTag("Npc"))
        {
            Debug.Log("OnCharacterGotBuff:" + other.name + "__" + type);

			// Serialize takes a fresh snapshot, so the receiver sees the charge count converted in
			// OnEnable.
			if(isTelephoneCharge)
				CharacterManager.Instance.characterGotTelCharge (other.GetComponent<CharacterControl>(), Serialize());
			else
				CharacterManager.Instance.characterGotBuffProp(other.GetComponent<CharacterControl>(), Serialize());
            setChildActive(false);

        }
    }

	/// <summary>
	/// "3" stays 3, while "2,5" becomes a random value from 2 to 5 (the +1 makes the upper bound
	/// inclusive); values after the second are ignored. Near the cap, for example a count of 90 or
	/// more with a max of 100, the result is replaced by 1 or 2.
	/// </summary>
	private void convertChargeCount(){

		if (telChargeCount == "")
			telChargeCount = "0";

		int count = 0;

		string[] values = telChargeCount.Split (',');
		if (values.Length == 1) {
			count = int.Parse(values[0]);
		}
		else if (values.Length > 1) {
			count = Random.Range(int.Parse(values [0]), int.Parse (values [1]) + 1);
		}


		int curTelCharge = PlayerControl.Instance.characterData.getChargeCount ();
		if (curTelCharge >= maxTelCharge - 10)
			count = Random.Range (1, 3);

		telChargeCount = count + "";
		
		if (telChargeCount == "")
			telChargeCount = "0";

	}

    void Update()
    {
        if (!isDeserial)
            return;

        if (isTriggerd)
        {
            curReCreateTime += Time.deltaTime;
            // Respawning calls init directly, so the mode, rate and charge checks in OnEnable are
            // not repeated and isTelephoneCharge keeps its earlier value.
            if (curReCreateTime >= autoCreateTime)
            {
                init();
            }
        }
    }

    public BuffPropInfo Serialize()
    {
        BuffPropInfo info = new BuffPropInfo();

        info.localPosition = transform.localPosition;
        info.localRotation = transform.localRotation;
        info.localScale = transform.localScale;
        info.spawnID = spawnID;
        info.type = type;
        info.colliderSize = GetComponent<BoxCollider>().size;

        info.buffKeepDuration = buffKeepDuration;
        info.showRate = showRate;
        info.isNeedTelCharge = isNeedTelCharge;
        info.actType = actType;
        info.showTelChargeRate = showTelChargeRate;
        info.telChargeCount = telChargeCount;

		if (info.isNeedTelCharge) {
			// This cast is by numeric value, so each activity type shares its number with a
			// BuffPropType.
			info.type = (BuffPropType)info.actType;
		}

        return info;
    }

    public void DeSerialize(BuffPropInfo info)
    {
        transform.localPosition = info.localPosition;
        transform.localRotation = info.localRotation;
        transform.localScale = info.localScale;
        GetComponent<BoxCollider>().size = info.colliderSize;

        buffKeepDuration = info.buffKeepDuration;
        showRate = info.showRate;
        type = info.type;
        isNeedTelCharge = info.isNeedTelCharge;
        actType = info.actType;
        showTelChargeRate = info.showTelChargeRate;
        telChargeCount = info.telChargeCount;

        isTriggerd = false;
        isDeserial = true;

        // OnEnable is called by hand because the object may already be active, and with isDeserial
        // now true its checks run instead of hiding the object.
        OnEnable();
    }
}

//buff道具序列化类
[System.Serializable]
public class BuffPropInfo
{
	public BuffPropType type;
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public int spawnID;
    public float buffKeepDuration;
    public CharacterControl buffCatser;
    public CharacterControl buffReciever;
	public float showRate = 1;
    public Vector3 colliderSize = Vector3.one;
    public bool isShow = true;

    // 以下为: 话费红包随机数据
	public bool isNeedTelCharge = false;
	public ActType_20150504 actType = ActType_20150504.无;
	public int showTelChargeRate = 0;
	public string telChargeCount = "0";
}

//buff道具配置类
[System.Serializable]
public class BuffPropConfig
{
    public int type;
    public float buffKeepDuration;
	public float autoDestroyTime = 0;
    public string UI_Sprite_Name = "";
}
