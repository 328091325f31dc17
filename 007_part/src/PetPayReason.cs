using UnityEngine;

public enum PetPayReason
{
    None = 0,
    Buy_Food_1 = 1,
    Buy_Food_2 = 2,
    /// <summary>
    /// Unnumbered members follow on from 2, so Buy_Pet_Net is 3 and Buy_Egg_Super is 7.
    /// </summary>
    Buy_Pet_Net,
    Evolue_Pet,
    Evolue_Pet_Super,
    Buy_Egg_Normal,
    Buy_Egg_Super,
}
