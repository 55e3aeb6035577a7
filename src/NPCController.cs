/*
 * Drives one map NPC from its MapDataNPC record. SetNPCData must come first, since most methods
 * read SelfData and Initialize returns at once without it. Initialize places and scales the object
 * and registers it with ObjectLayerManager for depth sorting unless its Z is fixed. It then binds
 * animation controllers by name or spawns an effect, and resets movement and collision state. Each
 * Move_Update call either steps toward a target and rolls back on collision through
 * Coll_DoCollision, or, once a random wait ends, picks a new target. Collision queries recentre
 * the shared m_collRect, so each query overwrites the previous one.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;
using eMotion = CreativeSpore.RpgMapEditor.MultiDirectionalAnimation.eMotion;

/// <summary>
/// NPCクラス
/// </summary>
public class NPCController : MonoBehaviour
{
	/// <summary>
	/// Used for SingleAnim and for every MultiAnim slot except slot 1, which gets MOVE_ANIM_SPEED.
	/// </summary>
	private const float DEFAULT_ANIM_SPEED = 4.0f;
	private const float MOVE_ANIM_SPEED = 12.0f;

	//=========================================================================

	MapDataNPC SelfData;
	/// <summary>
	/// Set only for SingleAnim or MultiAnim when a controller name matched, and stays null for
	/// Effect NPCs, so most callers check it first.
	/// </summary>
	DirectionalAnimationInterface AnimCtrl = null;
	/// <summary>
	/// Gates Move_Update and the collision rect as well as visibility; m_activeTemp is the snapshot
	/// written by SetActiveTemp.
	/// </summary>
	bool m_isActive = false;
	bool m_activeTemp = false;
	/// <summary>
	/// Handle returned by SS6_EffectManager.Create and passed back in ShiftSprite; stays -1 until
	/// an effect is created outside the editor.
	/// </summary>
	int SelfEffectIndex = -1;

	/// <summary>
	/// True only after Initialize called EntryList, so OnDestroy and a later Initialize know to
	/// remove the transform again.
	/// </summary>
	bool m_layer_entryed = false;

	/// <summary>
	/// ShiftSprite adds to the sprite's local position, so this flag limits it to one shift per
	/// Initialize, which zeroes the offset again.
	/// </summary>
	bool m_pos_shift_used = false;	//!< NPC位置に関わる操作を行ったか

	#region Collision

	const int COLL_KIND_NONE = 0;
	const int COLL_KIND_MAP = 1;
	const int COLL_KIND_PLAYER = 2;
	/// <summary>
	/// Copied from CollisionRect in Coll_Initialize; its size is kept and its center is rewritten
	/// on every query.
	/// </summary>
	Rect m_collRect = new Rect();
	bool m_isCollProc = false;
	bool m_isCollProcTemp = false;

	#endregion

	#region AutoMoving

	bool m_moveTargetExist = false;
	Vector3 m_moveTargetPosition = Vector3.zero;
	/// <summary>
	/// Position after the last collision pass; a blocked step snaps back here.
	/// </summary>
	Vector3 m_movePrevPosition = Vector3.zero;
	bool m_moveInterval = false;
	/// <summary>
	/// Absolute Time.time deadline, not a duration.
	/// </summary>
	float m_moveIntervalTime = 0f;
	float m_moveSpeed = 0f;

	/// <summary>
	/// Index in AutoMovingLines of the point last reached, or the nearest one after Initialize; the
	/// next target is this index plus one, wrapping to 0.
	/// </summary>
	int m_moveLineIndex = 0;
	/// <summary>
	/// Stops new targets being chosen, but a target already set is still walked to.
	/// </summary>
	bool m_moveAutoCancel = false;

	#endregion

	//! 初期化
	public void SetNPCData(MapDataNPC _data, bool _new_entry = false)
	{
		SelfData = null;
		this.SelfData = _data;
		if (_new_entry)
		{
			CharacterManager.Instance.Npc_Entry(this);
		}
	}

	//! MapDataNPC取得
	public MapDataNPC.eNpcViewkind GetViewKind()
	{
		return SelfData.ViewKind;
	}
	//! MapDataNPC取得
	public bool GetUseEventData()
	{
		return SelfData.m_useEventData;
	}

	void Start()
	{
		CharacterManager.Instance.Npc_Entry(this);
	}

	void OnDestroy()
	{
		// The manager may already be gone at teardown, so it is null-checked; layer cleanup only
		// runs if data was set.
		var inst = CharacterManager.Instance;
		if (inst != null) { inst.Npc_Remove(this); }
		if (null == SelfData) { return; }

		if (m_layer_entryed)
		{
			var inst_layer = ObjectLayerManager.Instance;
			if (null != inst_layer)
			{
				inst_layer.RemoveList(this.gameObject.transform);
			}
			m_layer_entryed = false;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(DirectionalAnimationController[] _ctrls, GameObject _eff_obj, bool _editor, bool _new_entry = false)
	{
		if (SelfData == null)
		{
			return;
		}

		this.m_isActive = true;
		this.m_activeTemp = true;

		// 座標
		{
			gameObject.transform.position = SelfData.Position;
		}
		// スケール
		{
			// Effect scales are shrunk a hundredfold, e.g. Scale (100, 50) becomes (1, 0.5); z is
			// always forced to 1.
			var v = (Vector3)SelfData.Scale;
			if (MapDataNPC.eNpcViewkind.Effect == SelfData.ViewKind)
			{
				v *= 0.01f;
			}
			v.z = 1f;
			gameObject.transform.localScale = v;
		}

		// マネージャーのリストから登録解除
		if (!_editor && m_layer_entryed)
		{
			// EntryList ignores a transform that is already listed, so the old entry must be
			// removed first or new layer data would not replace it.
			ObjectLayerManager.Instance.RemoveList(gameObject.transform);
		}
		// マネージャーのリストに登録
		if (!_editor && !SelfData.LayerFixedZ)
		{
			// NPCs with LayerFixedZ are never listed, so their authored Z is left alone.
			m_layer_entryed = true;
			ObjectLayerManager.Instance.EntryList(gameObject.transform, new eObjectLayerData(SelfData.LayerKind, SelfData.LayerPriorityLevel));
		}

		// 移動関連
		m_moveSpeed = SelfData.AutoMovingSpeed;
		// Picks the line point nearest the start position. Ties keep the lower index because of
		// the strict compare, e.g. at (0,0) with points (3,0),(1,0),(-1,0) the index is 1; with no
		// points it stays 0.
		if (SelfData.IsAutoMoving && SelfData.AutoMoveKind == MapDataNPC.eAutoMoveKind.Fixed)
		{
			int num = SelfData.AutoMovingLines.Length;
			Vector2 nowpos = gameObject.transform.position;
			float len;
			m_moveLineIndex = 0;
			float len_nearly = 99999f;

			// A: 最寄りの座標を探す
			for (int i = 0; i < num; ++i)
			{
				len = (nowpos - SelfData.AutoMovingLines[i]).magnitude;
				if (len < len_nearly)
				{
					len_nearly = len;
					m_moveLineIndex = i;
				}
			}
		}

		switch (SelfData.ViewKind)
		{
			case MapDataNPC.eNpcViewkind.SingleAnim:
				{
					// SingleAnim uses only the first controller name and anim index; if no name
					// matches, the component is left as is and AnimCtrl stays null.
					var anim = gameObject.GetComponent<DirectionalAnimation>();
					int ctrl_idx = -1;
					int ctrl_num = _ctrls.Length;
					for(int i = 0; i < ctrl_num; ++i)
					{
						if(_ctrls[i].name == SelfData.AnimCtrlNames[0])
						{
							ctrl_idx = i;
							break;
						}
					}
					if(-1 == ctrl_idx) { break; }

					anim.DirectionalAnimController = _ctrls[ctrl_idx];
					anim.AnimIndex = SelfData.AnimIndexs[0];
					anim.AnimSpeed = NPCController.DEFAULT_ANIM_SPEED;
					anim.AnimDirection = SelfData.AnimDirection;
					anim.PlayMode = SelfData.AnimPlayMode;
					anim.IsPlaying = SelfData.IsAnimPlaying;
					// Runs one animation update right away with the new settings.
					anim.UpdateAnim(Time.deltaTime);
					this.AnimCtrl = anim;
				}
				break;
			case MapDataNPC.eNpcViewkind.MultiAnim:
				{
					var anim = gameObject.GetComponent<MultiDirectionalAnimation>();
					anim.ArrayCheck();
					int ctrl_num = _ctrls.Length;

					// 4種
					int idx_ctrl;
					int num = SelfData.AnimCtrlNames.Length;
					// Slots are matched by position: name i chooses the controller, anim index and
					// fps of slot i. Names with no matching controller are skipped and leave that
					// slot unchanged.
					for (int i = 0; i < num; ++i)
					{
						// CtrlのIndexを探す
						idx_ctrl = -1;
						for(int j = 0; j < ctrl_num; ++j)
						{
							if(_ctrls[j].name == SelfData.AnimCtrlNames[i])
							{
								idx_ctrl = j;
								break;
							}
						}
						if (idx_ctrl == -1) { continue; }

						// データ受け渡し
						anim.m_dirAnimCtrls[i] = _ctrls[idx_ctrl];
						anim.m_animIdxs[i] = SelfData.AnimIndexs[i];
						if (i == 1)
						{
							anim.m_fpses[i] = NPCController.MOVE_ANIM_SPEED;
						}
						else
						{
							anim.m_fpses[i] = NPCController.DEFAULT_ANIM_SPEED;
						}
					}

					// publicは各インデックスの値チェック後にする
					anim.AnimDirection = SelfData.AnimDirection;
					anim.PlayMode = SelfData.AnimPlayMode;
					anim.IsPlaying = SelfData.IsAnimPlaying;
					anim.UpdateAnim(Time.deltaTime);
					this.AnimCtrl = anim;
					// Every MultiAnim NPC starts in the Still motion.
					AnimCtrl.SetMotion((int)MultiDirectionalAnimation.eMotion.Still);
				}
				break;
			case MapDataNPC.eNpcViewkind.Effect:
				// In the editor only a loose copy of the effect prefab is made; at runtime the
				// effect is created under this transform through SS6_EffectManager and its index
				// kept.
				if (_editor)
				{
					// エディタ表示用
					GameObject.Instantiate(_eff_obj);
				}
				else
				{
					var inst_eff = SS6_EffectManager.Instance;
					SelfEffectIndex = inst_eff.Create(
						1,
						GameObject.Instantiate(_eff_obj),
						this.gameObject.transform,
						false,
						this.gameObject.transform.position,
						new Vector3(1f, 1f, 1f),
						0,
						SelfData.EffActionIndex,
						SelfData.EffTimeScale,
						0f,
						true,
						false,
						false);
					inst_eff.PlayWaiting(SelfEffectIndex, 1);
				}
				break;
		}

		// 移動位置を初期化
		m_pos_shift_used = false;
		// Zeroes the sprite child's local x and y, undoing any earlier ShiftSprite while keeping
		// its z; together with the flag above this lets ShiftSprite be used again.
		switch (SelfData.ViewKind)
		{
			case MapDataNPC.eNpcViewkind.SingleAnim:
			case MapDataNPC.eNpcViewkind.MultiAnim:
				if (null == AnimCtrl) { break; }
				var sp = AnimCtrl.TargetSpriteRenderer;
				if (null == sp) { break; }

				var tr_pos = sp.gameObject.transform.localPosition;
				tr_pos.x = 0f;
				tr_pos.y = 0f;
				sp.gameObject.transform.localPosition = tr_pos;
				break;
		}

		// Editor previews get no movement state.
		if (!_editor)
		{
			// 移動関連初期化
			this.Move_Initialize();
		}

		// 当り判定関連初期化
		this.Coll_Initialize();
	}

	//! 初期化後にエフェクトを読み込む必要があるか
	public bool CheckEffLoad()
	{
		return SelfData.ViewKind == MapDataNPC.eNpcViewkind.Effect;
	}

	//! エフェクト名
	public string GetEffName()
	{
		// Effect names starting with "enemy_" resolve through the enemy load path; all others use
		// the plain path.
		return SelfData.EffFileName.CustomStartsWith("enemy_")
			? SingletonMonoBehaviour<SS6_EffectManager>.Instance.GetLoadPath_AtEnemy(SelfData.EffFileName)
			: SingletonMonoBehaviour<SS6_EffectManager>.Instance.GetLoadPath(SelfData.EffFileName);
	}

	//! ID取得
	public int GetSelfID()
	{
		return SelfData.SelfID;
	}

	//! 表示設定
	public void SetActive(bool _active)
	{
		// Besides showing or hiding the object, the flag also stops Move_Update and makes
		// collision rects report as empty.
		m_isActive = _active;
		this.gameObject.SetActive(_active);
	}
	//! 表示設定一時保存
	public void SetActiveTemp()
	{
		m_activeTemp = m_isActive;
	}
	//! 表示状態を一時保存したものと逆にする
	public void ActiveTempReverse()
	{
		// Restores the state saved by SetActiveTemp; it does not invert the current state.
		SetActive(m_activeTemp);
	}

	/// <summary>
	/// 表示関係設定
	/// </summary>
	public void SetImageActive(bool _active)
	{
		// Because flag_show is true, FlagHideForce becomes !_active, e.g. _active true gives false
		// (shown).
		bool flag_show = true;
		switch (SelfData.ViewKind)
		{
			case MapDataNPC.eNpcViewkind.SingleAnim:
			case MapDataNPC.eNpcViewkind.MultiAnim:
				if (AnimCtrl != null)
				{
					// Only the alpha changes, so the object stays active and keeps moving and
					// colliding.
					UtilExtension.SetAlpha(AnimCtrl.TargetSpriteRenderer, _active ? 1f : 0f);
				}
				break;
			case MapDataNPC.eNpcViewkind.Effect:
				this.gameObject.GetComponentInChildren<Script_SpriteStudio6_Root>().FlagHideForce = _active ^ flag_show;
				break;
		}
	}

	/// <summary>
	/// 向き設定
	/// NOTE : シングルアニメで動作
	/// </summary>
	/// <param name="_dir"></param>
	public void SetAnimDirectionToSingle(Vector2 _dir)
	{
		// Does nothing when AnimCtrl is null or the direction is fixed in the data.
		if (AnimCtrl != null && !SelfData.AnimDirectionFixed)
		{
			AnimCtrl.SetAnimDirection(_dir);
		}
	}

	/// <summary>
	/// 向き設定アニメーション変更
	/// NOTE : マルチアニメで動作
	/// </summary>
	public void SetAnimDirectionToMulti(Vector2 _dir, int _motion)
	{
		if (AnimCtrl != null && !SelfData.AnimDirectionFixed)
		{
			AnimCtrl.SetAnimDirection(_dir);
			// Only MultiAnim takes the motion; SingleAnim ignores _motion.
			switch (SelfData.ViewKind)
			{
				case MapDataNPC.eNpcViewkind.MultiAnim:
					AnimCtrl.SetMotion(_motion);
					break;
			}
		}
	}

	/// <summary>
	/// 向き取得
	/// </summary>
	public eAnimDir GetAnimDirection()
	{
		return AnimCtrl.AnimDirection;
	}

	/// <summary>
	/// アニメーション速度設定
	/// </summary>
	/// <param name="_speed"></param>
	public void SetAnimSpeed(float _speed)
	{
		if (null == SelfData || null == AnimCtrl) { return; }

		switch (SelfData.ViewKind)
		{
			case MapDataNPC.eNpcViewkind.SingleAnim:
				AnimCtrl.AnimSpeed = _speed;
				break;
			case MapDataNPC.eNpcViewkind.MultiAnim:
				{
					// Overwrites every fps slot, including the faster slot 1 set in Initialize.
					var ctrl = this.gameObject.GetComponent<MultiDirectionalAnimation>();
					int num = ctrl.m_fpses.Length;
					for(int i = 0; i < num; ++i)
					{
						ctrl.m_fpses[i] = _speed;
					}
				}
				break;
		}
	}

	/// <summary>
	/// 位置設定
	/// 例えば影の位置だけをずらしたい場合に！
	/// </summary>
	public void ShiftSprite(Vector2 _shift)
	{
		if (null == SelfData) { return; }

		// The flag is set before the null checks below, so the one allowed shift is used up even
		// if nothing moves.
		if (m_pos_shift_used) { return; }	// 1度だけ
		m_pos_shift_used = true;

		switch (SelfData.ViewKind)
		{
			case MapDataNPC.eNpcViewkind.SingleAnim:
			case MapDataNPC.eNpcViewkind.MultiAnim:
				if (null == AnimCtrl) { return; }
				var sp = AnimCtrl.TargetSpriteRenderer;
				if (null == sp) { return; }

				var tr_pos = sp.gameObject.transform.localPosition;
				tr_pos.x += _shift.x;
				tr_pos.y += _shift.y;
				sp.gameObject.transform.localPosition = tr_pos;
				break;
			case MapDataNPC.eNpcViewkind.Effect:
				// Effects are shifted by the manager using the stored index.
				SingletonMonoBehaviour<SS6_EffectManager>.Instance.ShiftPosition(SelfEffectIndex, 1, _shift);
				break;
		}
	}

	#region Collision_Methods

	//! 初期化
	private void Coll_Initialize()
	{
		m_collRect = SelfData.CollisionRect;
		// Turns collision processing on for every Initialize, whatever was set before.
		m_isCollProc = true;
		m_isCollProcTemp = true;
	}

	//! 自信の当たり判定
	private void Coll_DoCollision()
	{
		// Runs after each movement step. If the new position is blocked it restores the previous
		// position and ends the move.
		if (!m_isCollProc) { return; }
		if (!SelfData.IsCollisionPlayer && !SelfData.IsCollisionMap) { return; }

		var pos = gameObject.transform.position;
		if (IsCollisionMap(pos))
		{
			bool flag_ok = false;
			// A: Y
			pos.y = m_movePrevPosition.y;
			if (!IsCollisionMap(pos))
			{
				flag_ok = true;
			}
			// B: X
			else
			{
				pos = gameObject.transform.position;
				pos.x = m_movePrevPosition.x;
				if (!IsCollisionMap(pos))
				{
					flag_ok = true;
				}
				// C: 停止位置に戻る
				else
				{
					flag_ok = true;
				}
			}

			// Every branch above sets flag_ok, so a blocked step always returns to the full
			// previous position.
			if (flag_ok)
			{
				gameObject.transform.position = m_movePrevPosition;
			}

			// Starts a wait interval; the MultiAnim motion is reset to Still only when
			// AutoMovingIntervalMax is above 0.
			Move_Stop(true, SelfData.AutoMovingIntervalMax > 0);
		}

		//--------------------

		m_movePrevPosition = gameObject.transform.position;
	}

	//! 当たり判定
	private bool IsCollisionMap(Vector3 _pos)
	{
		var pos = Vector3.zero;
		// When inactive or collision is off this rect sits at x -99999, so the map edge test below
		// reports a hit.
		var rect = Coll_GetRect(_pos);

		// マップとの判定
		if (SelfData.IsCollisionMap)
		{
			// 1. マップの大きさ
			Vector2 pos_map = AutoTileMap.Instance.gameObject.transform.position;
			// エディタのバグ対策
			pos_map = AutoTileMap.Instance.gameObject.transform.position;	// 1度で反映されないので、反映されるまで代入実行

			// ・マップ出し判定
			if (pos_map.x > rect.xMin) { return true; }
			// The map spans right and down from its origin by MapTileWidth and MapTileHeight
			// cells; the rect must lie fully inside or it counts as a hit.
			if (pos_map.y < rect.yMax) { return true; }
			// チップサイズで調整
			Vector2 cell_size = AutoTileMap.Instance.CellSize;
			// カラム数 * マップのカラムサイズ + 位置
			pos_map.x += AutoTileMap.Instance.MapTileWidth * cell_size.x;
			// ・マップ出し判定
			if (pos_map.x < rect.xMax) { return true; }

			// ロウ数 * マップのロウサイズ + 位置
			pos_map.y -= AutoTileMap.Instance.MapTileHeight * cell_size.y;
			// ・マップ出し判定
			if (pos_map.y > rect.yMin) { return true; }

			// 2. Rect内の6x6点でマップの当たり判定
			for (int i = 0; i < 6; ++i)
			{
				// Samples a 6x6 grid at 0, 0.2, ..., 1 of the rect's width and height, edges
				// included, so 36 points are tested. Any tile type other than NONE or OVERLAY
				// blocks.
				for (int j = 0; j < 6; ++j)
				{
					// Rectの座標を調整しつつ、ポイント判定
					pos.x = Mathf.Lerp(rect.xMin, rect.xMax, i / 5f);
					pos.y = Mathf.Lerp(rect.yMin, rect.yMax, j / 5f);

					var col_kind = AutoTileMap.Instance.GetAutotileCollisionAtPosition(pos);
					// ・判定対象
					if (col_kind != eTileCollisionType.NONE && col_kind != eTileCollisionType.OVERLAY)
					{
						return true;
					}
				}
			}
		}

		// NPCとの判定
		if (SelfData.IsCollisionPlayer)
		{
			// キャラクター
			var inst_char = CharacterManager.Instance;
			// Passes the NPC's own SelfID along with the rect; treasure chests are tested next.
			if (inst_char.CheckCollCharacter(rect, SelfData.SelfID, true, true, true))
			{
				return true;
			}
			// 宝箱
			if (inst_char.Treasure_CheckCollision(rect, true))
			{
				return true;
			}
		}

		return false;
	}

	//! 当たり判定チェック
	public bool Coll_CheckCollision(Rect _rect, bool _disable_skip = true)
	{
		// 判定スキップ
		bool active = m_isActive;
		// With _disable_skip false, a hidden NPC is still tested; IsCollisionPlayer and
		// m_isCollProc must still be set.
		if (!_disable_skip) { active = true; }

		if (null == SelfData ||
			!SelfData.IsCollisionPlayer ||
			!active ||
			!m_isCollProc)
		{
			return false;
		}

		// 判定
		m_collRect.center = gameObject.transform.position;
		// CollisionRect.x and .y are offsets from the object and the rect's bottom sits at the
		// offset. E.g. position (2,3), offset (0.1,0.2), height 0.4 gives center (2.1,3.4) and
		// yMin 3.2.
		m_collRect.center += new Vector2(SelfData.CollisionRect.x, m_collRect.size.y * 0.5f + SelfData.CollisionRect.y);
		return m_collRect.Overlaps(_rect);
	}

	//! Rect取得
	public Rect Coll_GetRect()
	{
		// 判定スキップ
		if (!m_isActive || !m_isCollProc)
		{
			// Zero-size rect far outside any map, so overlap tests fail.
			return new Rect(-99999f, 99999f, 0f, 0f);
		}

		m_collRect.center = gameObject.transform.position;
		m_collRect.center += new Vector2(SelfData.CollisionRect.x, m_collRect.size.y*0.5f + SelfData.CollisionRect.y);
		return m_collRect;
	}
	//! Rect取得
	private Rect Coll_GetRect(Vector3 _pos)
	{
		// 判定スキップ
		if (!m_isActive || !m_isCollProc)
		{
			return new Rect(-99999f, 99999f, 0f, 0f);
		}

		m_collRect.center = _pos;
		m_collRect.center += new Vector2(SelfData.CollisionRect.x, m_collRect.size.y * 0.5f + SelfData.CollisionRect.y);
		return m_collRect;
	}

	//! Rect取得(自信のデータのまま抜き出し)
	public Rect Coll_GetSelfRectData()
	{
		// The rect as stored in the data, with no position applied.
		return SelfData.CollisionRect;
	}

	/// <summary>
	/// 判定のオンオフ設定
	/// </summary>
	public void Coll_SetProcActive(bool _active)
	{
		m_isCollProc = _active;
	}

	/// <summary>
	/// 判定のオンオフ情報の一時保存
	/// </summary>
	public void Coll_SetProcActiveTemp()
	{
		m_isCollProcTemp = m_isCollProc;
	}

	/// <summary>
	/// 判定のオンオフを一時保存情報のものとを逆にする
	/// </summary>
	public void Coll_ProcTempReverse()
	{
		// Restores the saved flag, like ActiveTempReverse.
		Coll_SetProcActive(m_isCollProcTemp);
	}

	#endregion

	#region AutoMoving_Methods

	public void Move_Initialize()
	{
		m_moveTargetExist = false;
		m_moveTargetPosition = Vector3.zero;
		// Seeds the rollback position so the first collision has a valid place to return to.
		m_movePrevPosition = gameObject.transform.position;

		m_moveInterval = false;

		m_moveAutoCancel = false;
	}

	//! 自律移動終了
	public void Move_Stop(bool _set_intervals, bool _anim_initialize = true)
	{
		// アニメーションを戻し, インターバルを設定
		m_moveTargetExist = false;
		// Clearing the target makes the next Move_Update choose a new one.
		if (_set_intervals)
		{
			Move_CalcInteval();
		}
		if (_anim_initialize)
		{
			if (SelfData.ViewKind == MapDataNPC.eNpcViewkind.MultiAnim)
			{
				AnimCtrl.SetMotion((int)eMotion.Still);
			}
		}
	}

	//! 自律移動禁止設定
	public void Move_SetAutoCancel(bool _active)
	{
		// The wait starts only when cancelling switches on, so it runs down while the NPC is held.
		if (m_moveAutoCancel != _active && _active)
		{
			Move_CalcInteval();
		}
		m_moveAutoCancel = _active;
	}

	//! インターバル計算
	void Move_CalcInteval()
	{
		if (!SelfData.IsAutoMoving) { return; }

		m_moveInterval = true;
		// Float Random.Range includes both ends, e.g. at Time.time 10 with min 1 and max 3 the
		// deadline is between 11 and 13. Does nothing for NPCs that don't move on their own.
		m_moveIntervalTime = Time.time + Random.Range(SelfData.AutoMovingIntervalMin, SelfData.AutoMovingIntervalMax);
	}
	//! インタラクタ
	void Move_CalcNextPoint()
	{
		if (!SelfData.IsAutoMoving || SelfData.AutoMoveKind != MapDataNPC.eAutoMoveKind.Fixed) { return; }

		// Advances one point and wraps, e.g. with 3 points index 2 becomes 0; only Fixed
		// auto-movers change.
		int next = m_moveLineIndex + 1;
		if(next >= SelfData.AutoMovingLines.Length)
		{
			next = 0;
		}

		m_moveLineIndex = next;
	}

	//! 動作
	public void Move_Update()
	{
		if (null == SelfData || !m_isActive) { return; }

		// NOTE : 目的地
		// 目的地があるか
		if (m_moveTargetExist)
		{
			bool flag_goal_x = false;
			bool flag_goal_y = false;

			// Direction is recomputed each step and z dropped, so movement stays in the XY plane
			// and leaves z unchanged.
			var vec = m_moveTargetPosition - gameObject.transform.position;
			vec.z = 0f;
			vec.Normalize();

			// A: 移動量
			float move = m_moveSpeed * Time.deltaTime;

			// B: 移動
			gameObject.transform.position += vec * move;

			// C, 目的地を通り過ぎたら, 目的地に修正して終了
			var pos = gameObject.transform.position;
			// X
			if (vec.x > 0f)
			{
				if (pos.x >= m_moveTargetPosition.x)
				{
					pos.x = m_moveTargetPosition.x;
					flag_goal_x = true;
				}
			}
			else if (vec.x < 0f)
			{
				if (pos.x <= m_moveTargetPosition.x)
				{
					pos.x = m_moveTargetPosition.x;
					flag_goal_x = true;
				}
			}
			else
			{
				flag_goal_x = true;
			}
			// Y
			if (vec.y > 0f)
			{
				if (pos.y >= m_moveTargetPosition.y)
				{
					pos.y = m_moveTargetPosition.y;
					flag_goal_y = true;
				}
			}
			else if (vec.y < 0f)
			{
				if (pos.y <= m_moveTargetPosition.y)
				{
					pos.y = m_moveTargetPosition.y;
					flag_goal_y = true;
				}
			}
			else
			{
				flag_goal_y = true;
			}
			gameObject.transform.position = pos;
			// 停止処理
			if (flag_goal_x && flag_goal_y)
			{
				// Arrival starts the wait, resets the motion and advances the line index. This
				// also happens for targets set with Move_SetTargetPosition.
				Move_Stop(true);

				Move_CalcNextPoint();
			}

			// D: 衝突チェック
			Coll_DoCollision();
		}
		else // (NOTE: 自律移動判定)
		{
			// 移動を継続するか
			if (!SelfData.IsAutoMoving || m_moveAutoCancel) { return; }

			// インターバル消化
			if (m_moveInterval)
			{
				// Keeps returning until the deadline has passed.
				if (Time.time <= m_moveIntervalTime) { return; }
				m_moveInterval = false;
			}

			// A: 目的地を決める
			bool flag_ok = false;
			Vector2 dir = Vector2.zero;
			switch (SelfData.AutoMoveKind)
			{
				case MapDataNPC.eAutoMoveKind.Random:
					// a. 向きを決める
					int max = 0;
					switch (SelfData.AutoMovingDirection)
					{
						case MapDataNPC.eMoveDirectionKind.Four: max = 4; break;
						case MapDataNPC.eMoveDirectionKind.Eight: max = 8; break;
					}
					// Integer Random.Range excludes the max: Four gives 0 to 3 (straight only),
					// Eight also allows 4 to 7 (diagonals, normalized). With neither kind, max is
					// 0 and the result is 0 (up).
					int dir_kind = Random.Range(0, max);
					//* 垂直水平
					switch (dir_kind)
					{
						case 0: dir = Vector2.up; break;
						case 1: dir = Vector2.down; break;
						case 2: dir = Vector2.right; break;
						case 3: dir = Vector2.left; break;
						case 4:
							dir.x = 1f;
							dir.y = 1f;
							dir.Normalize();
							break;
						case 5:
							dir.x = -1f;
							dir.y = 1f;
							dir.Normalize();
							break;
						case 6:
							dir.x = 1f;
							dir.y = -1f;
							dir.Normalize();
							break;
						case 7:
							dir.x = -1f;
							dir.y = -1f;
							dir.Normalize();
							break;
					}
					// b. 距離を決める 
					float leng = Random.Range(SelfData.AutoMovingDistanceMin, SelfData.AutoMovingDistanceMax);
					// Target is direction times distance plus the current position, e.g. right, 2
					// units, from (1,1) gives (3,1); z comes from the current position.
					m_moveTargetPosition = dir * leng;
					// c. 自分の位置を足す
					m_moveTargetPosition += gameObject.transform.position;

					// 4. 決めた移動先が候補の範囲内ならOK
					var rect_tar = Coll_GetRect(m_moveTargetPosition);	// NOTE : Rectサイズは自分のままで...
					int num = SelfData.CanAutoMoveRects.Length;
					for (int i = 0; i < num; ++i)
					{
						if (!SelfData.CanAutoMoveRects[i].Contains(rect_tar.center)){ continue; }

						flag_ok = true;
						m_moveTargetExist = true;
						break;
					}
					if (flag_ok) { break; }

					// d. 範囲外なら即終了
					Move_CalcInteval();
					break;
				case MapDataNPC.eAutoMoveKind.Fixed:
					// Heads to the point after m_moveLineIndex, wrapping to 0; the index itself
					// only advances on arrival.
					int index_move = m_moveLineIndex + 1;
					if (index_move >= SelfData.AutoMovingLines.Length)
					{
						index_move = 0;
					}
					m_moveTargetPosition = SelfData.AutoMovingLines[index_move];
					flag_ok = true;
					m_moveTargetExist = true;

					// 移行中の向き
					var vec_pos = (m_moveTargetPosition - gameObject.transform.position);
					dir = vec_pos.normalized;
					break;
			}

			// Z : 移動先の当たり判定チェック
			if (flag_ok)
			{
				// Probes 0.024 units ahead along the chosen direction; if that spot is blocked the
				// target is dropped and a new wait starts, for either move kind.
				var pos = new Vector3(dir.x, dir.y, 0f);
				pos *= 0.024f;
				pos += gameObject.transform.position;
				var flag_area = IsCollisionMap(pos);
				if (flag_area)
				{
					flag_ok = false;
					m_moveTargetExist = false;

					Move_CalcInteval();
				}
			}

			// C : 向きの設定(移動先の向き)
			if (flag_ok && null != AnimCtrl && !SelfData.AnimDirectionFixed)
			{
				switch (SelfData.ViewKind)
				{
					case MapDataNPC.eNpcViewkind.SingleAnim:
						AnimCtrl.SetAnimDirection(dir);
						break;
					case MapDataNPC.eNpcViewkind.MultiAnim:
						AnimCtrl.SetAnimDirection(dir);
						AnimCtrl.SetMotion((int)eMotion.Walk);
						break;
				}
			}
		}
	}

	//! 自律移動目標座標設定
	public void Move_SetTargetPosition(Vector3 _pos, int _dir_fix)
	{
		// Sets a target directly, without the auto-cancel, interval or CanAutoMoveRects checks;
		// Move_Update then walks to it. _dir_fix -1 faces the travel direction, any other value is
		// cast to eAnimDir.
		m_moveTargetExist = true;
		m_moveTargetPosition = _pos;

		var vec = Vector2.zero;
		// 向きの固定
		if (-1 == _dir_fix)
		{
			vec = (m_moveTargetPosition - gameObject.transform.position).normalized;
		}
		else
		{
			vec = ((eAnimDir)_dir_fix).GetVector();
		}
		if (null != AnimCtrl && !SelfData.AnimDirectionFixed)
		{
			switch (SelfData.ViewKind)
			{
				case MapDataNPC.eNpcViewkind.SingleAnim:
					AnimCtrl.SetAnimDirection(vec);
					break;
				case MapDataNPC.eNpcViewkind.MultiAnim:
					AnimCtrl.SetAnimDirection(vec);
					AnimCtrl.SetMotion((int)eMotion.Walk);
					break;
			}
		}
	}

	//! 移動中か
	public bool Move_CheckMoving()
	{
		// True while a target is pending.
		return m_moveTargetExist;
	}

	//! スピード設定
	public void Move_SetSpeed(float _speed)
	{
		// Lasts until the next Initialize resets it to AutoMovingSpeed.
		m_moveSpeed = _speed;
	}

	#endregion

}
