// Stand-in for the Unity engine: Instantiate. It clones the whole hierarchy and copies only the
// fields Unity serializes; references inside the clone point at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Material material = original as Material;
                if (material != null) return new Material(material) { name = material.name + "(Clone)" };
                // Any other engine object, such as a ScriptableObject, throws here, while Unity's
                // Instantiate clones it.
                throw new ArgumentException("The stand-in clones GameObjects, components and materials only: " + original);
            }

            GameObject source = go ?? component.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            World.cloning++;
            try
            {
                clone = CopyHierarchy(source, null, map);
                clone.name = source.name + "(Clone)";
                clone.transform.m_LocalPosition = source.transform.position;
                clone.transform.m_LocalRotation = source.transform.rotation;
                foreach (var pair in map)
                {
                    Component from = pair.Key as Component;
                    if (from != null && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
                }
            }
            finally
            {
                World.cloning--;
            }
            if (clone.activeInHierarchy && !World.building) World.OnActiveChanged(clone, false);
            return go != null ? clone : map[component];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.SetActiveSilently(source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;

            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform) ((RectTransform)to).m_SizeDelta = ((RectTransform)from).m_SizeDelta;
            if (parent != null)
            {
                to.m_Parent = parent;
                parent.m_Children.Add(to);
            }

            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                World.OnComponentAdded(made);
                map[c] = made;
            }
            foreach (Transform child in from.m_Children)
            {
                CopyHierarchy(child.gameObject, to, map);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(type))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), field.FieldType, map));
            }
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (serializedFields.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> found = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (IsSerializable(f.FieldType)) found.Add(f);
                }
            }
            fields = found.ToArray();
            serializedFields[type] = fields;
            return fields;
        }

        /// <summary>
        /// Primitives, strings, enums, engine objects, [Serializable] types of the game or the
        /// engine, and arrays or Lists of those.
        /// </summary>
        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type)) return true;
            // Jagged arrays and Lists of Lists pass this check here, while Unity's serializer
            // skips such fields.
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            return (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsAbstract && !type.IsGenericType && !typeof(Delegate).IsAssignableFrom(type)
                && type.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null field stays null in the clone here, while Unity's serializer gives a null
            // array, List or [Serializable] class field an empty array, an empty List or a new
            // instance.
            if (value == null) return null;
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (type.IsArray)
            {
                Array source = (Array)value;
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), element, map), i);
                return copy;
            }
            if (value is IList)
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, element, map));
                return copy;
            }
            object made = type.IsValueType ? value
                : type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, made, type, map);
            return made;
        }
    }
}
