// Stand-in for DirectionalAnimationController and DirectionalAnimData (CreativeSpore RpgMapEditor): named sprite animations with frames per facing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
	/// <summary>
	/// One animation: FramesPerDir frames for each facing, facing after facing. With 8 facings the
	/// order is that of eAnimDir; with 4 it is Down, Right, Up, Left; with 2 it is Right, Left.
	/// </summary>
	[Serializable]
	public class DirectionalAnimData
	{
		public string name = string.Empty;
		public int FramesPerDir = 1;
		public Sprite[] Frames = new Sprite[0];
		/// <summary>Plays forward only even when the player is set to ping-pong.</summary>
		public bool IsNotPingpong;

		/// <summary>Facings held in Frames: 1, 2, 4 or 8.</summary>
		public int DirectionCount
		{
			get
			{
				int count = (Frames == null) ? 0 : Frames.Length / Mathf.Max(1, FramesPerDir);
				return (count >= 8) ? 8 : (count >= 4) ? 4 : (count >= 2) ? 2 : 1;
			}
		}

		public Sprite GetAnimFrame(eAnimDir _dir, int _frame)
		{
			int index = GetDirSlot(_dir, DirectionCount) * FramesPerDir + _frame;
			if (Frames == null || _frame < 0 || index < 0 || index >= Frames.Length) { return null; }
			return Frames[index];
		}

		private static int GetDirSlot(eAnimDir _dir, int _count)
		{
			int d = (int)_dir;
			switch (_count)
			{
				case 8: return d;
				case 4:
					if (d % 2 == 0) { return d / 2; }
					return (d == (int)eAnimDir.Down_Right || d == (int)eAnimDir.Up_Right) ? 1 : 3;
				case 2:
					return (_dir == eAnimDir.Up_Left || _dir == eAnimDir.Left || _dir == eAnimDir.Down_Left) ? 1 : 0;
				default:
					return 0;
			}
		}
	}

	public class DirectionalAnimationController : MonoBehaviour
	{
		[SerializeField]
		public List<DirectionalAnimData> m_animList = new List<DirectionalAnimData>();

		/// <summary>Frames per facing, taken from the first animation.</summary>
		public int FramesPerAnim
		{
			get { return (m_animList.Count > 0) ? Mathf.Max(1, m_animList[0].FramesPerDir) : 1; }
		}

		public DirectionalAnimData GetAnim(int _idx)
		{
			return m_animList[_idx];
		}

		public List<DirectionalAnimData> GetAnimList()
		{
			return m_animList;
		}

		/// <summary>
		/// The facing for a direction, limited to the facings the animations hold (a zero vector faces
		/// down; on a diagonal tie a 4-facing set faces sideways).
		/// </summary>
		public eAnimDir GetAnimDirByVector(Vector2 _dir)
		{
			if (_dir == Vector2.zero) { return eAnimDir.Down; }
			int count = (m_animList.Count > 0) ? m_animList[0].DirectionCount : 8;
			switch (count)
			{
				case 1:
					return eAnimDir.Down;
				case 2:
					return (_dir.x < 0f) ? eAnimDir.Left : eAnimDir.Right;
				case 4:
					if (Mathf.Abs(_dir.x) >= Mathf.Abs(_dir.y)) { return (_dir.x < 0f) ? eAnimDir.Left : eAnimDir.Right; }
					return (_dir.y < 0f) ? eAnimDir.Down : eAnimDir.Up;
				default:
					{
						// Eight 45-degree sectors, counter-clockwise from Right.
						float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg;
						int sector = ((Mathf.RoundToInt(angle / 45f) % 8) + 8) % 8;
						eAnimDir[] dirs = {
							eAnimDir.Right, eAnimDir.Up_Right, eAnimDir.Up, eAnimDir.Up_Left,
							eAnimDir.Left, eAnimDir.Down_Left, eAnimDir.Down, eAnimDir.Down_Right };
						return dirs[sector];
					}
			}
		}
	}
}
