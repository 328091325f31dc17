/// <summary>
/// Holds boss activity awards as ID–count pairs plus a target count.
/// </summary>
public class UIBossAactivityAwardData
{
    public BossAwardModel[] awardModel;

	public int targetCount = 0;
}

public class BossAwardModel
{
	public int awardId = 0;

	public int awardCount = 0;
}
