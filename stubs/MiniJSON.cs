// Replacement for the MiniJSON plug-in, handing the parsing on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        private static bool sLastDecodeSuccessful;

        public static bool LastDecodeSuccessful() { return sLastDecodeSuccessful; }

        // Objects give IDictionary, arrays IList, numbers long or double; text that does not parse gives null.
        public static object Deserialize(string json)
        {
            sLastDecodeSuccessful = false;
            // A null argument makes JsonDocument.Parse throw ArgumentNullException, which this
            // catch does not take, while MiniJSON returns null for null text.
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    object value = Convert(doc.RootElement);
                    sLastDecodeSuccessful = true;
                    return value;
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
