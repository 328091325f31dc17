/// <summary>Item ids of the pets: pet n (0-based) is FISH_PET0 + n.</summary>
public class FishId
{
    public const int FISH_PET0 = (int)ItemID.pet_first;
}
