/*
 * Holds server-sent game tables and settings as static fields. Its readers look up string
 * parameters in Dynamicparams and fall back to a default.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public class ServerData
{
    public static Item[] TresureBoxItemTable;
    public static int[][] TresureBoxDropTable1;
    public static int[][] TresureBoxDropTable2;
    public static int[][] TresureBoxDropTable3;
    public static int[] TresureBoxNumTable;
    public static float[] lotteryProperties;

    public static Dictionary<string, string> Dynamicparams = new Dictionary<string, string>();
    public static int xmlConfigVerCode = 0;
    public static bool isPaymentConfirm = false;
    public static int showResurrectGiftType;//死亡复活1---小礼包2---十连抽礼包  
    public static int showResurrectGiftRate;
    public static int dropPetDistance;
    public static bool isShowResurrectCloseBtn = false;
    public static int dropCardDistanceMin;
    public static int dropCardDistanceMax;
    public static int  randomCardNum;

    public static List<string> initAddPages;
    public static List<int> autoPayPropLevelIds;

    /// <summary>
    /// Missing keys and values that do not parse as integers return defaultVal. Otherwise any
    /// positive integer is true: "3" gives true, "0" or "-2" give false, and "true" gives the
    /// default.
    /// </summary>
    public static bool GetBoolParam(string key, bool defaultVal)
    {
        String param = "";
        if (Dynamicparams.ContainsKey(key))
        {
            param = Dynamicparams[key];
        }
        int i = -1;
        if (Int32.TryParse(param, out i))
        {
            defaultVal = i > 0 ? true : false;
        }
        return defaultVal;
    }

    /// <summary>
    /// A missing key leaves param empty, so TryParse fails and the default is returned; "12"
    /// returns 12.
    /// </summary>
    public static int GetIntParam(string key, int deaultVal)
    {
        String param = "";
        if (Dynamicparams.ContainsKey(key))
        {
            param = Dynamicparams[key];
        }
        int i = -1;
        if (Int32.TryParse(param, out i))
        {
            deaultVal = i;
        }
        return deaultVal;
    }
    /// <summary>
    /// Unlike the other readers, a present key returns its stored value unparsed, even when it is
    /// empty.
    /// </summary>
    public static string GetStringParam(string key, string defaultVal)
    {
        string param = defaultVal;
        if (Dynamicparams.ContainsKey(key))
        {
            param = Dynamicparams[key];
        }
        return param;
    }
}
