/*
 * Keeps the player's best score and distance for the current day, plus all-time bests, in
 * PlayerUtils storage, and fetches and parses the online leaderboard. Start loads the daily values
 * through Read. The death and game-over handlers call SaveScore and SaveDistance, then either ask
 * the SDK for a beat ratio or build a local estimate with getBeatInfo. Messages go to the callback
 * stored in handleScoreCallback, which onGotBeatOver reuses later. GetGameRank clears the cached
 * rank data and stores a callback that onGotRankInfo calls after parsing the server JSON into
 * mUserInfo and rankUsersInfo.
 */
using LitJson;
using System;
using UnityEngine;


/// <summary>
///   排行类
/// </summary>
public class RankManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever RankManager ran Awake last and is null before that.
    /// </summary>
    public static RankManager instance;
    /// <summary>
    /// Copied from AldeniaManager.instance in Start, so it is null until Start has run;
    /// HandlePlayerScoreOnDie and GetGameRank dereference it.
    /// </summary>
    public AldeniaManager aldeniaManger;
    public static int MaxRank = 10;

    /// <summary>
    ///   开始倒计时
    /// </summary>
    public string overTime;

    /// <summary>
    ///   参与人数
    /// </summary>
    public string userCount;

    /// <summary>
    ///   图片地址
    /// </summary>
    public string imageUrl;

    /// <summary>
    ///   自己的信息
    /// </summary>
    public AldeniaUserInfo mUserInfo;

    /// <summary>
    ///   排行用用户信息数据
    /// </summary>
    public AldeniaUserInfo[] rankUsersInfo;

    /// <summary>
    ///   最高得分
    /// </summary>
    public int highestScore = 0;

    /// <summary>
    ///   最高距离
    /// </summary>
    public int highestDistance = 0;

    public delegate void OnHandlePlayerScoreOnDieCallback(string info);

    public delegate void OnServiceCallback();

    /// <summary>
    /// Overwritten on every HandlePlayerScoreOnDie call and read again by onGotBeatOver, so a later
    /// reply goes to whichever callback was registered last.
    /// </summary>
    private RankManager.OnHandlePlayerScoreOnDieCallback handleScoreCallback;

    /// <summary>
    /// Last message built for the callback, with colour tags in the [rrggbb]...[-] form around the
    /// text.
    /// </summary>
    private string detail;

    /// <summary>
    /// Called at the end of onGotRankInfo without a null check, so GetGameRank needs a non-null
    /// callback.
    /// </summary>
    private RankManager.OnServiceCallback getGameRankCallback;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Keeps this object, and the rank data cached on it, alive across scene loads.
        DontDestroyOnLoad(base.gameObject);
        aldeniaManger = AldeniaManager.instance;

        Read();
    }

    /// <summary>
    /// Resets the stored daily best score and distance to encoded "0" when the stored day differs
    /// from today, then loads both into the fields.
    /// </summary>
    private void Read()
    {
        // Only the day of the month is compared, so a value saved on the 5th is still kept on the
        // 5th of the next month. The default of -1 forces a reset on the first run.
        if (PlayerUtils.GetInt("highestScoreDay", -1) != DateTime.Now.Day)
        {
            PlayerUtils.Save("highestScoreDay", DateTime.Now.Day);
            PlayerUtils.Save("highestScore", MD5Code.Encode("0"));
            PlayerUtils.Save("highestDistance", MD5Code.Encode("0"));
        }


        // int.Parse throws if the decoded text is not an integer, and nothing here catches it.
        highestScore = int.Parse(MD5Code.Decode(PlayerUtils.GetString("highestScore", MD5Code.Encode("0"))));
        highestDistance = int.Parse(MD5Code.Decode(PlayerUtils.GetString("highestDistance", MD5Code.Encode("0"))));
        
    }

    /// <summary>
    ///   保存最大分数记录
    /// </summary>
    /// <param name="score">当前分数</param>
    public bool SaveScore(int score)
    {
        // Reads the stored daily best afresh instead of trusting the highestScore field.
        int max = int.Parse(MD5Code.Decode(PlayerUtils.GetString("highestScore", MD5Code.Encode("0"))));
        Debug.Log("SaveScore: highestScore:" + max + " new Score:" + score);
        // The all-time best follows every score above it, a new daily record included.
        if (score > MaxScore) {
            MaxScore = score;
        }
        // Only a strictly higher score counts; an equal score returns false. A new record also
        // writes today's day back into highestScoreDay.
        if (score > max)
        {
            Debug.Log("New Record: " + score);
            PlayerUtils.Save("highestScoreDay", DateTime.Now.Day);
            PlayerUtils.Save("highestScore", MD5Code.Encode(score.ToString()));
            highestScore = score;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 全局最大得分记录
    /// </summary>
    public float MaxScore {
        set {
            // Stored as a float under its own key, so Read's daily reset never clears it.
            PlayerUtils.Save("highestScore_keep", value);
        }
        get {
            return PlayerUtils.GetFloat("highestScore_keep", 0);
        }
    }

    /// <summary>
    /// 全局最大跑酷距离记录
    /// </summary>
    public float MaxDistance {
        set {
            // Kept under a separate key from the daily distance, so it survives the day change in
            // Read.
            PlayerUtils.Save("highestDistance_keep", value);
        }
        get {
            return PlayerUtils.GetFloat("highestDistance_keep", 0);
        }
    }

    /// <summary>
    ///   保存最大得分记录
    /// </summary>
    /// <param name="dis">当前跑酷距离</param>
    public bool SaveDistance(int dis)
    {
        // Unlike SaveScore, a new record here leaves highestScoreDay unchanged.
        int max = int.Parse(MD5Code.Decode(PlayerUtils.GetString("highestDistance", MD5Code.Encode("0"))));
        Debug.Log("SaveDistance: highestDistance:" + max + " new Distance:" + dis);
        if (dis > MaxDistance) {
            MaxDistance = dis;
        }

        if (dis > max)
        {
            Debug.Log("New Record: " + dis);
            PlayerUtils.Save("highestDistance", MD5Code.Encode(dis.ToString()));
            highestDistance = dis;
            return true;
        }
        return false;
    }

    public void HandlePlayerScoreOnGameOver(int score)
    {
        // Uses <=, so a score equal to the cached best is still submitted even though SaveScore
        // then returns false.
        if (highestScore <= score) //是比最高纪录大
        {
            Debug.Log("uploadScore:highestScore:" + highestScore + " score:" + score);
            SaveScore(score);

            //上传分数
            SDKManager.instance.sdkInstance.SubmitScore(score);
        }
    }

    public void HandlePlayerScoreOnDie(RankManager.OnHandlePlayerScoreOnDieCallback callBack = null)
    {
        try
        {
            this.handleScoreCallback = callBack;

            // When offline, the callback gets a single error message and nothing is saved.
            if (!this.aldeniaManger.aldeniaSDK.IsHaveInternet)
            {
                this.detail = "[000000]网络不通!\n无法获取您的排行信息！[-]";
                if (this.handleScoreCallback != null)
                {
                    this.handleScoreCallback(this.detail);
                }
                return;
            }
            // A "connecting" message goes out first, so the callback can fire twice for one call.
            this.detail = "[000000]网络连接中...[-]";
            if (this.handleScoreCallback != null)
                this.handleScoreCallback(this.detail);

            int _curScore = GameDataManager.getVali(G_DataType.G_DATA_SCORE);
            int _curDis = 0;
            // Prefers the live run distance when it is positive and otherwise falls back to the
            // stored max distance. The int cast truncates, so 123.9 becomes 123.
            if (DynamicData.RunDistance > 0)
            {
                _curDis = (int)DynamicData.RunDistance;
            }
            else
            {
                _curDis = (int)GameDataManager.getValf(G_DataType.G_DATA_MAXDISTANCE);
            }

            this.SaveDistance(_curDis);

            // A new daily record asks the SDK for the beat ratio and sends no message here. Any
            // other score gets the local estimate at once.
            if (this.SaveScore(_curScore))
            {
                AldeniaManager.instance.aldeniaSDK.getBeatRat(_curScore);
            }
            else
            {
                // {0:f2} prints two decimals, so 20 becomes "20.00".
                this.detail = "[000000]恭喜你成功打败全国" + "[ff0000]" + string.Format("{0:f2}", this.getBeatInfo(_curScore)) + "%的玩家。";
                if (this.handleScoreCallback != null)
                    this.handleScoreCallback(this.detail);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Estimate = score / (leaveScore / percent), clamped to 1..100. With percent 50 and leaveScore
    /// 30000, each percent costs 600 points, so score 12000 gives 20. Until setBeatInfo stores
    /// values, the defaults are drawn at random on every call. A stored percent of 0 with a
    /// positive leaveScore makes the divisor infinite, and the result clamps to 1.
    /// </summary>
    public float getBeatInfo(int score)
    {
        float[] array = new float[2];
        array[0] = PlayerPrefs.GetInt("beat_percent", UnityEngine.Random.Range(30, 95));
        array[1] = PlayerPrefs.GetInt("beat_leaveScore", UnityEngine.Random.Range(20000, 40000));
        float num = array[1] / array[0];
        return Mathf.Min(100f, Mathf.Max(1f, (float)score / num));
    }

    public void onGotBeatOver(string info)
    {
        Debug.Log("onGotBeatOver.");
        if (info != null && info.Length > 0)
        {
            try
            {
                // Expects text such as "85%_1200": a percent, then the points still missing to
                // reach first place.
                string[] array = info.Split(new char[]
                {
                    '_'
                });
                if (array.Length > 0)
                {
                    // Input without '_' makes array[1] throw; the catch swallows it and no message
                    // is sent.
                    if (int.Parse(array[1]) > 0)
                    {
                        // A positive gap shows the percent and the remaining points; zero or a
                        // negative gap shows first place instead.
                        this.detail = string.Concat(new string[]
                        {
                            "[000000]你已经超过了全国[ff0000]",
                            array[0],
                            "[-]的玩家。\n距离第一名还差",
                            array[1],
                            "积分。"
                        });
                    }
                    else
                    {
                        this.detail = "[000000]恭喜你成功打败全国[ff0000]所有玩家[-]。\n成为第一名！";
                    }

                    // Removing '%' turns "85%" into 85; the stored pair then feeds later
                    // getBeatInfo estimates, for example 1200/85 ≈ 14.1 points per percent.
                    this.setBeatInfo(int.Parse(array[0].Replace("%", "")), int.Parse(array[1]));

                    Debug.Log("handleScoreCallback:" + this.handleScoreCallback);

                    if (this.handleScoreCallback != null)
                        this.handleScoreCallback(this.detail);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    private void setBeatInfo(int percent, int leaveScore)
    {
        PlayerPrefs.SetInt("beat_percent", percent);
        PlayerPrefs.SetInt("beat_leaveScore", leaveScore);
    }

    public void GetGameRank(RankManager.OnServiceCallback callBack)
    {
        // Fresh, empty data is in place before the request, so readers see no stale rank while
        // waiting.
        this.mUserInfo = new AldeniaUserInfo();
        this.rankUsersInfo = null;
        this.getGameRankCallback = callBack;
        this.aldeniaManger.aldeniaSDK.getGameRank(new AldeniaSDK.OnGetServiceData(this.onGotRankInfo));
    }

    public void onGotRankInfo(string data)
    {
        Debug.Log("RankManager ---------->");
        Debug.Log("onGotRankInfo----------------->");
        Debug.Log("data:" + data);
        // Empty data returns without calling getGameRankCallback, so the caller is not told in
        // that case.
        if (data.Length == 0)
        {
            return;
        }

        JsonData jsonData = JsonMapper.ToObject(data);
        // Any status other than "1" skips parsing but still calls the callback, leaving mUserInfo
        // empty and rankUsersInfo null.
        if (jsonData["status"].ToString() == "1")
        {
            jsonData = jsonData["data"];

            overTime = jsonData["time"] + "";

            Debug.Log("Over Time Seconds:" + overTime);
            int iSeconds = 0;
            // The seconds value is turned into day/hour/minute text; a non-integer value gives "".
            if (int.TryParse(overTime, out iSeconds))
            {
                overTime = GetTimeFormatStr(iSeconds);
            }
            else
            {
                overTime = "";
            }
            Debug.Log("Over Time :" + overTime);

            // The try turns a failure while reading count into the "100000+" fallback. The time,
            // images and myrank reads are not guarded.
            try
            {
                userCount = jsonData["count"] + "";
                Debug.Log("User Count:" + userCount);
            }
            catch
            {
                userCount = "100000+";
                Debug.Log("count get error.");
            }
            imageUrl = jsonData["images"].ToString();

            Debug.Log("imageUrl :" + imageUrl);

            JsonData jsonData2 = jsonData["myrank"];
            JsonData jsonData3 = jsonData["rank"];
            // When the server has an entry for this player, it fills mUserInfo with the nickname
            // "我". Otherwise it resubmits the cached daily best through the SDK instance.
            if (jsonData["myrank"].IsObject)
            {  //自己在服务器有数据，且能正常登陆
                this.mUserInfo.mySelf = true;
                this.mUserInfo.nickName = "我";
                this.mUserInfo.score = jsonData2["score"] + "";
                this.mUserInfo.rank = int.Parse(jsonData2["rank"] + "");
            }
            else
            {
                SDKManager.instance.sdkInstance.SubmitScore(highestScore);

            }
            if (jsonData3.IsArray)
            {
                // The array is sized before parsing. If one entry throws, the catch ends the loop
                // and the later slots stay null.
                this.rankUsersInfo = new AldeniaUserInfo[jsonData3.Count];
                try
                {
                    for (int i = 0; i < jsonData3.Count; i++)
                    {
                        AldeniaUserInfo aldeniaUserInfo = new AldeniaUserInfo();
                        aldeniaUserInfo.userId = jsonData3[i]["uid"] + "";
                        aldeniaUserInfo.nickName = jsonData3[i]["nickname"] + "";
                        aldeniaUserInfo.score = jsonData3[i]["score"] + "";
                        aldeniaUserInfo.rank = int.Parse(jsonData3[i]["rank"] + "");
                        aldeniaUserInfo.LogShow();
                        this.rankUsersInfo[i] = aldeniaUserInfo;
                    }
                }
                catch
                {
                    Debug.Log("allRankJson error.");
                }
            }
        }
        this.getGameRankCallback();
    }

    /// <summary>
    /// Example: 90061 seconds gives 1 day, (90061-86400)/3600 = 1 hour and 90061%3600/60 = 1
    /// minute, so "1天1时1分". Seconds are not shown, and anything under a minute returns "".
    /// </summary>
    public string GetTimeFormatStr(int time)
    {
        int num = time / 86400;
        int num2 = (time - num * 24 * 60 * 60) / 3600;
        int num3 = time % 3600 / 60;
        int num4 = time % 60;
        string result = "";
        if (num > 0 || num2 > 0 || num3 > 0)
        {
            result = num + "天" + num2 + "时" + num3 + "分";
        }
        return result;
    }
}
