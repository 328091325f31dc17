/// <summary>
/// Evolution tiers, ordered B, A, S, used to pick visible model parts.
/// </summary>
public enum PetEvoQuality
{
    B,
    A,
    S,
}
