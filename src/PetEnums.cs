// Pet evolution, egg and id constants used by the pet screens.
public enum EvoResult { Success, InsufficientPet, NonQualified, MaxLevel }

public enum EvoleType { Evolue_Normal, Evolue_Level, Evolue_Suipian }

/// <summary>Normal spends fragments; Advanced is an evolve already paid for.</summary>
public enum EvoMode { Normal, Advanced }

public enum EggType { Normal, Advanced, Lottery_Tiger }

/// <summary>Pet item ids (pets start at 31).</summary>
public enum PetID { 云朵 = 31 }
