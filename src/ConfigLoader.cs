/*
 * Deserializes an XML text asset from Resources into a list-typed object of type T. The text is
 * encoded to UTF-8 bytes and read through an XmlTextReader before XmlSerializer fills the caller's
 * reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

public class ConfigLoader : MonoBehaviour 
{
	private static string configPath="BearShooter/Configs/";
	public static void loadConfig<T>(ref T tList,string fileName)where T:IList
	{
		//把配置文件读成XML格式文件
		XmlSerializer xs = new XmlSerializer(typeof(T));
		// Only the part of fileName before the first dot is used, because Resources paths omit
		// extensions: "items.xml" loads "BearShooter/Configs/items".
		MemoryStream stream = new MemoryStream(StringToUTF8ByteArray(Resources.Load(configPath+fileName.Split('.')[0]).ToString()));// 字符串 流形式读取
		XmlTextReader xr = new XmlTextReader(stream);
		xr.XmlResolver = null;
		tList = (T)xs.Deserialize(xr);
		stream.Close();
	}
	
	 static byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }
}
