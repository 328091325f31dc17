/// <summary>
/// What a pickup of the run adds to. Each value is the G_DataType key it counts under (GameRunUI
/// adds the number sent by a pickup to (G_DataType)type).
/// </summary>
public enum PickUpType
{
    CashCoin = G_DataType.SingleCoin,
    Score = G_DataType.S_SCORE,
    BOX = 16,
    HuiShou = 17,
}
