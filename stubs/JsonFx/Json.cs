// Stand-in for the JsonFx.Json plug-in (JsonReader / JsonWriter): hands the work to LitJson.
using System;
using LitJson;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonMapper.ToObject<T>(value);
        }

        public static object Deserialize(string value, Type type)
        {
            return JsonMapper.ToObject(value, type);
        }
    }

    public class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonMapper.ToJson(value);
        }
    }
}
