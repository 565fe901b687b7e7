// Stand-in for JsonFx's JsonReader (not the real library): hands the reading on to Newtonsoft.Json.
using System;
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public static object Deserialize(string value, Type type) { return JsonConvert.DeserializeObject(value, type); }
    }
}
