using System;
using System.Reflection;

using Delegates;
using Resources;

namespace Core
{
    internal static class TypeRegistry
    {
        /// <summary>
        /// Assigns ResourceLoader.GetString to every static StringDecoder field of the given type.
        /// </summary>
        internal static void Register(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (field.FieldType == typeof(StringDecoder))
                {
                    field.SetValue(null, new StringDecoder(ResourceLoader.GetString));
                }
            }
        }
    }
}
