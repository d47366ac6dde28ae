/*
 * Stand-in of Unity's serialization as Instantiate uses it: serialized fields (public ones or
 * [SerializeField], and the [Serializable] classes, arrays and lists inside them) are copied by
 * value; references to objects of the copied tree point at the copies, others are kept; a
 * listener whose target lies in the tree is bound to the copy. The engine's own types copy every
 * field that is not [NonSerialized].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (IsSerialized(f.FieldType, own))
                    {
                        f.SetValue(to, Copy(f.GetValue(from), map));
                    }
                }
            }
        }

        static bool IsSerialized(Type type, bool own)
        {
            if (type.IsArray)
            {
                return IsSerialized(type.GetElementType(), own);
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerialized(type.GetGenericArguments()[0], own);
            }
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                return own;
            }
            // Any struct counts as serialized here, whereas Unity's serializer copies custom
            // structs only when they are [Serializable].
            return type.IsPrimitive || type.IsEnum || type.IsValueType || type == typeof(string)
                || typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            object mapped;
            // A null field stays null in the copy, whereas Unity's serializer gives a null field
            // of a [Serializable] class a new instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            Delegate call = value as Delegate;
            if (call != null)
            {
                return call.Target != null && map.TryGetValue(call.Target, out mapped)
                    ? Delegate.CreateDelegate(call.GetType(), mapped, call.Method) : call;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            object result = Activator.CreateInstance(value.GetType(), true);
            IList list = value as IList;
            if (list != null)
            {
                foreach (object item in list)
                {
                    ((IList)result).Add(Copy(item, map));
                }
                return result;
            }
            CopyFields(value, result, map);
            return result;
        }
    }
}
