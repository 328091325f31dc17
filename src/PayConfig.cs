using UnityEngine;
using System;

/// <summary>
/// 当前支付配置类
/// </summary>
[System.Serializable]
public class PayConfig {

    /// <summary>
    /// 支付配置的Id
    /// </summary>
    public int payConfigId = 0;

    /// <summary>
    /// 价格(人民币X1)
    /// 常用与大额计费
    /// </summary>
    public int priceInCoin = 0;

    /// <summary>
    /// 价格(人民币X10)
    /// 常用与普通计费
    /// </summary>
    public int priceInDiamond = 0;

    /// <summary>
    /// 价格(美元计价)
    /// </summary>
    public int priceInMoney = 0;

    /// <summary>
    /// 允许使用碎片价格兑换某种物品的那个物品的ID
    /// </summary>
    public int buyInFragmentId = 0;

    /// <summary>
    /// 价格(碎片兑换物品)
    /// </summary>
    public int priceInFragment = 0;
}
