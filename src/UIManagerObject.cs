/*
 * Holds editable float fade and wait timings and a Vector2 size padding for talk, system message,
 * telop and selection displays as a ScriptableObject asset.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIManagerObject : ScriptableObject
{
	[SerializeField] public float m_talk_fadeTime = 0.15f;

	[SerializeField] public Vector2 m_sys_mes_addSize = new Vector2(50.0f, 50.0f);
	[SerializeField] public float m_sys_mes_fadeTime = 0.10f;
	[SerializeField] public float m_sys_mes_waitTime = 0.20f;

	[SerializeField] public float m_telop_fadeTime = 0.10f;
	[SerializeField] public float m_telop_waitTime = 0.20f;

	[SerializeField] public float m_select_fadeTime = 0.10f;
	[SerializeField] public float m_select_waitTime = 0.20f;
}
