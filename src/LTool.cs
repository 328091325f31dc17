using System.IO;

/// <summary>Writes an object to a file in FileUtil's XML form.</summary>
public static class LTool
{
    // With encode the text goes through MD5Code, as the save data does.
    public static void SerializeInfo<T>(T info, string path, bool encode)
    {
        string xml = FileUtil.ToXml(info);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, encode ? MD5Code.Encode(xml) : xml);
    }
}
