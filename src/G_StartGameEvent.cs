/// <summary>Sent when a game starts; curLevelId is the level played.</summary>
public class G_StartGameEvent : GameEvent
{
    public const string EVT_TAG = "G_StartGameEvent";
    public int curLevelId;

    public G_StartGameEvent(int levelId) : base(EVT_TAG)
    {
        curLevelId = levelId;
    }
}
