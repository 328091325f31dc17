/// <summary>
/// Serializable base holding the id, name and description of a config record.
/// </summary>
[System.Serializable]
public class BaseConfigData{
	public int id=1;
	public string name="-";
	public string describe="-";
}
