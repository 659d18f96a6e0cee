/*
 * Reflection helpers that read custom attributes and resolve types by name. GetAttribute and
 * GetAttributes share a cache keyed by the reflection object and always include inherited
 * attributes. GetCustomAttribute and GetCustomAttributeOnSelf query directly each time, with and
 * without inheritance respectively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace President
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Cache entries are never removed, so each type, field or method queried keeps its
        /// attribute array for the life of the process.
        /// </summary>
        private static Dictionary<object, object[]> s_attrTable = new Dictionary<object, object[]>();

        public static T GetCustomAttributeOnSelf<T>(this Type t)
        {
            return t.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }

        public static T GetCustomAttribute<T>(this Type t)
        {
            return t.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Returns the first cached attribute assignable to T, or the default when none matches.
        /// </summary>
        public static T GetAttribute<T>(this Type t)
        {
            return (T)GetAttributes(t).FirstOrDefault(x => x is T);
        }

        public static IEnumerable<T> GetAttributes<T>(this Type t)
        {
            return GetAttributes(t).Where(x => x is T).Cast<T>();
        }

        public static T GetAttribute<T>(this FieldInfo f)
        {
            return (T)GetAttributes(f).FirstOrDefault(x => x is T);
        }

        public static T GetAttribute<T>(this MethodInfo m)
        {
            return (T)GetAttributes(m).FirstOrDefault(x => x is T);
        }

        private static object[] GetAttributes(object o)
        {
            object[] attributes = null;
            // A cache hit returns the same array instance every time, so callers must not modify
            // it.
            if (s_attrTable.TryGetValue(o, out attributes))
                return attributes;

            if (o is FieldInfo)
                attributes = (o as FieldInfo).GetCustomAttributes(true);
            else if (o is MemberInfo)
                attributes = (o as MemberInfo).GetCustomAttributes(true);
            else if (o is Type)
                attributes = (o as Type).GetCustomAttributes(true);

            s_attrTable[o] = attributes;
            return attributes;
        }

        // for soft-typing;..
        public static Type GetType(string typeName)
        {
            // Type.GetType finds a non-qualified name only in the calling assembly or the core
            // library. If that fails, every loaded assembly is scanned for a matching FullName,
            // and null is returned when none has it.
            var type = Type.GetType(typeName);
            if (type != null)
                return type;

            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            return (from assembly in assemblies 
                    from assemblyType in assembly.GetTypes()
                    where assemblyType.FullName == typeName
                    select assemblyType).FirstOrDefault();
        }

    }
}
