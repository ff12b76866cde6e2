// Stand-in for Unity's JSON field rules given to Newtonsoft: serialized fields only, no properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal sealed class UnityContractResolver : DefaultContractResolver
    {
        internal static readonly UnityContractResolver Instance = new UnityContractResolver();

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            List<MemberInfo> members = new List<MemberInfo>();
            if (objectType.IsPrimitive || objectType == typeof(string))
            {
                return members;
            }
            members.AddRange(SerializedFields.Of(objectType));
            return members;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.PropertyName = member.Name;
            p.Readable = true;
            p.Writable = true;
            p.Ignored = false;
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract c = base.CreateObjectContract(objectType);
            if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
            {
                c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
            }
            return c;
        }
    }
}
