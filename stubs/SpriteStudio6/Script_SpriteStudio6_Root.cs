// Stand-in for Script_SpriteStudio6_Root (SS6PlayerForUnity): an animation player that draws nothing; a started play ends on a later frame and calls FunctionPlayEnd.
using UnityEngine;
using Library_SpriteStudio6;
using Library_SpriteStudio6.Control;
using Library_SpriteStudio6.Data.Animation;
using Library_SpriteStudio6.Data.Animation.Attribute;

public class Script_SpriteStudio6_Root : MonoBehaviour
{
	/// <summary>Animation played by the next AnimationPlay().</summary>
	public int IndexAnimation;
	/// <summary>Loops per play; 0 or less plays without end.</summary>
	public int TimesPlay;
	public float RateSpeedInitial = 1.0f;
	public bool FlagPingpong;
	/// <summary>When false, the animation starts by itself when the object starts.</summary>
	public bool FlagAnimationStopInitial;
	/// <summary>Hides the parts (the animation still runs).</summary>
	public bool FlagHideForce;
	public float AlphaCorrect = 1.0f;
	public int MeshRendererSortingLayerID;
	/// <summary>Slot number the owner gives this player.</summary>
	public int SelfListIndex;

	public FunctionCallBackPlayEnd FunctionPlayEnd;
	/// <summary>Set by the game; there is no animation data, so no user-data key calls it.</summary>
	public FunctionCallBackUserData FunctionUserData;

	private AdditionalColor m_additional_color;
	private bool m_playing;
	private int m_play_frame;

	public bool AnimationPlay()
	{
		m_playing = true;
		m_play_frame = Time.frameCount;
		return true;
	}

	/// <summary>Stops without calling FunctionPlayEnd.</summary>
	public void AnimationStop()
	{
		m_playing = false;
	}

	public AdditionalColor AdditionalColorCreate()
	{
		if (m_additional_color == null)
		{
			m_additional_color = new AdditionalColor();
		}
		return m_additional_color;
	}

	public void AdditionalColorRelease()
	{
		m_additional_color = null;
	}

	void Start()
	{
		if (!FlagAnimationStopInitial && !m_playing)
		{
			AnimationPlay();
		}
	}

	void Update()
	{
		// There are no frames to draw: a counted play ends on the first frame after it started (an
		// endless one keeps playing).
		if (!m_playing || Time.frameCount == m_play_frame || TimesPlay <= 0)
		{
			return;
		}
		m_playing = false;
		if (FunctionPlayEnd != null && !FunctionPlayEnd(this, null))
		{
			Destroy(gameObject);
		}
	}
}
