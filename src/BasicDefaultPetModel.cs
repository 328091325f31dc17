/*
 * Base for pet logo components: keeps the bound pet id and the logo object, which subclasses
 * assign in Awake.
 */
using UnityEngine;
[RequireComponent(typeof(UISprite))]
public class BasicDefaultPetModel : MonoBehaviour
{
    protected int petId;
    [HideInInspector]
    public GameObject rlLogo;

    public virtual void BindPet(int petId)
    {
        this.petId = petId;
        //是礼物
        if (petId < 31)
        {
            petId += 31;
        }
    }
}
