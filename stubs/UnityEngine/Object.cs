// Stand-in for the engine: the base of every engine object. A destroyed object compares equal
// to null; Instantiate copies a whole hierarchy with its serialized fields; Destroy acts at the
// end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        // Every live object (scene objects, assets, loaded resources), in creation order.
        internal static List<Object> s_All = new List<Object>();
        internal static List<Object> s_ToDestroy = new List<Object>();
        static int s_NextId;

        [NonSerialized] string m_Name;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal int m_Id;

        public Object()
        {
            m_Id = ++s_NextId;
            s_All.Add(this);
        }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
                return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original);
        }

        /// <summary>The object goes at the end of the current frame (OnDisable, then OnDestroy).</summary>
        public static void Destroy(Object obj)
        {
            if (obj && !s_ToDestroy.Contains(obj))
                s_ToDestroy.Add(obj);
        }

        /// <summary>Components of the type (or GameObjects) on active scene objects; no assets, nothing inactive.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in s_All)
            {
                GameObject go = o as GameObject ?? (o is Component ? ((Component)o).m_GameObject : null);
                if (o is T && (object)go != null && !go.m_IsAsset && go.activeInHierarchy)
                    found.Add((T)o);
            }
            return found.ToArray();
        }

        internal static void DestroyPending()
        {
            while (s_ToDestroy.Count > 0)
            {
                Object[] list = s_ToDestroy.ToArray();
                s_ToDestroy.Clear();
                foreach (Object o in list)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject)
                ((GameObject)obj).DestroyHierarchy();
            else if (obj is Transform)
                Debug.Write(LogType.Error, "Destroying the Transform of " + obj.name + " is not allowed.");
            else if (obj is Component)
                ((Component)obj).DestroyComponent();
            else
                obj.MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            s_All.Remove(this);
        }

        internal Object CloneMembers()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_Id = ++s_NextId;
            s_All.Add(copy);
            return copy;
        }
    }

    /// <summary>
    /// Instantiate's copy, as the engine's serialization makes it: new component instances
    /// (constructors run), then the serialized fields copied. References to objects inside the copied
    /// hierarchy are pointed at the copies, also inside arrays, lists and [Serializable] values.
    /// Engine types (namespace UnityEngine* of this assembly) copy all their fields but [NonSerialized]
    /// ones; their delegates (event listeners) are rebound to the copies of their targets.
    /// </summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original)
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if ((object)source == null)
            {
                Object copy = original.CloneMembers();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root;
            Lifecycle.s_Hold++;
            try
            {
                root = CopyObjects(source, null, map, sources);
                foreach (Component c in sources)
                    CopyFields(c, map[c], map);
                root.name = source.name + "(Clone)";
                Transform from = source.transform, to = root.transform;
                to.m_LocalPosition = from.position;
                to.m_LocalRotation = from.rotation;
            }
            finally
            {
                Lifecycle.s_Hold--;
            }
            Lifecycle.SyncTree(root);
            return (Object)map[original];
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform is RectTransform)
                copy.AddComponent<RectTransform>();
            if (parent != null)
                copy.transform.AttachTo(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            sources.Add(source.transform);
            foreach (Component c in source.m_Components)
            {
                if (c is Transform)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(nc);
                map[c] = nc;
                sources.Add(c);
            }
            foreach (Transform child in source.transform.m_Children)
                CopyObjects(child.gameObject, copy.transform, map, sources);
            return copy;
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t))
                return false;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // A list or array whose elements are themselves lists or arrays counts as serializable
            // here, so such a field is copied into the clone; Unity does not serialize nested
            // containers, so there the clone keeps what its constructor and field initializers
            // gave it.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface)
                return false;
            return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false))
                        continue;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !IsSerializable(f.FieldType)))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), engine, map));
                }
            }
        }

        static object CopyValue(object value, bool engine, Dictionary<object, object> map)
        {
            // A null field stays null in the clone here, while Unity's serializer gives a null
            // field of a [Serializable] class type a new default instance and a null array or list
            // field an empty one.
            if (value == null)
                return null;
            object mapped;
            if (value is Object)
                return map.TryGetValue(value, out mapped) ? mapped : value;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
                return value;
            if (value is Delegate)
                return RebindDelegate((Delegate)value, map);
            if (t.IsValueType)
            {
                if (IsEngineType(t))
                    return value;
                CopyFields(value, value, map);
                return value;
            }
            // An array, list or [Serializable] class instance reached twice during one Instantiate
            // maps to one shared copy, so two fields that held the same list still share one list
            // in the clone; Unity's serializer keeps no such sharing for these (without
            // [SerializeReference]) and gives each field its own copy.
            if (map.TryGetValue(value, out mapped))
                return mapped;
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                map[value] = copy;
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), engine, map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, engine, map));
                return copy;
            }
            if (IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Anything else the engine holds (tables, caches) is shared.
            return value;
        }

        static Delegate RebindDelegate(Delegate value, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in value.GetInvocationList())
            {
                object target;
                if (part.Target is Object && map.TryGetValue(part.Target, out target))
                    result = Delegate.Combine(result, Delegate.CreateDelegate(part.GetType(), target, part.Method));
                else
                    result = Delegate.Combine(result, part);
            }
            return result;
        }
    }
}
