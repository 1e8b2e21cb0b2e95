// Stand-in for Unity's JsonUtility: compact JSON over public and [SerializeField] fields only, through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
namespace UnityEngine
{
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            /// <summary>
            /// Public fields marked [NonSerialized] are still written and read here, unlike in
            /// Unity, which skips them.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type t) =>
                t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                 .Where(f => !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                 .Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization s)
            {
                JsonProperty p = base.CreateProperty(m, s);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings S = new JsonSerializerSettings { ContractResolver = new Fields(), ObjectCreationHandling = ObjectCreationHandling.Replace };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Formatting.None, S);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, S);
    }
}
