/// <summary>
/// Page identifier enum holding a single entry with the fixed value 13.
/// </summary>
public enum PetPageID
{
    十连抽界面 = 13,
}
