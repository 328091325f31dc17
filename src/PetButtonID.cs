/// <summary>
/// Three button identifiers with explicit values 25, 26 and 27.
/// </summary>
public enum PetButtonID
{
    十连抽单次按钮 = 25,
    十连抽十次按钮 = 26,
    十连抽再来一次按钮 = 27,
}
