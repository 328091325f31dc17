/// <summary>Page ids sent to the analytics SDK with click logs.</summary>
public enum DebugLogPage { MENU_PAGE = 0, GAME_PAGE = 1 }
