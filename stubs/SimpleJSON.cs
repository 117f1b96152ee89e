// Small replacement for SimpleJSON (JSON.Parse -> JSONNode), handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return new JSONNode(doc.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element;
        private readonly bool exists;

        public JSONNode(JsonElement element)
        {
            this.element = element;
            exists = true;
        }

        // A missing child, as SimpleJSON gives for an unknown key or index: Value "" and Count 0.
        private JSONNode()
        {
        }

        public JSONNode this[int index]
        {
            get
            {
                if (exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength())
                {
                    return new JSONNode(element[index]);
                }
                return new JSONNode();
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
                {
                    return new JSONNode(child);
                }
                return new JSONNode();
            }
        }

        public string Value
        {
            get
            {
                if (!exists)
                {
                    return "";
                }
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Null:
                    case JsonValueKind.Undefined:
                        return "";
                    case JsonValueKind.True:
                        return "true";
                    case JsonValueKind.False:
                        return "false";
                    // Objects and arrays give their raw JSON text here, unlike SimpleJSON, whose
                    // Value for an object or array is an empty string.
                    default:
                        return element.GetRawText();
                }
            }
        }

        public int Count
        {
            get
            {
                if (!exists)
                {
                    return 0;
                }
                if (element.ValueKind == JsonValueKind.Array)
                {
                    return element.GetArrayLength();
                }
                if (element.ValueKind == JsonValueKind.Object)
                {
                    int n = 0;
                    foreach (JsonProperty p in element.EnumerateObject())
                    {
                        n++;
                    }
                    return n;
                }
                return 0;
            }
        }
    }
}
