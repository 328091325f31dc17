/*
 * On Android, reads the running package's first signing certificate through JNI calls and compares
 * its serial number, as a decimal string, against a fixed list. If the serial matches the last
 * entry, an alert is shown through AldeniaManager's UI interface after three seconds. If there is
 * no match, a coroutine starts that only yields every frame. Errors in either step are logged and
 * swallowed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckLUG : MonoBehaviour {
    /// <summary>
    /// Order matters: parseSignature treats the last entry as the test-package key.
    /// </summary>
    [System.NonSerialized,
        HideInInspector]
    private List<string> validates = new List<string>() {
        "426314904",
        "97513475",
        "1343502016",
        "1464708686",
        "1040247072",
        "1402886973",
        "1651380558",
        "1112134806",
        "381131819",
        "189470348",
        "84068987199865353540760861224935820692",
        "15241622537524465824",
        "1184177049",
    };

    public static CheckLUG instance;

    void Awake() {
        DontDestroyOnLoad(gameObject);
        // The static instance always points to the most recently awakened copy.
        instance = this;
    }

    void OnEnable() {
        // Runs on every enable, so re-enabling the component repeats the check.
        if (Application.platform == RuntimePlatform.Android) {
            getSingInfo();
        }
    }

    public void getSingInfo() {
        try {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
                    using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {
                        string packageName = currentActivity.Call<string>("getPackageName");
                        int GET_SIGNATURES = packageManager.GetStatic<int>("GET_SIGNATURES");
                        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);
                        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
                        // Only the first signature is checked. An empty array throws, and the
                        // catch below handles it.
                        AndroidJavaObject signature = signatures[0];
                        parseSignature(signature.Call<byte[]>("toByteArray"));
                    }
                }
            }
        } catch (System.Exception e) {
            Debug.LogError("getSingInfo 出错啦 " + e.Message);
        }
    }

    public void parseSignature(byte[] signature) {
        try {
            // 取得证书工厂实例
            AndroidJavaClass certificateFactoryClass = new AndroidJavaClass("java.security.cert.CertificateFactory");
            // 调用静态方法，创建出证书工厂对象
            AndroidJavaObject certificateFactoryObj = certificateFactoryClass.CallStatic<AndroidJavaObject>("getInstance", "X.509");
            using (AndroidJavaObject inStream = new AndroidJavaObject("java.io.ByteArrayInputStream", signature))
            using (AndroidJavaObject certificate = certificateFactoryObj.Call<AndroidJavaObject>("generateCertificate", inStream)) {
                // 获取公钥
                string pukKey = certificate.Call<AndroidJavaObject>("getPublicKey").Call<string>("toString");

                // getSerialNumber yields a Java BigInteger, and its toString gives the decimal
                // digits that are compared with the list.
                string signKey = certificate.Call<AndroidJavaObject>("getSerialNumber").Call<string>("toString");
                //如果和自己定义的常量里面没有一样的,说明游戏被修改了
                if (!validates.Contains(signKey)) {
                    StartCoroutine(ShowTips());
                } else {
                    // A key in the list that is not the last one passes with no further action.
                    if (signKey == validates[validates.Count - 1]) {
                        StartCoroutine(WaitToShowTips(3.0f, "你当前使用的是测试游戏包"));
                    }
                }
            }
        } catch (System.Exception e) {
            Debug.LogError("parseSignature 出错啦 " + e.Message);
        }
    }

    IEnumerator ShowTips() {
        while (true) {
            yield return null;
        }
    }

    /// <summary>
    /// Polls once per second until both AldeniaManager.instance and its UI interface exist, then
    /// shows the tip once and ends.
    /// </summary>
    IEnumerator WaitToShowTips(float waitTime, string tip) {
        yield return new WaitForSeconds(waitTime);
        while (true) {
            if (AldeniaManager.instance != null && AldeniaManager.instance.mUIInf != null) {
                AldeniaManager.instance.mUIInf.ShowAlertTip(tip);
                break;
            }
            yield return new WaitForSeconds(1);
        }
    }
}
