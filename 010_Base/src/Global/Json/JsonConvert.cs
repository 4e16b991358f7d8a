using System;
using System.Reflection;
using Newtonsoft.Json.Serialization;

namespace Global.CyneRex.Json
{
    /// <summary>
    /// The product's JSON API, carried out by Newtonsoft.Json
    /// </summary>
    public static class JsonConvert
    {
        private static readonly Newtonsoft.Json.JsonSerializerSettings Settings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new JsonPropertyResolver()
        };

        public static T DeserializeObject<T>(string value) => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value, Settings);

        public static string SerializeObject(object value) => Newtonsoft.Json.JsonConvert.SerializeObject(value, Settings);

        public static string SerializeObject(object value, Formatting formatting) =>
            Newtonsoft.Json.JsonConvert.SerializeObject(value, (Newtonsoft.Json.Formatting)formatting, Settings);

        /// <summary>
        /// Gives a member marked with <see cref="JsonPropertyAttribute"/> the name that the attribute holds
        /// </summary>
        private sealed class JsonPropertyResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, Newtonsoft.Json.MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                var attribute = member.GetCustomAttribute<JsonPropertyAttribute>();
                if (attribute?.PropertyName != null)
                    property.PropertyName = attribute.PropertyName;
                return property;
            }
        }
    }

    /// <summary>
    /// Layout of the written JSON (the values of Newtonsoft.Json.Formatting)
    /// </summary>
    public enum Formatting
    {
        None = 0,
        Indented = 1
    }

    /// <summary>
    /// Names the JSON property of a field or property
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class JsonPropertyAttribute : Attribute
    {
        public JsonPropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
