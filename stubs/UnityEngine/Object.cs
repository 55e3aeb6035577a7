// Stand-in for UnityEngine.Object (UnityEngine): names, instance ids, "fake null" after Destroy, Instantiate/Destroy/Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextInstanceId;

        internal int m_instanceId = ++s_nextInstanceId;
        internal bool m_destroyed;
        internal string m_name = "";

        public Object() { }

        public string name
        {
            get
            {
                if (this is Component c && (object)c.m_gameObject != null) return c.m_gameObject.m_name;
                return m_name;
            }
            set
            {
                if (this is Component c && (object)c.m_gameObject != null) c.m_gameObject.m_name = value ?? "";
                else m_name = value ?? "";
            }
        }

        internal void NewInstanceId() { m_instanceId = ++s_nextInstanceId; }

        internal Object CloneShallow() => (Object)MemberwiseClone();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override int GetHashCode() => m_instanceId;

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, other as Object);
        }

        static bool IsNullLike(Object o) => (object)o == null || o.m_destroyed || (o is Component c && (object)c.m_gameObject == null);

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lNull = IsNullLike(lhs), rNull = IsNullLike(rhs);
            if (lNull && rNull) return true;
            if (lNull || rNull) return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);
        public static implicit operator bool(Object exists) => !IsNullLike(exists);

        // ---- Destroy ----------------------------------------------------------------------------

        /// <summary>Destroys at the end of the current frame (or after t seconds of scaled time).</summary>
        public static void Destroy(Object obj, float t) => StandIn.QueueDestroy(obj, t);
        public static void Destroy(Object obj) => StandIn.QueueDestroy(obj, 0f);
        /// <summary>
        /// The allowDestroyingAssets argument is ignored and the object is destroyed at once,
        /// whereas Unity refuses to destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => StandIn.DestroyNow(obj);
        public static void DestroyImmediate(Object obj) => StandIn.DestroyNow(obj);
        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) => StandIn.QueueDestroy(obj, 0f);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_gameObject;
            if (IsNullLike(go)) return;
            if ((object)go.transform.m_parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_sceneId = StandIn.DontDestroyOnLoadSceneId;
        }

        // ---- Instantiate ------------------------------------------------------------------------

        public static T Instantiate<T>(T original) where T : Object => (T)StandIn.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)StandIn.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)StandIn.Clone(original, parent, worldPositionStays, null);

        // ---- Find -------------------------------------------------------------------------------

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in StandIn.EnumerateSceneObjects(type, false)) return o;
            return null;
        }
    }
}
