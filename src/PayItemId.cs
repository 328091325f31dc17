/// <summary>Request codes of item purchases started from the menus.</summary>
public enum PayItemId { RIDER_IN_RANDOM = 260 }
