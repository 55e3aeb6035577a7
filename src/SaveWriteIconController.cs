/*
 * Shows a save-in-progress icon by stepping a RawImage's uvRect across a strip of nine frames,
 * each held for SHOW_TIME, then hides the object. Awake registers it with UIManager and hides it.
 * RequestStart stops any running pass and restarts from the first frame.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class SaveWriteIconController : MonoBehaviour {

	private const int			RAW_LENGTH		= 9;
	private const float			RAW_W			= 0.109375f;
	private const float			RAW_COR_W		= 0.002f;	// 全てのアニメーションに対し、補正をかける
	private const float			SHOW_TIME		= 0.2f;

	private Coroutine			m_coroutine		= null;

	private void Awake() {
		UIManager uiMgr = SingletonMonoBehaviour<UIManager>.Instance;
		if (uiMgr != null) {
			uiMgr.m_save_write_icon = this;
		}
		m_coroutine = null;
		SetActive( false);
	}

	void OnDestroy() {
		RequestStopCoroutine();
	}

	private void RequestStopCoroutine() {
		if (m_coroutine != null) {
			StopCoroutine(m_coroutine);
			m_coroutine		= null;
		}

		RawImage icon = gameObject.GetComponentInChildren<RawImage>();
		if (icon != null) {
			icon.SetAlpha( 0.0f);
		}
	}

	private void SetActive( bool _active) {
		gameObject.GetComponent<Canvas>().enabled = _active;
		// RequestStart activates the object before StartCoroutine because Unity cannot start a
		// coroutine on an inactive object.
		gameObject.SetActive( _active);
	}

	private RawImage GetIcon() {
		return gameObject.GetComponentInChildren<RawImage>();
	}

	public void RequestStart() {
		RequestStopCoroutine();
		SetActive(true);

		m_coroutine = StartCoroutine( Proc_Coroutine());
	}

	private IEnumerator Proc_Coroutine() {
		RawImage icon = GetIcon();
		icon.SetAlpha(1.0f);

		Rect rect = new Rect( RAW_COR_W, 0.0f, 0.105375f, 1.0f);
		icon.uvRect = rect;

		int raw_count = 0;
		float end_time = Time.time + SHOW_TIME;
		for (;;) {
			if (end_time < Time.time) {
				raw_count += 1;
				if (RAW_LENGTH <= raw_count) {
					break;
				}
				// Frame n starts at 0.002 + n * 0.109375, so frame 2 starts at 0.22075; raw_count
				// reaching 9 ends the loop after frames 0 to 8, about 1.8 seconds.
				rect.x += RAW_W;
				icon.uvRect = rect;
				end_time = Time.time + SHOW_TIME;
			}
			yield return null;
		}

		icon.SetAlpha(0.0f);

		SetActive(false);
		m_coroutine = null;
	}
}
