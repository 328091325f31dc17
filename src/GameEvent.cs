/// <summary>
/// Base of every game event. Name is what GameEventDispatcher delivers it by; each subclass passes
/// its own name (usually a const of the subclass) to this constructor.
/// </summary>
public class GameEvent
{
    public string Name;

    public GameEvent(string name)
    {
        Name = name;
    }
}
