// Stand-in for the Unity engine (UnityEngine.Object): names, the null-equality of destroyed
// objects, Instantiate, Destroy and the object searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object identity rests on an instance id and a destroyed flag, so == and the bool conversion
    /// treat a destroyed object like null. Instantiate clones a GameObject's tree, or the tree that
    /// owns a component, and Destroy passes the object to Player, whose frame loop later calls
    /// DestroyNow. CopySerialized and its helpers copy fields into a clone, pointing references
    /// into the copied tree at their copies.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }

        public override int GetHashCode() { return instanceId; }

        internal static bool IsAlive(Object o) { return (object)o != null && !o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive || !yAlive)
            {
                return xAlive == yAlive;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

        static Object Clone(Object original, Transform parent)
        {
            if (!IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return go.CloneTree(parent);
            }
            if (original is Component c)
            {
                GameObject clone = c.Owner.CloneTree(parent);
                int index = c.Owner.components.IndexOf(c);
                return clone.components[index];
            }
            // This is a shallow copy, so reference-type fields stay shared with the original,
            // whereas Unity makes a serialized copy of an object such as a ScriptableObject.
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
            {
                Player.ScheduleDestroy(obj, Time.time + t);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform removes its whole GameObject tree in this stub, whereas
                // Unity refuses to destroy a Transform and logs an error.
                t.Owner.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.Owner.RemoveComponent(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>There is one scene here, never unloaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectsOfType(typeof(T)).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject root in GameObject.roots.ToArray())
            {
                foreach (GameObject go in root.Tree())
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    if (type.IsInstanceOfType(go))
                    {
                        found.Add(go);
                    }
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            found.Add(c);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Copies what the engine would serialize: public or [SerializeField] fields of plain,
        /// engine or engine-object types; references into the cloned tree point at the clones.
        /// </summary>
        internal static void CopySerialized(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && IsSerializable(f.FieldType))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source) ?? EmptyList(f.FieldType), map));
                    }
                }
            }
        }

        /// <summary>The engine never leaves a serialized array or list null: it comes back empty.</summary>
        static object EmptyList(Type type)
        {
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(type) : null;
        }

        static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            // A field whose type is a user class or struct marked [Serializable] is skipped here,
            // though Unity serializes and copies such fields.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || typeof(Object).IsAssignableFrom(type) || (type.IsValueType && type.Namespace == "UnityEngine");
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            return value;
        }
    }
}
