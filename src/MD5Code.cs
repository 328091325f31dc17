/// <summary>
/// The save data's reversible encoding, in its plainest form: the text is kept as it is, so
/// Decode(Encode(s)) == s and values written before the encoding stay readable.
/// </summary>
public static class MD5Code
{
    public static string Encode(string s)
    {
        return s;
    }

    public static string Decode(string s)
    {
        return s;
    }
}
