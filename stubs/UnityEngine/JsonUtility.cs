// Stand-in for UnityEngine.JsonUtility.FromJson: fills a new object's public fields and its
// [SerializeField] fields from the JSON members of the same name, as Unity does (properties are not
// touched, unknown members are ignored, a missing member leaves the field at its default). The JSON
// is read by System.Text.Json; a string field takes a JSON number or boolean as its text.
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
        };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            using (JsonDocument doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        static object Read(JsonElement e, System.Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return type.IsValueType ? System.Activator.CreateInstance(type) : null;
            if (type == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (e.ValueKind != JsonValueKind.Object || type.IsPrimitive || type.IsEnum || type.IsArray)
                return e.Deserialize(type, options);
            object obj = System.Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Serialization.Fields(type))
                if (e.TryGetProperty(f.Name, out JsonElement v)) f.SetValue(obj, Read(v, f.FieldType));
            return obj;
        }
    }
}
