using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Range 0 hides the overlay and 1 covers the screen. FadeIn raises it toward _max and FadeOut
/// lowers it toward _min, and starting one stops the other.
/// </summary>
public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	private FadeManagerObject m_selfData;                       // settings data

	private FadeSettingInterface m_fade_ctrl;                   // object that performs the fade
	private float m_fade_range;                                 // current fade range
	private Coroutine m_fade_in_coroutine;                      // fade in coroutine
	private Coroutine m_fade_out_coroutine;                     // fade out coroutine

	private void Awake()
	{
		CheckInstance();

		// initialize state
		var data = Util.GetScriptableObjectList();
		m_selfData = data.GetData<FadeManagerObject>();
		m_fade_range = 0.0f;
		m_fade_in_coroutine = null;
		m_fade_out_coroutine = null;

		// create the fade instance
		m_fade_ctrl = Instantiate(m_selfData.FadeCanvas).GetComponent<FadeSettingInterface>();
	}

	// Start is called before the first frame update
	void Start()
	{
		// set the initial state
		m_fade_ctrl.Range = m_fade_range;
	}

	private void OnDestroy()
	{
		// Clears both handles so no fade keeps running after destruction.
		FadeInStop();
		FadeOutStop();
	}

	/// <summary>
	/// Change the fade color
	/// </summary>
	/// <param name="_color"></param>
	public void SetFadeColor(Color _color)
	{
		m_fade_ctrl.SetFadeColor(_color);
	}

	/// <summary>
	/// Stop the fade in
	/// </summary>
	private void FadeInStop()
	{
		if (m_fade_in_coroutine != null)
		{
			StopCoroutine(m_fade_in_coroutine);
			m_fade_in_coroutine = null;
		}

	}

	/// <summary>
	/// Stop the fade out
	/// </summary>
	private void FadeOutStop()
	{
		if (m_fade_out_coroutine != null)
		{
			StopCoroutine(m_fade_out_coroutine);
			m_fade_out_coroutine = null;
		}
	}

	/// <summary>
	/// Start a fade in
	/// </summary>
	/// <param name="_time">fade duration in seconds</param>
	/// <param name="_action">called when the fade has finished</param>
	/// <param name="_color"></param>
	/// <param name="_min">fade start value</param>
	/// <param name="_max">fade end value</param>
	public void FadeIn(float _time, System.Action _action = null, Color? _color = null, float _min = 0.0f, float _max = 1.0f)
	{
		// A second FadeIn during a running one is ignored, along with its time, callback and
		// color.
		if (m_fade_in_coroutine != null) return;

		// stop the fade out
		FadeOutStop();

		// change the fade color
		if(_color.HasValue) { SetFadeColor(_color.Value); }

		// start the fade in coroutine
		m_fade_in_coroutine = StartCoroutine(FadeInProc(_time, _action, _min, _max));
	}

	/// <summary>
	/// Start a fade out
	/// </summary>
	/// <param name="_time"></param>
	/// <param name="_action"></param>
	/// <param name="_color"></param>
	/// <param name="_min"></param>
	/// <param name="_max"></param>
	public void FadeOut(float _time, System.Action _action = null, Color? _color = null, float _min = 0.0f, float _max = 1.0f)
	{
		// A second FadeOut during a running one is ignored.
		if (m_fade_out_coroutine != null) return;

		// stop the fade in
		FadeInStop();

		// change the fade color
		if(_color.HasValue) { SetFadeColor(_color.Value); }

		// start the fade out coroutine
		m_fade_out_coroutine = StartCoroutine(FadeOutProc(_time, _action, _min, _max));
	}

	/// <summary>
	/// Fade in process
	/// </summary>
	/// <param name="_time">fade duration</param>
	/// <param name="_action">called when the fade has finished</param>
	/// <param name="_min">fade start value</param>
	/// <param name="_max">fade end value</param>
	/// <returns></returns>
	private IEnumerator FadeInProc(float _time, System.Action _action, float _min, float _max)
	{
		// end time
		float end_time = _time + Time.time;

		// A zero or negative _time skips the loop and jumps straight to _max.
		while(_time > 0.0f)
		{
			// Rate falls from 1 to 0. For example, with _time 2 and 0.5 s elapsed, rate is 0.75
			// and the value is 0.25 on the default 0..1 range.
			float rate = Mathf.Clamp01((end_time - Time.time) / _time);

			var value = Mathf.Lerp(_min, _max, (1.0f - rate));
			// keep the value only if it is not smaller than the stored one
			if (m_fade_range <= value)
			{
				// The range only rises here, so a higher starting range holds until the lerp
				// passes it.
				m_fade_range = value;
				m_fade_ctrl.Range = value;
			}

			// leave the loop when finished
			if (rate <= 0.0f) break;
			yield return null;
		}


		// fade has finished
		if (_action != null) _action();
		// The callback has already run with the handle still set. Inside it CheckNowFadeProc
		// returns true and a new FadeIn is ignored.
		m_fade_range = _max;
		m_fade_ctrl.Range = _max;

		m_fade_in_coroutine = null;
	}

	/// <summary>
	/// Fade out process
	/// </summary>
	/// <param name="_time">fade duration</param>
	/// <param name="_action">called when the fade has finished</param>
	/// <param name="_min">fade end value</param>
	/// <param name="_max">fade start value</param>
	/// <returns></returns>
	private IEnumerator FadeOutProc(float _time, System.Action _action, float _min, float _max)
	{
		// end time
		float end_time = _time + Time.time;

		while(_time > 0.0f)
		{
			float rate = Mathf.Clamp01((end_time - Time.time) / _time);

			// Goes from _max down to _min as rate falls.
			float value = Mathf.Lerp(_min, _max, rate);
			// keep the value only if it is not larger than the stored one
			if (m_fade_range >= value)
			{
				m_fade_range = value;
				m_fade_ctrl.Range = value;
			}

			if (rate <= 0.0f) break;
			yield return null;
		}


		// fade has finished
		if (_action != null) _action();
		// Forces _min after the callback, overriding any range it set.
		m_fade_range = _min;
		m_fade_ctrl.Range = _min;

		m_fade_out_coroutine = null;
	}

	/// <summary>
	/// Whether a fade is in progress
	/// </summary>
	/// <returns></returns>
	public bool CheckNowFadeProc()
	{
		if (m_fade_in_coroutine != null) return true;
		if (m_fade_out_coroutine != null) return true;
		return false;
	}
}
