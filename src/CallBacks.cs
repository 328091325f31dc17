/// <summary>The game's plain callback delegates.</summary>
public delegate void CallBack_Void();
public delegate void CallBack_Void_B(bool result);
public delegate void CallBack_Void_BII(bool result, int id, int count);
public delegate void CallBack_Void_S(string value);
