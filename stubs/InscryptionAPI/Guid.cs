// Small working replacement for InscryptionAPI's GuidManager: new enum values for what mods add.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InscryptionAPI.Guid
{
    public static class GuidManager
    {
        private const int START_INDEX = 1000;
        private static readonly Dictionary<(Type, string), int> values = new Dictionary<(Type, string), int>();

        // one stable new value per (guid, name) of each enum
        public static T GetEnumValue<T>(string guid, string value) where T : unmanaged, Enum
        {
            (Type, string) key = (typeof(T), guid + "_" + value);
            if (!values.TryGetValue(key, out int number))
                values[key] = number = START_INDEX + values.Keys.Count(k => k.Item1 == typeof(T));
            return (T)Enum.ToObject(typeof(T), number);
        }
    }
}
