/*
 * Holds two placeholder classes with empty constructors, a table of constant strings used as
 * user-facing text and sprite names, and one award routine. GiveAward parses a comma-separated
 * award list, adds each item through the shared ItemManager.instance, and returns one
 * congratulation line per item.
 */
using System;
using UnityEngine;


public class EmptyBehaviour : MonoBehaviour
{
    public EmptyBehaviour()
    {
    }
}

public class ParserUtil
{
    public ParserUtil()
    {
    }
}

public class WordConfig
{
    public const string RESURRECTUI_UPGRADE_TIP = "人家需要更厉害的船啦！";
    public const string RESURRECTUI_RESURRECT_TIP = "动感超人，快救救我！";

    public const string GAMERUNUI_BINGGANHE_SPRITENAME = "caomei";
    public const string GAMERUNUI_HANBAO_SPRITENAME = "pingguo";
    public const string GAMERUNUI_XUEGAO_SPRITENAME = "putao";

    public const string BLOOD_SPRITE_LIGHT = "blood_light";
    public const string BLOOD_SPRITE_DARK = "blood_dark";

    public const string ROLEUI_DONT_HAVE_TIPS = "尚未拥有此角色";


    
    public const string SKIN_NOTICE_BUY = "您还未购买该装扮，是否立即购买?";
    public const string SKIN_NOTICE_BUY_ROLE = "您还未购买该人物，是否立即购买?";
    public const string NOTICE_UNLOCK_ROLE_BEFORE_SKIN = "当前角色未解锁，是否立刻拥有该人物和皮肤?";
    public const string CANCEL_DOWNLOAD_RIDER_MESSAGE="坐骑还没有下载完成，是否确认取消下载?";

    public const string FRAGMENT_NOT_ENOUGH = "碎片不足";

    /// <summary>
    /// Several button texts come in pairs that differ only by a space between the characters, such
    /// as the _NoSpace variants below.
    /// </summary>
    public const string PAY_BUTTON_MESSAGE = "拥 有";
    public const string SKIN_PAY_BUTTON_MESSAGE = "变 身";

    public const string BTN_CONTENT_OWNER = "立即拥有";
    public const string BTN_CONTENT_BUY = "立即购买";

    public const string BTN_CONTENT_OWNER_2 = "拥 有";
    public const string BTN_CONTENT_BUY_2 = "购 买";

    public const string  BTN_CONTETN_UNLOCK = "解 锁";
    public const string BTN_CONTETN_UNLOCK_NoSpace = "解锁";

    public const string BTN_CONTENT_OWNER_2_NoSpace = "拥有";
    public const string BTN_CONTENT_BUY_2_NoSpace = "购买";

    public const string BTN_CONTENT_OK_NoSpace = "好的";
    public const string BTN_CONTENT_OK = "好 的";
	
    /// <summary>
    /// Holds the same text as BTN_CONTENT_BUY_2.
    /// </summary>
    public const string BTN_CONTENT_CONFIRM = "购 买";
    public const string BTN_CONTENT_GET = "获 取";
    public const string BTN_CONTENT_GET_NoSpace = "获取";
    public const string BTN_CONTENT_GET_ATONCE = "立即获取";
    public const string BTN_CONTENT_GAIN_NOSPACE = "获得";
    public const string BTN_CONTENT_GAIN = "获 得";
    public const string BTN_CONTENT_GAIN_ATONCE = "立即获得";
	

	public const string BTN_ACT_PUSH_BUTTON_NORMAL = "获得并开始";
	public const string BTN_ACT_PUSH_BUTTON_SPECIAL = "购买并开始";



    public const string MYSTERY_CTEATURE = "神秘生物";
    public const string COMPETITION_OVER_TIP = "活动已结束";


    /// <summary>
    /// Expects entries shaped as "id_count". For example, "3_2,5_1" adds 2 of item 3 and 1 of item
    /// 5, and returns two lines joined by a newline.
    /// </summary>
    public static string GiveAward(string awardStr)
    {
        string tips = "";
        string[] strs = awardStr.Split(new char[] { ',' });

        for (int i = 0; i < strs.Length; i++)
        {
            string str = strs[i] ?? "";
            string[] acttab = str.Split(new char[] { '_' });
            // Entries without an underscore are skipped, including the empty entry left by a
            // trailing comma. Parts after the second are ignored.
            if (acttab.Length < 2)
            {
                continue;
            }
            string itemId = acttab[0] ?? "";
            itemId = itemId.Trim();
            // int.Parse throws on a non-numeric id. Items from earlier entries stay added, because
            // each one is added inside the loop.
            Item tmpItem = ItemManager.instance.GetItem(int.Parse(itemId));

            // The count is shown exactly as written, while AddItem receives its parsed value.
            tips = tips + "恭喜您获得" + tmpItem.name + "x" + acttab[1] + "\n";
            ItemManager.instance.AddItem(int.Parse(itemId), int.Parse(acttab[1] ?? ""));
        }
        // Removes the trailing newline. An empty list returns "".
        if (tips.Length > 1)
        {
            tips = tips.Substring(0, tips.Length - 1);
        }
        return tips;
    }
}
