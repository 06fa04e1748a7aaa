using System;
using System.Linq;
using System.Reflection;
//
namespace Utils
{
    public static class TypeExtensions
    {
        /// <summary>
        /// The public constants the type itself declares (inherited ones are not included).
        /// </summary>
        public static FieldInfo[] GetConstants(this Type type)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly).ToArray();
        }
    }
}
