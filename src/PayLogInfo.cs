/// <summary>
/// Plain record of one purchase log entry; copy returns a new instance carrying obj's type, itemId,
/// level, pos, extra and path.
/// </summary>
public class PayLogInfo
{
	public int type;
	public int itemId;
	public int level;
	public int pos;
	public string extra;
	public int time;
	public PayPos path;

	public static PayLogInfo copy (PayLogInfo obj)
	{
		PayLogInfo logInfo = new PayLogInfo ();
		logInfo.type = obj.type;
		logInfo.itemId = obj.itemId;
		logInfo.level = obj.level;
		logInfo.pos = obj.pos;
		logInfo.extra = obj.extra;
		logInfo.path=obj.path;
		return logInfo;
	}
}
