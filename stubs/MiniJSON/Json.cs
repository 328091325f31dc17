// Stands in for the MiniJSON drop-in script: JSON text to Dictionary/List/long/double/string/bool/null and back.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try { using (JsonDocument d = JsonDocument.Parse(json)) return Read(d.RootElement); }
            catch (JsonException) { return null; }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> o = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Read(p.Value);
                    return o;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(x));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n; if (e.TryGetInt64(out n)) return n;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            if (v == null) sb.Append("null");
            else if (v is string || v is char) sb.Append(JsonSerializer.Serialize(v.ToString()));
            else if (v is bool) sb.Append((bool)v ? "true" : "false");
            else if (v is IDictionary)
            {
                sb.Append('{'); bool first = true;
                foreach (DictionaryEntry de in (IDictionary)v)
                {
                    if (!first) sb.Append(','); first = false;
                    Write(sb, de.Key.ToString()); sb.Append(':'); Write(sb, de.Value);
                }
                sb.Append('}');
            }
            else if (v is IEnumerable)
            {
                // Any IEnumerable becomes an array here, and enums further down become numbers;
                // MiniJSON takes only IList as an array and writes other objects, enums included,
                // as quoted ToString text.
                sb.Append('['); bool first = true;
                foreach (object x in (IEnumerable)v) { if (!first) sb.Append(','); first = false; Write(sb, x); }
                sb.Append(']');
            }
            else if (v is float) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is double) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
            else if (v is System.IConvertible && !(v is System.Enum))
                sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is System.Enum) sb.Append(System.Convert.ToInt64(v));
            else Write(sb, v.ToString());
        }
    }
}
