/*
 * Base MonoBehaviour for directional sprite animation. Unity's Update passes Time.deltaTime to the
 * virtual UpdateAnim each frame. Subclasses override UpdateAnim, GetCurrentSprite and the setters,
 * which here do nothing or return null or -1. The play mode flags, facing direction and protected
 * frame fields are state those overrides share. GetAnimDirToVector sorts a vector into one of
 * eight 45-degree sectors, and GetAnimDirection turns the stored direction back into a unit
 * vector.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace CreativeSpore.RpgMapEditor
{
	//////////////////////////////////////////////////////////////////////////
	///  DirectionalAnimationInterface inherit from MonoBehaviour
	///  This class will update anim using internal frame time
    [AddComponentMenu("RpgMapEditor/Animation/DirectionalAnimation", 10)]
    [DisallowMultipleComponent]
    public class DirectionalAnimationInterface : MonoBehaviour
	{
		[SerializeField] protected bool m_isPlaying = true;
		public bool IsPlaying
		{
			get{ return m_isPlaying; }
			set{ m_isPlaying = value; }
		}

		[SerializeField] protected ePlayMode m_playMode;
		[SerializeField] protected eAnimDir m_dir;
		public eAnimDir AnimDirection
		{
			get{ return m_dir; }
            set { m_dir = value; }
        }

		/// <summary>
		/// Flags enum: PingPong_Reverse sets both bits, so IsPingPongAnim and IsReverse are both
		/// true for it, while Normal leaves both false.
		/// </summary>
		[System.Flags]
		public enum ePlayMode
		{
			Normal = 0,
			Reverse = 1<<0,
			PingPong = 1<<1,
			PingPong_Reverse = Reverse | PingPong,
		}

		public ePlayMode PlayMode
		{
			get{ return m_playMode; }
			set{ m_playMode = value; }
		}

		public bool IsPingPongAnim
		{
			get{ return (m_playMode & ePlayMode.PingPong) != 0; }
		}

		public bool IsReverse
		{
			get{ return (m_playMode & ePlayMode.Reverse) != 0; }
		}

        public delegate void OnAnimationLoopOverDelegate( DirectionalAnimationInterface source );
        public OnAnimationLoopOverDelegate OnAnimationLoopOver;
		
		public SpriteRenderer TargetSpriteRenderer;
		protected int m_internalFrame;
		protected float m_curFrameTime;
		protected bool m_isPingPongReverse;

        protected Vector2 PrevDirection = Vector2.zero;
        protected bool IsPrevIdle = true;

		public virtual DirectionalAnimationController DirectionalAnimController
		{
			set;
			get;
		}

		public virtual int CurrentFrame
		{
			set;
			get;
		}

		public virtual float AnimSpeed
		{
			set;
			get;
		}

		public virtual int AnimIndex
		{
			set;
			get;
		}

		public virtual void UpdateAnim(float dt)
		{
		}

		public virtual Sprite GetCurrentSprite(eAnimDir dir)
		{
			return null;
		}

		public virtual Sprite GetCurrentSprite(eAnimDir dir, int _frame)
		{
			return null;
		}

		public virtual void SetAnim(string name)
		{
		}

		public virtual void SetAnimDirection(Vector2 vDir)
		{
		}

        public virtual void SetAnimDirection( Vector2 _vDir, bool _isIdle )
        {
        }

		public virtual void SetAnimSpeedCheckMotion( float _speed, int _motion )
		{
		}

		public virtual int GetMotionCount()
		{
			return -1;
		}

		public virtual void SetMotion(int _count)
		{
		}

		void OnDestroy()
		{
            // Drops every subscribed handler so the destroyed component keeps no references to
            // them.
            OnAnimationLoopOver = null;
		}

		void Start()
		{
			// Start fills the renderer only when none was assigned. Reset, which runs when the
			// component is added or reset in the editor, always searches the children.
			if (TargetSpriteRenderer == null)
				TargetSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
		}

		void Reset()
		{
			TargetSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
		}

		void Update()
		{
			UpdateAnim(Time.deltaTime);
		}

		public eAnimDir GetAnimDirToVector(Vector2 _dir, bool _isIdle)
		{
            // The angle is compared against radian bounds below. A positive CrossVector2 result
            // negates it, so positive angles select the right-hand sectors and negative ones the
            // left-hand sectors.
            float angleVector2 = Util.AngleVector2(_dir, Vector2.down);
			if(Util.CrossVector2(_dir, Vector2.down) > 0) angleVector2 = -(angleVector2);

            // Each sector is 45 degrees wide, open at its lower bound and closed at its upper. For
            // example, 0.5 rad (about 28.6 degrees) lies in (22.5, 67.5] and gives Down_Right.
            if(-22.5f * Mathf.Deg2Rad < angleVector2 && angleVector2 <= 22.5f * Mathf.Deg2Rad) return eAnimDir.Down;
            if(22.5f * Mathf.Deg2Rad < angleVector2 && angleVector2 <= 67.5f * Mathf.Deg2Rad) return eAnimDir.Down_Right;
            if(67.5f * Mathf.Deg2Rad < angleVector2 && angleVector2 <= 112.5f * Mathf.Deg2Rad) return eAnimDir.Right;
            if(112.5f * Mathf.Deg2Rad < angleVector2 && angleVector2 <= 157.5f * Mathf.Deg2Rad) return eAnimDir.Up_Right;
            if(-112.5f * Mathf.Deg2Rad < angleVector2 && angleVector2 <= -67.5f * Mathf.Deg2Rad) return eAnimDir.Left;
            if(-67.5f * Mathf.Deg2Rad < angleVector2 && angleVector2 <= -22.5f * Mathf.Deg2Rad) return eAnimDir.Down_Left;
            if(-157.5f * Mathf.Deg2Rad < angleVector2 && angleVector2 <= -112.5f * Mathf.Deg2Rad) return eAnimDir.Up_Left;
            // Angles above 157.5 degrees, or at or below -157.5 degrees, reach this fallback.
            return eAnimDir.Up;
        }

        public Vector2 GetAnimDirection()
        {
            switch(AnimDirection)
            {
			case eAnimDir.Down:		return new Vector2( 0.0f, -1.0f);
			case eAnimDir.Up:		return new Vector2( 0.0f,  1.0f);
			case eAnimDir.Right:	return new Vector2( 1.0f,  0.0f);
			case eAnimDir.Left:		return new Vector2(-1.0f,  0.0f);
			// Diagonals are normalized so every returned vector has length 1, and an unlisted
			// value gives the zero vector.
			case eAnimDir.Down_Left:
				return new Vector2(-1.0f, -1.0f).normalized;
			case eAnimDir.Down_Right:
				return new Vector2( 1.0f, -1.0f).normalized;
			case eAnimDir.Up_Left:
				return new Vector2(-1.0f,  1.0f).normalized;
			case eAnimDir.Up_Right:
				return new Vector2( 1.0f,  1.0f).normalized;
			default:				return Vector2.zero;
            }
        }

		/// <summary>
		/// Calls to Log, their arguments included, are removed at compile time unless the
		/// BUILD_TYPE_DEBUG symbol is defined.
		/// </summary>
		[Conditional("BUILD_TYPE_DEBUG")]
		protected void Log (object _message)
		{
			Debug.Log (_message);
		}
	}
}
