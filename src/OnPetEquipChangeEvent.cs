/// <summary>
/// Events for GameEventDispatcher: each constructor hands its EVT_TAG to GameEvent, the tag
/// listeners subscribe under; the equip event carries the previous and new equipped pet ids, -1
/// meaning none.
/// </summary>
public class OnPetEquipChangeEvent : GameEvent {
    public const string EVT_TAG = "OnPetEquipChangeEvent";
    public int prePetId;
    public int curPetId;

    public OnPetEquipChangeEvent(int prePetId, int curPetId) : base(EVT_TAG) {
        this.prePetId = prePetId;
        this.curPetId = curPetId;
    }
}

/// <summary>Raised when a pet model becomes available; petId names which one.</summary>
public class OnPetModelDownloadedEvent : GameEvent {
    public const string EVT_TAG = "OnPetModelDownloadedEvent";
    public int petId;

    public OnPetModelDownloadedEvent(int petId) : base(EVT_TAG) {
        this.petId = petId;
    }
}
