// Stands in for Unity's Android bridge and the device, SDKs, billing and servers behind it: plain defaults, a few replies through the game's callbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Billing answers unpaid ("2", PAYMENT_FAILED) unless a test sets this; then "1" (PAYMENT_SUCCESS).
        public static bool BillingAnswersPaid;
        // Objects that the Java side sends its replies to (UnitySendMessage targets).
        public static string SdkReceiver = "AldeniaManager", PayReceiver = "JavaInterface";
        // The rank service's board: one row a player (nickname, best score sent), best first in replies.
        public static readonly List<KeyValuePair<string, long>> SentScores = new List<KeyValuePair<string, long>>();
        // This device's player on the service: the nickname given (updateUserT, accepted), "" until then.
        public static string NickName = "";

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Dispose() { }

        public void Call(string methodName, params object[] args) { Answer(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Answer(methodName, args); return Default<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Answer(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { Answer(methodName, args); return Default<T>(methodName); }
        public T Get<T>(string fieldName) { return Default<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { return Default<T>(fieldName); }
        public void Set<T>(string fieldName, T val) { }
        public void SetStatic<T>(string fieldName, T val) { }

        public override string ToString() { return "AndroidJavaObject(" + className + ")"; }

        // The device has a network and its sound on; the operator's about and help pages name the game's version;
        // the nickname is the one given; everything else is empty, 0, false or a blank object.
        static T Default<T>(string name)
        {
            Type t = typeof(T);
            if (t == typeof(bool)) return (T)(object)(name == "IsHaveInternet" || name == "isMusicon");
            if (t == typeof(string)) return (T)(object)(name == "getaboutstr" || name == "gethelpstr" ? "版本 " + Application.version : name == "getNickNameT" ? NickName : "");
            if (t.IsArray) return (T)(object)Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(AndroidJavaObject).IsAssignableFrom(t)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            return default(T);
        }

        void Answer(string m, object[] a)
        {
            if (className.Contains("Log") || m.Contains("Log"))
                Console.WriteLine("[android log] " + className + "." + m + "(" + string.Join(", ", a.Select(x => x + "")) + ")");
            switch (m)
            {
                case "doCharge": Reply(PayReceiver, "handleResult", BillingAnswersPaid ? "1" : "2"); break;
                case "updateUserT": Rename(Arg(a, 0)); Reply(SdkReceiver, Arg(a, 2), "{\"status\":1}"); break;   // nickname accepted
                case "getCDKeyT": Reply(SdkReceiver, Arg(a, 1), "{\"status\":0}"); break;     // code refused
                case "addRankDataT": Keep(Arg(a, 0), "score"); break;
                case "addScoreT": Keep(Arg(a, 0), "totalScore"); Reply(SdkReceiver, Arg(a, 2), RankJson()); break;
                case "getZhengBaiSaiT":
                case "getAddRankT": Reply(SdkReceiver, Arg(a, 1), RankJson()); break;
                case "getRateT": Reply(SdkReceiver, Arg(a, 1), BeatRate(Arg(a, 0))); break;
                case "getLogInitT": Reply(SdkReceiver, Arg(a, 0), "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}"); break; // the seven log kinds on
                case "exitGame": Application.Quit(); break;   // the operator's exit, confirmed
            }
        }

        static string Arg(object[] a, int i) { return a.Length > i ? a[i] + "" : ""; }

        static void Reply(string target, string method, string data)
        {
            if (method.Length > 0) EngineHost.Post(() => EngineHost.SendMessageTo(target, method, data));
        }

        // A score sent: this player's row keeps the best one.
        static void Keep(string json, string key)
        {
            Dictionary<string, object> d = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            object s;
            if (d == null || !d.TryGetValue(key, out s)) return;
            long score = Convert.ToInt64(s);
            int i = Mine();
            if (i < 0) SentScores.Add(new KeyValuePair<string, long>(NickName, score));
            else if (score > SentScores[i].Value) SentScores[i] = new KeyValuePair<string, long>(NickName, score);
        }

        // A nickname accepted: this player's row takes it.
        static void Rename(string name)
        {
            int i = Mine();
            if (i >= 0) SentScores[i] = new KeyValuePair<string, long>(name, SentScores[i].Value);
            NickName = name;
        }

        static int Mine() { return SentScores.FindIndex(p => p.Key == NickName); }

        // {"status":1,"data":{time (seconds left: the competition is open for a week),count,id,images,title,myrank:{score,rank}|false,rank:[{uid,nickname,score,rank}]}}; myrank is this device's best.
        static string RankJson()
        {
            List<KeyValuePair<string, long>> sorted = SentScores.OrderByDescending(p => p.Value).ToList();
            List<object> rank = new List<object>();
            for (int i = 0; i < sorted.Count; i++)
                rank.Add(new Dictionary<string, object> { { "uid", "" }, { "nickname", sorted[i].Key }, { "score", sorted[i].Value }, { "rank", i + 1 } });
            int me = sorted.FindIndex(p => p.Key == NickName);   // this device's player
            object my = me < 0 ? (object)false : new Dictionary<string, object> { { "score", sorted[me].Value }, { "rank", me + 1 } };
            Dictionary<string, object> data = new Dictionary<string, object> {
                { "time", 7 * 24 * 3600 }, { "count", sorted.Count }, { "id", "1" }, { "images", "" }, { "title", "" }, { "myrank", my }, { "rank", rank } };
            return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "status", 1 }, { "data", data } });
        }

        // "percent_pointsToFirst" against the scores sent so far.
        static string BeatRate(string score)
        {
            long s; long.TryParse(score, out s);
            int n = SentScores.Count;
            int below = SentScores.Count(p => p.Value < s);
            long best = n == 0 ? s : Math.Max(s, SentScores.Max(p => p.Value));
            return (n == 0 ? 100 : below * 100 / n) + "%_" + (best - s);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
