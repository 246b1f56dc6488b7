// Stand-in for the JsonFx serializer (Pathfinding.Serialization.JsonFx) that the game and its
// shared libraries call; the work is handed on to Newtonsoft.Json. Public fields are matched by
// name, enums are written as names and read from names or numbers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Pathfinding.Serialization.JsonFx
{
    /// <summary>Public fields and properties, matched by name.</summary>
    class FieldsResolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return objectType.GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m is FieldInfo f && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                    || m is PropertyInfo p && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .ToList();
        }
    }

    static class Settings
    {
        public static readonly JsonSerializerSettings Value = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            Converters = { new StringEnumConverter() },
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings.Value);
        }
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings.Value);
        }

        /// <summary>Untyped: an array gives object[], an object a Dictionary, a scalar its value.</summary>
        public static object Deserialize(string json)
        {
            return Plain(JToken.Parse(json));
        }

        static object Plain(JToken token)
        {
            switch (token)
            {
                case JArray array: return array.Select(Plain).ToArray();
                case JObject obj: return obj.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JValue value: return value.Value;
                default: return null;
            }
        }
    }
}
