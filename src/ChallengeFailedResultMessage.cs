/// <summary>
/// Carries a failed challenge's target value together with its level's icon, unit, level type and
/// time limit, all copied when it is constructed.
/// </summary>
public class ChallengeFailedResultMessage
{
    public int targetPoint;
    public string spriteName;
    public string Unit;
    public int gameType;
    public int time;
    public ChallengeFailedResultMessage(ModelLevelMessage message, int resultNum)
    {
        targetPoint = resultNum;
        spriteName = message.iconSpriteName;
        Unit = message.Unit;
        gameType = message.levelType;
        time = message.getLimitTime();
    }
}
