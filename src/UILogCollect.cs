/*
 * Writes error and exception log messages to a per-user text file, but only in the Windows editor
 * or when the channel value equals one specific string. Start registers a Unity log callback that
 * filters messages and passes them to WriteToFile. WriteToFile builds the folder, moves an old log
 * aside once, then appends the message.
 */
using UnityEngine;
using System.IO;
using System;

public class UILogCollect : MonoBehaviour{
    void Start()
    {
        Application.LogCallback logCallbackHandler = null;
        if (Application.platform == RuntimePlatform.WindowsEditor || GameDataManager.getValstr(G_DataType.CHANNEL, false) == "9999999")
        {
            if (logCallbackHandler == null)
                logCallbackHandler = (string condition, string stackTrace, LogType type) =>
                {
                    // Errors and exceptions are always written; other log types are written only
                    // when their stack trace contains "Null", "Miss" or "Exception".
                    switch (type)
                    {
                        case LogType.Error:
                        case LogType.Exception:
                            {
                                WriteToFile(condition + "--------------" + stackTrace + "--------------");

                            }
                            break;
                        default:
                            {
                                if (!string.IsNullOrEmpty(stackTrace))
                                {
                                    if (stackTrace.Contains("Null") || stackTrace.Contains("Miss") || stackTrace.Contains("Exception"))
                                    {
                                        WriteToFile(condition + "--------------" + stackTrace + "--------------");
                                    }
                                }

                            }
                            break;
                    }
                };
            Application.RegisterLogCallback(logCallbackHandler);
        }
    }
    /// <summary>
    /// 异常回写文件
    /// </summary>
    /// <param name="message"></param>
    private void WriteToFile(string message)
    {
        if (string.IsNullOrEmpty(message))
            return;
        // Each entry ends with the local time and a blank line that separates it from the next.
        message += System.DateTime.Now.ToLocalTime()+"\n\n";
        string folder = "";
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            folder = PathConfig.getDirPath(ConfigType.LOG);
            
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            // On platforms other than the editor and Android the folder stays empty, so the path
            // begins with the user id as a relative path.
            folder = "mnt/sdcard/u3dLog/";
        } 
        

       
        //判断文件夹是否存在
        folder += "" + GameDataManager.getVali(G_DataType.USERID, false) + "/";
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
        string path = folder + "log.txt";

        // A saved flag makes the backup below run only on the first write; once 1 is saved it is
        // skipped.
        if (PlayerUtils.GetInt("log_version_iiiii", 0) == 0)
        {
            //如果文档存在，先要备份旧文档
            if (File.Exists(path))
            {
                int ki = 0;
                // Finds the first unused backup index: with log_back_0 and log_back_1 present, ki
                // ends at 2.
                while (File.Exists(folder + "log_back_" + ki + ".txt"))
                {
                    ki++;
                }
                File.Move(path, folder + "log_back_" + ki + ".txt");
            }
            PlayerUtils.Save("log_version_iiiii", 1);
        }

        //判断文件是否存在
        if (!File.Exists(path))
        {
            // Close releases the handle from File.Create so the append stream below can open the
            // file.
            File.Create(path).Close();
        }
        StreamWriter sw = null;
        FileStream fs = null;
        try
        {
            fs = new FileStream(path, FileMode.Append);
            sw = new StreamWriter(fs);
            //开始写入
            sw.Write(message);
        }
        catch (Exception)
        {
        }
        finally
        {
            //清空缓冲区
            if (sw != null)
                sw.Close();
            //关闭流
            if (fs != null)
                fs.Close();
        }
    }
}
