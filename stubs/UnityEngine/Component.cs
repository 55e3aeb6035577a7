// Stand-in for Component, Behaviour and MonoBehaviour (UnityEngine): parts of a GameObject, with the lifecycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public Component()
        {
            // AddComponent sets the owner before constructing, so field initialisers and constructors can see it.
            // A component made with "new" (a field initialiser's placeholder, too) has no owner: as in Unity, it is null.
            if (StandIn.s_constructingType == GetType()) m_gameObject = StandIn.s_constructingOwner;
        }

        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;

        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public Component GetComponent(string type) => m_gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => m_gameObject.GetComponents(results);
        public Component[] GetComponents(Type type) => m_gameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type t) => m_gameObject.GetComponentInChildren(t, false);
        public Component GetComponentInChildren(Type t, bool includeInactive) => m_gameObject.GetComponentInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => m_gameObject.GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => m_gameObject.GetComponentsInChildren(includeInactive, result);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => m_gameObject.GetComponentsInChildren(t, includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => m_gameObject.GetComponentInParent<T>(includeInactive);
        public Component GetComponentInParent(Type t) => m_gameObject.GetComponentInParent(t);
        public T[] GetComponentsInParent<T>() => m_gameObject.GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => m_gameObject.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        /// <summary>Awake has been sent.</summary>
        internal bool m_awoken;
        /// <summary>OnEnable was sent and OnDisable not yet.</summary>
        internal bool m_enabledSent;
        internal bool m_started;
        /// <summary>Start-phase stamp at creation: Start waits for a later Start phase.</summary>
        internal int m_createdStamp;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_destroyed || (object)m_gameObject == null || !m_gameObject.m_live) return;
                if (value && !m_enabledSent) { m_enabledSent = true; StandIn.Send(this, StandIn.Msg.OnEnable); }
                else if (!value && m_enabledSent) { m_enabledSent = false; StandIn.Send(this, StandIn.Msg.OnDisable); }
            }
        }

        public bool isActiveAndEnabled => m_enabled && (object)m_gameObject != null && m_gameObject.activeInHierarchy && !m_destroyed;

        /// <summary>Hook for stand-in behaviours (Canvas, Camera...) when they are created on a GameObject.</summary>
        internal virtual void OnStandInCreated() { }

        internal void GoLive()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                StandIn.Send(this, StandIn.Msg.Awake);
                if (m_destroyed || !m_gameObject.m_live) return;
            }
            if (m_enabled && !m_enabledSent)
            {
                m_enabledSent = true;
                StandIn.Send(this, StandIn.Msg.OnEnable);
            }
        }

        internal void GoDead()
        {
            if (m_enabledSent)
            {
                m_enabledSent = false;
                StandIn.Send(this, StandIn.Msg.OnDisable);
            }
            if (this is MonoBehaviour mb) StandIn.StopCoroutines(mb, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout { get; set; } = true;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return StandIn.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = GetType().GetMethod(methodName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            if (mi == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = mi.GetParameters().Length == 0 ? null : new[] { value };
            var routine = mi.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
            if (routine == null) return null;
            return StandIn.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            StandIn.StopCoroutines(this, c => ReferenceEquals(c.m_root, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            StandIn.StopCoroutines(this, c => ReferenceEquals(c, routine));
        }

        public void StopCoroutine(string methodName) => StandIn.StopCoroutines(this, c => c.m_methodName == methodName);

        public void StopAllCoroutines() => StandIn.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            StandIn.StartCoroutine(this, InvokeRoutine(methodName, time, repeatRate), "\u0001Invoke:" + methodName);
        }

        IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
        {
            if (time > 0f) yield return new WaitForSeconds(time); else yield return null;
            while (true)
            {
                var mi = GetType().GetMethod(methodName,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null);
                if (mi != null && enabled)
                {
                    try { mi.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null); }
                    catch (Exception e) { Debug.LogException(e, this); }
                }
                if (repeatRate < 0f) yield break;
                if (repeatRate > 0f) yield return new WaitForSeconds(repeatRate); else yield return null;
            }
        }

        public void CancelInvoke() => StandIn.StopCoroutines(this, c => c.m_methodName != null && c.m_methodName.StartsWith("\u0001Invoke:"));
        public void CancelInvoke(string methodName) => StandIn.StopCoroutines(this, c => c.m_methodName == "\u0001Invoke:" + methodName);
        public bool IsInvoking(string methodName) => StandIn.HasCoroutine(this, "\u0001Invoke:" + methodName);
        public bool IsInvoking() => StandIn.HasCoroutine(this, null);
    }
}
