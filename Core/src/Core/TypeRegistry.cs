using System;
using System.Reflection;

using Delegates;
using Resources;

namespace Core
{
    internal static class TypeRegistry
    {
        /// <summary>
        /// Assigns ResourceLoader.cd to every static StringDecoder field of the given type.
        /// </summary>
        internal static void bu(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            {
                if (field.FieldType == typeof(StringDecoder))
                {
                    field.SetValue(null, new StringDecoder(ResourceLoader.cd));
                }
            }
        }
    }
}
