// Stand-in for FastReport.Utils.Json.Serialization (the report renderer is not served here):
// names the JSON key of a property.
using System;

namespace FastReport.Utils.Json.Serialization
{
    [AttributeUsage(AttributeTargets.Property)]
    public class JsonPropertyAttribute : Attribute
    {
        public JsonPropertyAttribute(string name, bool ignoreNullValue)
        {
            Name = name;
            IgnoreNullValue = ignoreNullValue;
        }

        public string Name { get; }
        public bool IgnoreNullValue { get; }
    }
}
