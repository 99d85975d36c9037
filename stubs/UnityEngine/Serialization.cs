// Stand-in for Unity's serializer: a component's serialized fields are never null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>
    /// Unity fills every serialized field of a new component from its scene or prefab data: a
    /// [Serializable] class field holds an instance and an array or list holds no null. With no
    /// scene data here, those fields get their empty values, and a prefab named in such a settings
    /// class (an installer's inspector block) is a blank placeholder prefab, as missing art is.
    /// </summary>
    internal static class Serialization
    {
        internal static void FillSerializedFields(object target, int depth = 0)
        {
            for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(target) != null || field.IsInitOnly ||
                        !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                    {
                        continue;
                    }
                    var fieldType = field.FieldType;
                    if (depth > 0 && typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
                    {
                        field.SetValue(target, Engine.CreatePrefabPlaceholder(field.Name, fieldType).GetComponent(fieldType));
                    }
                    else if (fieldType.IsArray && IsSerialized(fieldType.GetElementType()))
                    {
                        field.SetValue(target, Array.CreateInstance(fieldType.GetElementType(), 0));
                    }
                    else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) &&
                             IsSerialized(fieldType.GetGenericArguments()[0]))
                    {
                        field.SetValue(target, Activator.CreateInstance(fieldType));
                    }
                    else if (depth < 8 && fieldType.IsClass && fieldType.IsDefined(typeof(SerializableAttribute), false) &&
                             !typeof(Object).IsAssignableFrom(fieldType) && fieldType.Namespace != "System" &&
                             fieldType.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var value = Activator.CreateInstance(fieldType);
                        FillSerializedFields(value, depth + 1);
                        field.SetValue(target, value);
                    }
                }
            }
        }

        private static bool IsSerialized(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) || type.IsValueType || type == typeof(string) || type.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
