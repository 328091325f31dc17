/// <summary>
/// Game event named PET_AGE_CHANGE_EVT that carries the affected pet's id.
/// </summary>
public class PetAgeChangeEvent : GameEvent
{
    public const string Name = "PET_AGE_CHANGE_EVT";
    public int petID;
    public PetAgeChangeEvent(int petID)
        : base(Name)
    {
        this.petID = petID;
    }
}
