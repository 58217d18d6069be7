/*
 * Returns the EnumMember attribute Value of the enum member named by value.ToString(). It returns
 * null if no member matches or that member has no such attribute.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace ValvaTo.Helper
{
    public static class EnumExtension
    {
        public static string GetEnumMemberValue<T>(this T value) where T : Enum
        {
            var memInfo = typeof(T).GetTypeInfo().DeclaredMembers.SingleOrDefault(x => x.Name == value.ToString());
            return memInfo?.GetCustomAttribute<EnumMemberAttribute>(false)?.Value;
        }
    }
}
