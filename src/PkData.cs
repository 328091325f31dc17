/*
 * Declares PkData, an empty class with no members.
 */
using UnityEngine;
using LitJson;

public class PkData
{
}
