/*
 * Pet and fish item IDs with explicit values, leaving gaps after 33 and after 49.
 */
using UnityEngine;

public enum PetItemID
{
    PetXiaobai = 30,
    Pet1 = 31,
    Pet2 = 32,
    Pet3 = 33,
    PetMax = 49,
    PetNet = 70,
    Fish1 = 71,
    Fish2 = 72,
    Fish3 = 73,
    Fish4 = 74,
    Fish5 = 75,
    Fish6 = 76,
}
