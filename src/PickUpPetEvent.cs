
/// <summary>
/// Game event tagged "PickUpPetEvent" that carries the picked-up pet's id.
/// </summary>
public class PickUpPetEvent : GameEvent
{
    public const string Evt_Tag = "PickUpPetEvent";

    public int petId;
    public PickUpPetEvent(int petId) : base(Evt_Tag)
    {
        this.petId = petId;
    }
}
