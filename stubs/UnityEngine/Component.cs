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

        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_gameObject.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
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
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return StandIn.StartCoroutine(this, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            StandIn.StopCoroutines(this, c => ReferenceEquals(c, routine));
        }
    }
}
