/// <summary>A listener of GameEventDispatcher.</summary>
public delegate void OnGameEvent(object sender, GameEvent e);
