// Stand-in for DirectionalAnimation (CreativeSpore RpgMapEditor): plays one controller's animation on a SpriteRenderer, frame by frame.
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
	[AddComponentMenu("RpgMapEditor/Animation/DirectionalAnimation", 10)]
	[DisallowMultipleComponent]
	public class DirectionalAnimation : DirectionalAnimationInterface
	{
		[SerializeField]
		public DirectionalAnimationController m_dirAnimCtrl;
		[SerializeField]
		public float m_fps;
		[SerializeField]
		public int m_animIdx;

		public override DirectionalAnimationController DirectionalAnimController
		{
			get { return m_dirAnimCtrl; }
			set { m_dirAnimCtrl = value; }
		}

		public override float AnimSpeed
		{
			get { return m_fps; }
			set { m_fps = value; }
		}

		public override int AnimIndex
		{
			get { return m_animIdx; }
			set { m_animIdx = value; }
		}

		public override int CurrentFrame
		{
			get
			{
				DirectionalAnimData animData = m_dirAnimCtrl.GetAnim(AnimIndex);
				int iFrameCount = animData.FramesPerDir;
				int frame = (IsReverse) ? iFrameCount - 1 - m_internalFrame : m_internalFrame;
				if (IsPingPongAnim && m_isPingPongReverse && !animData.IsNotPingpong)
				{
					frame = iFrameCount - 1 - frame;
				}
				return frame;
			}
		}

		public override void UpdateAnim(float dt)
		{
			if (TargetSpriteRenderer == null || m_dirAnimCtrl == null) return;
			int count = m_dirAnimCtrl.GetAnimList().Count;
			if (count == 0) return;

			AnimIndex = (AnimIndex % count + count) % count;
			if (IsPlaying)
			{
				DirectionalAnimData animData = m_dirAnimCtrl.GetAnim(AnimIndex);
				// first and last frames last twice as long in ping-pong
				if (IsPingPongAnim && (m_internalFrame == 0 || m_internalFrame == animData.FramesPerDir - 1))
				{
					m_curFrameTime += dt * AnimSpeed * 2;
				}
				else
				{
					m_curFrameTime += dt * AnimSpeed;
				}
				while (m_curFrameTime >= 1.0f)
				{
					--m_curFrameTime;
					++m_internalFrame;
					m_internalFrame %= animData.FramesPerDir;
					if (m_internalFrame == 0)
					{
						if (OnAnimationLoopOver != null) OnAnimationLoopOver(this);
						m_isPingPongReverse = !m_isPingPongReverse;
					}
				}
			}
			else
			{
				m_isPingPongReverse = false;
				m_internalFrame = 0;
				return;
			}

			TargetSpriteRenderer.sprite = GetCurrentSprite(AnimDirection);
		}

		public override Sprite GetCurrentSprite(eAnimDir dir)
		{
			return m_dirAnimCtrl.GetAnim(AnimIndex).GetAnimFrame(dir, CurrentFrame);
		}

		public override Sprite GetCurrentSprite(eAnimDir dir, int _frame)
		{
			return m_dirAnimCtrl.GetAnim(AnimIndex).GetAnimFrame(dir, _frame);
		}

		public override void SetAnim(string name)
		{
			int animIdx = m_dirAnimCtrl.GetAnimList().FindIndex(x => x.name == name);
			if (animIdx >= 0)
			{
				AnimIndex = animIdx;
			}
		}

		public override void SetAnimDirection(Vector2 vDir)
		{
			m_dir = m_dirAnimCtrl.GetAnimDirByVector(vDir);
		}

		/// <summary>One motion only: idle keeps the last facing, movement turns it.</summary>
		public override void SetAnimDirection(Vector2 _vDir, bool _isIdle)
		{
			PrevDirection = _vDir;
			IsPrevIdle = _isIdle;
			if (_vDir != Vector2.zero && m_dirAnimCtrl != null)
			{
				m_dir = m_dirAnimCtrl.GetAnimDirByVector(_vDir);
			}
		}
	}
}
