/*
 * Inspector-set references to a logo sprite and a grade sprite, with no logic of its own.
 */
using UnityEngine;

public class LogoItem : MonoBehaviour
{
    public UISprite spLogo;
    public UISprite spGrade;
}
