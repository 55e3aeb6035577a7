/*
 * Drives directional sprite animation with one controller, fps and animation index per motion
 * slot, all selected by NowMotionCount, so each overridden property reads and writes only the
 * active slot. UpdateAnim advances frames from elapsed time and assigns the sprite to
 * TargetSpriteRenderer. SetAnimDirection picks the idle or walk slot from a movement vector, and
 * SetMotion rescales the current frame when the slot changes. ArrayCheck sizes the three per-slot
 * arrays to m_animMotionCount.
 */
using System;
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
	[AddComponentMenu("RpgMapEditor/Animation/DirectionalAnimation", 10)]
	[DisallowMultipleComponent]
	public class MultiDirectionalAnimation : DirectionalAnimationInterface
	{
		// ======== constants =======
		public const int MOTION_TYPE_IDLE = 0;
		public const int MOTION_TYPE_WALK = 1;

		/// <summary>Motion slots by name (same values as MOTION_TYPE_*).</summary>
		public enum eMotion
		{
			Still = MOTION_TYPE_IDLE,
			Walk = MOTION_TYPE_WALK,
		}


		// ======= public properties ========

		[SerializeField]
		public DirectionalAnimationController[] m_dirAnimCtrls;
		[SerializeField]
		public float[] m_fpses;
		[SerializeField]
		public int[] m_animIdxs;
		[SerializeField]
		public int m_animMotionCount = 2;

		/// <summary>
		/// Active slot index into all three per-slot arrays; starts at 0, the idle slot, and
		/// changes only through SetMotion.
		/// </summary>
		private int NowMotionCount;

		public override DirectionalAnimationController DirectionalAnimController
		{
			get { return m_dirAnimCtrls[NowMotionCount]; }
			set { m_dirAnimCtrls[NowMotionCount] = value; }
		}

		public override int CurrentFrame
		{
			get
			{
				int iFrameCount = m_dirAnimCtrls[NowMotionCount].GetAnim(AnimIndex).FramesPerDir;
				// With IsReverse set, frame k of n shows as n-1-k, so frame 1 of 4 becomes 2.
				int frame = (IsReverse) ? iFrameCount - 1 - m_internalFrame : m_internalFrame;
				// In the second half of a ping-pong cycle the frame is mirrored again, unless the
				// animation data is marked IsNotPingpong.
				if (IsPingPongAnim && m_isPingPongReverse && !m_dirAnimCtrls[NowMotionCount].GetAnim(AnimIndex).IsNotPingpong)
				{
					// reverse the frame in this half
					frame = iFrameCount - 1 - frame;
				}
				return frame;
			}
		}

		/// <summary>The animation fps</summary>
		public override float AnimSpeed
		{
			get { return m_fpses[NowMotionCount]; }
			set { m_fpses[NowMotionCount] = value; }
		}
		/// <summary>Index of current played animation</summary>
		public override int AnimIndex
		{
			get { return m_animIdxs[NowMotionCount]; }
			set { m_animIdxs[NowMotionCount] = value; }
		}

		public override void UpdateAnim(float dt)
		{
			if (TargetSpriteRenderer == null || m_dirAnimCtrls == null || m_dirAnimCtrls[NowMotionCount] == null) return;

			// Wraps AnimIndex into the animation list's range: with 5 animations, -1 becomes 4 and
			// 5 becomes 0.
			AnimIndex = (AnimIndex + m_dirAnimCtrls[NowMotionCount].GetAnimList().Count) % m_dirAnimCtrls[NowMotionCount].GetAnimList().Count;
			if (IsPlaying)
			{
				DirectionalAnimData animData = m_dirAnimCtrls[NowMotionCount].GetAnim(AnimIndex);
				// playing first and last frame twice as long to make the animation smoother
				if (IsPingPongAnim && (m_internalFrame == 0 || m_internalFrame == animData.FramesPerDir - 1))
				{
					m_curFrameTime += dt * AnimSpeed * 2;
				}
				else
				{
					m_curFrameTime += dt * AnimSpeed;
				}

				// Consumes whole frames from accumulated time; at 10 fps and dt 0.25, adding 2.5
				// to zero advances two frames and carries 0.5 over.
				while (m_curFrameTime >= 1.0f)
				{
					--m_curFrameTime;
					++m_internalFrame;
					m_internalFrame %= animData.FramesPerDir;
					// Wrapping to frame 0 marks a finished loop, and toggling the flag below makes
					// CurrentFrame mirror every other pass.
					if (m_internalFrame == 0)
					{
						if (OnAnimationLoopOver != null) OnAnimationLoopOver(this);
						// IF PINGPONG THEN REVERSE THE REST OF THE FRAMES
						m_isPingPongReverse = !m_isPingPongReverse;
					}
				}
			}
			else
			{
				// When stopped, the position resets and the sprite is left unchanged.
				m_isPingPongReverse = false;
				m_internalFrame = 0;
				return;
			}

			TargetSpriteRenderer.sprite = GetCurrentSprite(AnimDirection);
		}

		public override Sprite GetCurrentSprite(eAnimDir dir)
		{
			return m_dirAnimCtrls[NowMotionCount].GetAnim(AnimIndex).GetAnimFrame(dir, CurrentFrame);
		}

		public override Sprite GetCurrentSprite(eAnimDir dir, int _frame)
		{
			return m_dirAnimCtrls[NowMotionCount].GetAnim(AnimIndex).GetAnimFrame(dir, _frame);
		}

		public override void SetAnim(string name)
		{
			int animIdx = m_dirAnimCtrls[NowMotionCount].GetAnimList().FindIndex(x => x.name == name);
			if (animIdx >= 0)
			{
				AnimIndex = animIdx;
			}
		}

		public override void SetAnimDirection(Vector2 vDir)
		{
			m_dir = m_dirAnimCtrls[NowMotionCount].GetAnimDirByVector(vDir);
		}
		
		public override void SetAnimDirection(Vector2 _vDir, bool _isIdle)
		{
			// Repeating the same vector and idle flag returns early, so motion and direction are
			// recomputed only on change.
			if( PrevDirection == _vDir && IsPrevIdle == _isIdle ) return;

			PrevDirection = _vDir;
			IsPrevIdle = _isIdle;

			// The choice depends on the vector alone; a zero vector selects idle and keeps the
			// last facing, since m_dir is left unchanged.
			if( _vDir == Vector2.zero )
				SetMotion(MOTION_TYPE_IDLE);
			else
			{
				SetMotion(MOTION_TYPE_WALK);
				// Direction is resolved after SetMotion, using the walk slot's controller.
				m_dir = m_dirAnimCtrls[NowMotionCount].GetAnimDirByVector(_vDir);
			}
		}

		public override void SetAnimSpeedCheckMotion(float _speed, int _motion)
		{
			// Writes the given slot's fps rather than the active one's.
			m_fpses[_motion] = _speed;
		}

		public override int GetMotionCount()
		{
			// Returns the active slot index, not a count.
			return NowMotionCount;
		}

		public override void SetMotion(int _count)
		{
			if (_count == NowMotionCount) return;

			// adjust the last motion framecount if frameCount is diffrent
			if (m_internalFrame > 0)
			{
				int lastFrameCount = m_dirAnimCtrls[NowMotionCount].FramesPerAnim;
				int nowFrameCount = m_dirAnimCtrls[_count].FramesPerAnim;
				if (lastFrameCount > nowFrameCount)
				{
					// Integer ratio scaling: from 8 to 4 frames, frame 6 becomes 3; from 4 to 8,
					// frame 3 becomes 6.
					m_internalFrame /= lastFrameCount / nowFrameCount;
				}
				else if (lastFrameCount < nowFrameCount)
				{
					m_internalFrame *= nowFrameCount / lastFrameCount;
				}
			}

			NowMotionCount = _count;
		}

		public void ArrayCheck()
		{
			// Each array is replaced only when null or shorter than m_animMotionCount, which drops
			// its existing entries; longer arrays are kept.
			if (m_dirAnimCtrls == null || m_dirAnimCtrls.Length < m_animMotionCount)
				m_dirAnimCtrls = new DirectionalAnimationController[m_animMotionCount];
			if (m_fpses == null || m_fpses.Length < m_animMotionCount)
				m_fpses = new float[m_animMotionCount];
			if (m_animIdxs == null || m_animIdxs.Length < m_animMotionCount)
				m_animIdxs = new int[m_animMotionCount];
		}

	}
}
