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
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.PropertyName = member.Name;
            property.Readable = true;
            property.Writable = true;
            property.Ignored = false;
            return property;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            JsonObjectContract contract = base.CreateObjectContract(objectType);
            if (contract.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
            {
                contract.DefaultCreator = () => Activator.CreateInstance(objectType, true);
            }
            return contract;
        }
    }
}
