/*
 * Requests and uploads competition ranking data by calling static Java methods on the SDK class.
 * The replies come back as JSON strings delivered to the named methods of this component. Each
 * public request stores its callback in a field before the Java call, and the matching reply
 * handler later parses the JSON into a single CompetitionData object that is reused across calls.
 * A second request made before the reply arrives replaces the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class CompetitionManager : MonoBehaviour {
    private static CompetitionManager instance;
    private CompetitionData competitionData;
    private GetCompetitionDataCallback comptitionCallback;
    private GetCompetitionDataCallback onCallbackForUpload;

    /// <summary>
    /// Lazily adds the component to AldeniaManager's GameObject, so AldeniaManager.instance must
    /// exist before the first access.
    /// </summary>
    public static CompetitionManager Instance {
        get {
            if (instance == null) {
                GameObject go = AldeniaManager.instance.gameObject;
                instance = go.AddComponent<CompetitionManager>();
            }
            return instance;
        }
    }

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Looked up on every use. When it is null, the Java call is skipped and the stored callback is
    /// never invoked.
    /// </summary>
    AndroidJavaClass mJavaClass {
        get { return AldeniaManager.instance.aldeniaSDK.GetSDKJavaClass(); }
    }

    public void getCompetitionData(GetCompetitionDataCallback _comptitionCallback) {
        // A null callback makes the call a no-op, and no request is sent.
        if (_comptitionCallback == null) return;
        comptitionCallback = _comptitionCallback;
        Debug.Log("getCompetitionData");
        if (mJavaClass != null) {
            mJavaClass.CallStatic("getZhengBaiSaiT", "Zhengbasai", "onGotCompetitionData");
        }
    }

    void onGotCompetitionData(string data) {
        Debug.Log("onGotCompetitionData");
        // An empty reply is passed to the callback as null.
        if (data.Length == 0) {
            if (comptitionCallback != null) {
                comptitionCallback(null);
            }
        } else {
            System.GC.Collect();
            parseCompetitionData(data, comptitionCallback);
        }
    }

    void parseCompetitionData(string data, GetCompetitionDataCallback callback, bool isOnlyRank = false) {
        Dictionary<string, object> jsonDict = Json.Deserialize(data) as Dictionary<string, object>;
        // A reply is handled only when its status renders as "1". Any other status calls no
        // callback.
        if (jsonDict["status"] + "" == "1") {
            if (competitionData == null)
                competitionData = new CompetitionData();

            jsonDict = jsonDict["data"] as Dictionary<string, object>;
            // An empty data object returns early without calling back.
            if (jsonDict.Count == 0) return;

            if (!isOnlyRank) {
                competitionData.overTime = int.Parse(jsonDict["time"] + "");
                competitionData.id = jsonDict["id"] + "";
                competitionData.imgURL = jsonDict["images"] + "";
                competitionData.title = jsonDict["title"] + "";
            }

            Dictionary<string, object> rankJson = jsonDict["myrank"] as Dictionary<string, object>;
            List<object> allRankJson = jsonDict["rank"] as List<object>;

            // If myrank is not an object, is empty, or renders as False/false, mRankInfo keeps its
            // value from the previous reply.
            if (rankJson != null && rankJson.Count > 0 && jsonDict["myrank"] + "" != "False" && jsonDict["myrank"] + "" != "false") {
                Debug.Log("myrank is not false.");
                competitionData.mRankInfo = new AldeniaUserInfo();
                competitionData.mRankInfo.mySelf = true;
                competitionData.mRankInfo.score = rankJson["score"] + "";
                competitionData.mRankInfo.rank = int.Parse(rankJson["rank"] + "");
            }

            if (allRankJson != null && allRankJson.Count > 0) {
                // The array is sized first. If an item fails to parse, the catch leaves that slot
                // and all later slots null.
                competitionData.otherRankInfos = new AldeniaUserInfo[allRankJson.Count];
                try {
                    AldeniaUserInfo info;
                    int index = 0;
                    foreach (Dictionary<string, object> item in allRankJson) {
                        info = new AldeniaUserInfo();
                        info.userId = item["uid"] + "";
                        info.nickName = item["nickname"] + "";
                        info.score = item["score"] + "";
                        info.rank = int.Parse(item["rank"] + "");

                        competitionData.otherRankInfos[index] = info;
                        index++;
                    }
                } catch {
                    Debug.Log("allRankJson error.");
                }
            }


            if (callback != null) {
                if (competitionData == null) {
                    Debug.Log("competitionData null");
                } else if (competitionData.otherRankInfos == null) {
                    Debug.Log("competitionData.otherRankInfos null");
                } else {
                    Debug.Log("competitionData.otherRankInfos : " + competitionData.otherRankInfos.Length);
                }

                callback(competitionData);
            }
        }
    }

    public void addCompetitionData(GetCompetitionDataCallback _comptitionCallback, float expAdd, float petAdd, float vipAdd) {
        onCallbackForUpload = _comptitionCallback;

        float distance = DynamicData.RunDistance;
        // The run score is truncated to an int before the bonuses are applied. Example: RunScore
        // 1234.7 with expAdd 0.1, petAdd 0.05 and vipAdd 0 gives 1234 * 1.15 = 1419.1, which
        // floors to 1419.
        float baseScore = (int)DynamicData.RunScore;
        int totalScore = Mathf.FloorToInt(baseScore * (1f + expAdd + petAdd + vipAdd));

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("baseScore", baseScore);
        dict.Add("expAdd", expAdd);
        dict.Add("petAdd", petAdd);
        dict.Add("vipAdd", vipAdd);
        dict.Add("distance", distance);
        dict.Add("totalScore", totalScore);
        dict.Add("totalTime", Mathf.FloorToInt(DynamicData.RunTime));
        string json = Json.Serialize(dict);
        Debug.Log("addCompetitionData");
        if (mJavaClass != null) {
            mJavaClass.CallStatic("addScoreT", json, "Zhengbasai", "onGotRankDataAfterUpload");
        }
    }

    void onGotRankDataAfterUpload(string data) {
        Debug.Log("onGotRankDataAfterUpload");
        // Parses with isOnlyRank set, so id, title, overTime and imgURL keep the values from the
        // last full fetch.
        parseCompetitionData(data, onCallbackForUpload, true);
    }
}

/// <summary>
/// Callers all receive the same instance, and later replies overwrite its fields.
/// </summary>
public class CompetitionData {
    public string id = "";
    public string title = "";
    public int overTime = 0;
    public string imgURL = "";
    public AldeniaUserInfo[] otherRankInfos;
    public AldeniaUserInfo mRankInfo;
}
