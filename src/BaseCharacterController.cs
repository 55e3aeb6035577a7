/*
 * Moves a character on a 2D tile map each frame. Callers supply a direction, or set a target
 * point. UpdateMovement then drives the move component's speed, can snap the heading to eight
 * directions, advances the local position, slides past walls and pushes the character back out of
 * map obstacles using the previous position. Blocking checks combine map-edge bounds (main kind
 * only), other characters and treasures reported by the character manager, and a grid of samples
 * over the collision rect tested against the auto-tile map. In target mode the direction is
 * steered toward the stored point, or toward an L-shaped relay corner found by stepping along each
 * axis; overshoot is clamped and the move ends on arrival. CollisionRect is a separate
 * serializable struct that turns a rectangle sized in tile units into world-space check bounds for
 * a given facing.
 */
using UnityEngine;

/// <summary>
/// The attribute guarantees the animation component exists, but Start is what fetches it.
/// SetActive, UpdateDirectionAnimation and the speed helpers use AnimCtrl without a null check, so
/// they depend on Start having run first.
/// </summary>
[RequireComponent(typeof(CreativeSpore.RpgMapEditor.DirectionalAnimationInterface))]
[DisallowMultipleComponent]
public class BaseCharacterController : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Paired with LayerKind when the transform is registered with ObjectLayerManager in Start.
    /// </summary>
    [SerializeField]
    public int LayerPriorityLevel;

    /// <summary>
    /// Selects per-kind behaviour. Main and Sub get dash-adjusted speed. Main alone gets map-edge
    /// blocking, follow-position updates, distance tracking and start-overlap checks. Nothing in
    /// this class assigns it.
    /// </summary>
    protected eCharacterKind SelfKind;
    protected CreativeSpore.RpgMapEditor.DirectionalAnimationInterface AnimCtrl;
    /// <summary>
    /// Fetched without a RequireComponent, so it can be null; UpdateMovement then returns without
    /// moving.
    /// </summary>
    protected BaseCharacterMove MoveCtrl;

    [SerializeField]
    protected bool IsIdleAnimation = true;

    /// <summary>
    /// When false, UpdateMovement skips DoCollision, so the character moves through map obstacles
    /// unless wall sliding altered the step. SetIsCollision changes it at runtime.
    /// </summary>
    [SerializeField]
    private bool IsCollision = true;

    /// <summary>
    /// Only the size is kept, because both GetCollRect overloads overwrite the centre.
    /// SetCollRectRate rescales it from a 0.24 square.
    /// </summary>
    [SerializeField]
    private Rect CollRect
        = new Rect(0f, 0f, 0.24f, 0.24f);

    /// <summary>
    /// Default means the character is never registered with ObjectLayerManager. Any other value
    /// registers in Start and unregisters in OnDestroy.
    /// </summary>
    [SerializeField]
    public eObjectLayerKind LayerKind = eObjectLayerKind.Default;

    /// <summary>
    /// Set from the first frame that has a usable direction. It clears only after input stops and
    /// the move component reports minimum speed. While it is false, UpdateMovement does not change
    /// the position.
    /// </summary>
    private bool IsNowMove;

    /// <summary>
    /// Dead zone for CheckVectorCanMove: a direction counts as none when both components lie
    /// strictly between -0.001 and 0.001.
    /// </summary>
    private const float MOVE_DIRECTION_MIN = 0.001f;
    private const float MOVE_DIRECTION_MIN_M = -0.001f;
    private const float TARGET_MOVING_MIN = 0.05f;
    private const float TARGET_MOVING_MIN_M = -0.05f;

    /// <summary>
    /// Wall-slide tuning. A normalized heading with a component of magnitude 0.9 or more counts as
    /// axis-aligned. FIRST and SECOND are the two sideways probe offsets tried in turn. ADD is the
    /// sideways nudge applied to the heading. CHECK_SUB trims sample columns or rows from each side
    /// of the probe grid.
    /// </summary>
    private const float COL_CORRECT_STRAIGHT = 0.9f;
    private const float COL_CORRECT_STRAIGHT_M = -0.9f;
    private const float COL_CORRECT_DIV_FIRST = 0.096f;
    private const float COL_CORRECT_DIV_SECOND = 0.17999999f;
    private const float COL_CORRECT_ADD = 0.25f;
    private const int COL_CORRECT_CHECK_SUB = 2;

    /// <summary>
    /// The collision rect is scaled by this before map and NPC tests, e.g. 0.24 becomes 0.2304.
    /// </summary>
    private const float MAP_COL_RECT_COR = 0.96f;

    /// <summary>
    /// Last resolved position. DoCollision falls back to its x, its y or both when the new position
    /// is blocked.
    /// </summary>
    private Vector3 PrevPosition;

    /// <summary>
    /// Either the raw input or a heading computed by target mode. It is read by UpdateMovement and
    /// by the facing animation.
    /// </summary>
    protected Vector2 MoveDirection;

    /// <summary>
    /// While true, UpdateDirectionAnimation leaves the facing untouched. AnimDirectionFixed sets
    /// it; AnimDirectionFixedRelease and AnimStop clear it.
    /// </summary>
    private bool m_isAnimChangeSkip = false;

    /// <summary>
    /// False hides the sprite and makes GetCollRect return a zero-size rect far from the origin.
    /// m_activeTemp is the saved copy that ActiveTempReverse restores.
    /// </summary>
    private bool m_isActive;
    private bool m_activeTemp;

    /// <summary>
    /// Accumulated xy distance for the Main kind, consumed in 0.24 chunks by
    /// CheckMoveDistanceOverOneChipSize.
    /// </summary>
    private float m_total_move_distance;

    //スタート地点の判定用変数
    private bool m_start_contain_npc = false;
    /// <summary>
    /// Both flags are set by CheckStartContain when a Main character starts overlapping. While a
    /// flag is set, IsCollisionMap ignores hits of that type. The flag clears once a check finds
    /// that type clear again.
    /// </summary>
    private bool m_start_contain_map = false;

    //目標への移動用
    private bool m_now_target_move = false;
    /// <summary>
    /// When true, UpdateDirection ignores its argument and steers toward this point, or toward the
    /// relay point if one is active.
    /// </summary>
    private Vector3 m_target_move_pos = Vector3.zero;

    //目標への中継点判定用
    private bool m_target_move_relay = false;
    /// <summary>
    /// When the relay flag is true, GetTargetPosition returns this corner point instead of the
    /// final target.
    /// </summary>
    private Vector3 TargetRelayPosition = new Vector3();
    #endregion Fields

    /**********************************************************************/
    /// <summary>
    /// 初期化（オーバーライド前にやりたいこと？
    /// </summary>
    protected virtual void Awake()
    {
        // Subclasses that override Initialize have it run at Awake through this call.
        Initialize();
    }

    /**********************************************************************/
    /// <summary>
    /// 初期化
    /// </summary>
    protected virtual void Initialize()
    {
        IsNowMove = false;
        // Seeds the fallback used by the first DoCollision, so an early collision does not push
        // the character to the origin.
        PrevPosition = this.transform.localPosition;
        m_now_target_move = false;
        m_target_move_pos = Vector3.zero;
        MoveDirection = Vector2.zero;
        m_isAnimChangeSkip = false;
        // Both flags start true, so ActiveTempReverse before any SetActiveTemp re-enables the
        // character.
        m_isActive = true;
        m_activeTemp = true;
    }

    /**********************************************************************/
    /// <summary>
    /// 座標のセット
    /// プレイヤー移動地点設定用
    /// </summary>
    /// <param name="_pos">Position.</param>
    public void SetPosition(Vector3 _pos)
    {
        this.gameObject.transform.localPosition = _pos;

        // Updating PrevPosition too keeps the next DoCollision from pushing a teleported character
        // back to its old spot.
        this.PrevPosition = _pos;
    }

    /**********************************************************************/
    /// <summary>
    /// 初期化（最初のフレーム更新の前
    /// </summary>
    protected virtual void Start()
    {
        // The components are fetched here rather than in Awake, so calls made between Awake and
        // Start see null references.
        AnimCtrl = this.gameObject.GetComponent<CreativeSpore.RpgMapEditor.DirectionalAnimationInterface>();
        MoveCtrl = this.gameObject.GetComponent<BaseCharacterMove>();

        if (LayerKind != eObjectLayerKind.Default)
        {
            ObjectLayerManager.Instance.EntryList(
                this.transform,
                new eObjectLayerData(LayerKind, LayerPriorityLevel)
            );
        }
    }

    /**********************************************************************/
    /// <summary>
    ///　破棄された時に呼ばれる
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (LayerKind != eObjectLayerKind.Default)
        {
            ObjectLayerManager layer_ins = ObjectLayerManager.Instance;
            // When the manager instance is gone, unregistering is skipped instead of dereferencing
            // null.
            if (layer_ins == null)
            {
                return;
            }

            layer_ins.RemoveList(
                this.transform
            );
        }
    }

    /**********************************************************************/
    /// <summary>
    /// このスクリプトの処理が有効になるか設定する
    /// </summary>
    /// <param name="_active">有効にするかどうか</param>
    public void SetActive(bool _active)
    {
        // Besides visibility, this switches GetCollRect to the off-map rect, so an inactive
        // character stops blocking through its rect.
        m_isActive = _active;
        this.AnimCtrl.TargetSpriteRenderer.enabled = _active;
    }

    /**********************************************************************/
    /// <summary>
    /// 現在のアクティブ状態を一時的に保存する
    /// </summary>
    public void SetActiveTemp()
    {
        // Pair with ActiveTempReverse to save and later restore visibility. OverwriteActiveTemp
        // changes what that restore will apply.
        m_activeTemp = m_isActive;
    }

    /**********************************************************************/
    /// <summary>
    /// 一時的に保存したアクティブ状態を上書きする
    /// </summary>
    /// <param name="_active">上書きするアクティブ状態</param>
    public void OverwriteActiveTemp(bool _active)
    {
        m_activeTemp = _active;
    }

    /**********************************************************************/
    /// <summary>
    /// 一時的に保存したアクティブ状態に戻す
    /// </summary>
    public void ActiveTempReverse()
    {
        // Restores through SetActive, so sprite visibility and the collision rect follow the saved
        // value.
        this.SetActive(m_activeTemp);
    }

    /**********************************************************************/
    /// <summary>
    /// ベクトルの更新
    /// </summary>
    public virtual void UpdateDirection()
    {
    }

    /**********************************************************************/
    /// <summary>
    /// ベクトルの更新
    /// </summary>
    /// <param name="_dir">Direction.</param>
    public virtual void UpdateDirection(Vector2 _dir)
    {
        // In target mode the _dir argument is discarded and TargetMove_Update writes MoveDirection
        // instead.
        if (!m_now_target_move)
        {
            MoveDirection = _dir;
        }
        else
        {
            TargetMove_Update();
        }
        // The facing is refreshed from MoveDirection after either branch, so target steering also
        // turns the sprite.
        UpdateDirectionAnimation( MoveDirection );
    }

    /**********************************************************************/
    /// <summary>
    /// オーバーライド前に入って行きたいこと
    /// ベクトルの更新
    /// </summary>
    /// <param name="_dir">Direction.</param>
    public void UpdateDirectionUseDash(Vector2 _dir)
    {
        // Same steps as UpdateDirection(Vector2), plus dash animation speed. It is non-virtual, so
        // a subclass override of UpdateDirection does not affect it.
        if (!m_now_target_move)
        {
            MoveDirection = _dir;
        }
        else
        {
            TargetMove_Update();
        }
        UpdateDirectionAnimation( MoveDirection );
        UpdateAnimationSpeedToDash();
    }

    /**********************************************************************/
    /// <summary>
    /// プレイヤーの座標を参照して、移動する変数作成
    /// </summary>
    /// <param name="_pos">Position.</param>
    /// <param name="_e">E.</param>
    public virtual void UpdateDirectionToFollow(Vector3 _pos, ePlayerAnimationKind _e)
    {
    }

    /**********************************************************************/
    /// <summary>
    /// キャラクターの移動速度をダッシュ状態に変更
    /// </summary>
    protected void UpdateAnimationSpeedToDash()
    {
        // The speed value comes from the character manager's dash setting.
        AnimCtrl.SetAnimSpeedCheckMotion(SingletonMonoBehaviour<CharacterManager>.Instance.GetCharacterAnimationSpeedUseDash(), 1);
    }

    /**********************************************************************/
    /// <summary>
    /// キャラクターの移動速度を変更
    /// </summary>
    /// <param name="_e">E.</param>
    protected void UpdateAnimationSpeedSetWalk(ePlayerAnimationKind _e)
    {
        // Idle and any other kind leave the animation speed unchanged.
        switch (_e)
        {
            case ePlayerAnimationKind.Walk:
                AnimCtrl.SetAnimSpeedCheckMotion(SingletonMonoBehaviour<CharacterManager>.Instance.GetSelfData().NormalAnimSpeed, 1);
                break;
            case ePlayerAnimationKind.Run:
                AnimCtrl.SetAnimSpeedCheckMotion(SingletonMonoBehaviour<CharacterManager>.Instance.GetSelfData().DashAnimSpeed, 1);
                break;
        }
    }

    /**********************************************************************/
    /// <summary>
    /// 方向のアニメーション更新
    /// </summary>
    public void UpdateDirectionAnimation()
    {
        UpdateDirectionAnimation(MoveDirection);
    }

    /**********************************************************************/
    /// <summary>
    /// 方向のアニメーション更新
    /// </summary>
    /// <param name="_dir">Direction.</param>
    public void UpdateDirectionAnimation(Vector2 _dir)
    {
        bool isIdle = true;

        // When the animator is not playing, the facing is left as is.
        if (!AnimCtrl.IsPlaying)
        {
            return;
        }

        if (!m_isAnimChangeSkip)
        {
            // The second argument is true when _dir lies in the ±0.001 dead zone; the animator
            // receives that as its idle flag.
            AnimCtrl.SetAnimDirection(
                _dir,
                !CheckVectorCanMove(_dir) && isIdle
            );
        }
    }

    /**********************************************************************/
    /// <summary>
    /// 指定した方向ベクトルに動けるかの確認
    /// 数値が足らずに方向を持たせれなかったらfalse
    /// </summary>
    /// <returns><c>true</c>, if vector can move was checked, <c>false</c> otherwise.</returns>
    /// <param name="_dir">Direction.</param>
    private bool CheckVectorCanMove(Vector2 _dir)
    {
        // Both components must be inside the dead zone. For example, (0.0005, 0.5) still counts as
        // movable.
        if (            //--チェック１-- X/yに超至極微小入れられていたら - 偏差値なし
            (MOVE_DIRECTION_MIN_M < _dir.y && _dir.y < MOVE_DIRECTION_MIN)
            &&
            (MOVE_DIRECTION_MIN_M < _dir.x && _dir.x < MOVE_DIRECTION_MIN)
        ) //~~check1~~//
        {
            return false;
        }

        return true;
    }

    /**********************************************************************/
    /// <summary>
    /// 指定した方向ベクトルに動けるかの確認
    /// 数値の足らずに方向を持たせられなかったらfalse
    /// 偏差値指定
    /// </summary>
    /// <param name="_dir">Direction.</param>
    private bool CheckVectorCanMove(Vector2 _dir, float _p, float _m)
    {
        // The same test as the single-argument overload, with caller-chosen exclusive bounds: _dir
        // counts as none when both components lie strictly between _m and _p.
        if (                //--チェック1-- X/yに_pから_mの間の数値を入れられていたら
            (_m < _dir.y && _dir.y < _p)
            &&
            (_m < _dir.x && _dir.x < _p)
        ) //~~~チェック1~~~//
        {
            return false;
        }

        return true;
    }

    /**********************************************************************/
    /// <summary>
    /// プレイヤーの動きを止める
    /// </summary>
    public void StopMove()
    {
        // The order matters. The follow-stop hook runs first, then the zeroed direction is fed
        // through AnimStop, which releases any fixed facing and refreshes the animation with no
        // direction.
        IsNowMove = false;
        UpdateFollowStop();

        MoveDirection = Vector3.zero;

        AnimStop();
    }

    /// <summary>
    /// 最終的なプレイヤーの座標処理
    /// </summary>
    public virtual void UpdateMovement()
    {
        // Without a move component the character never moves through this path.
        if (MoveCtrl == null)
        {
            return;
        }

        // When the move component reports IsMove false, the rest of the frame is skipped.
        if (!MoveCtrl.IsMove)
        {
            return;
        }

        //移動の方向が入っているか
        if (this.CheckVectorCanMove(this.MoveDirection))
        {
            // With a usable direction, movement starts at once and SetMoveSpeed(true) is called
            // every frame.
            if (!IsNowMove)
            {
                IsNowMove = true;
            }
            MoveCtrl.SetMoveSpeed(IsNowMove);
        }
        else
        {
            // Without a direction, SetMoveSpeed(false) is called each frame while moving.
            // IsNowMove clears, and the follow-stop hook runs, only once CheckMinSpeed reports
            // true.
            if (IsNowMove)
            {
                MoveCtrl.SetMoveSpeed(false);
                if (MoveCtrl.CheckMinSpeed())
                {
                    IsNowMove = false;
                    UpdateFollowStop();
                }
            }
        }

        //速度が０になっていたらreturn
        if (!IsNowMove)
        {
            return;
        }

        // A working copy, so eight-direction snapping and slide nudges never alter MoveDirection
        // itself.
        Vector3 moveDirection = MoveDirection;

        bool isMoveDirectionEight = false;
        CharacterManager ins = SingletonMonoBehaviour<CharacterManager>.Instance;
        // Eight-direction mode replaces the heading with one of eight unit vectors chosen from the
        // animator's direction.
        if (ins.IsMoveDirectionEight())
        {   //キャラ個別の方向が８方向だった時の処理
            isMoveDirectionEight = true;
            moveDirection = MoveDirectionConvertEight(moveDirection);
        }

        float moveSpeed = MoveCtrl.GetMoveSpeed();

        // Only Main and Sub pass speed through the manager's dash calculation; other kinds use the
        // move component's speed as is.
        switch (SelfKind)
        {
            case eCharacterKind.Main:
            case eCharacterKind.Sub:
                moveSpeed = ins.CalcDashMove(moveSpeed);
                break;
            default:
                break;
        }

        //移動処理の方向の出力
        moveDirection.Normalize();

        //エンカウント用等の移動距離の保持
        Vector3 beforeMovePos = this.gameObject.transform.localPosition;

        // Position plus unit heading times speed times deltaTime. For example, speed 1.2 at a
        // deltaTime of 0.02 advances 0.024.
        Vector3 NextMovePosition = this.gameObject.transform.localPosition + (moveDirection * moveSpeed * UnityEngine.Time.deltaTime);

        // Clamps the step so target mode cannot pass its target. This call may also end target
        // mode or drop the relay.
        NextMovePosition = CheckTargetMovingOverPosition(NextMovePosition);

        //８方向の考えで何どぶつかった時に滑る処理
        if( isMoveDirectionEight && IsCollisionMap(NextMovePosition) )
        {   //移動予定の所が障害物の処理
            // Sliding applies only in eight-direction mode when the planned position is blocked. A
            // near-vertical heading probes sideways in x, and a near-horizontal one probes in y.
            // Diagonals, whose components are about 0.707, fall to the else branch below.
            bool isStraight = false;
            bool isSlidingMove = false;

            float correct_straight_x = 0f;
            float correct_straight_y = 0f;
            if (moveDirection.y >= COL_CORRECT_STRAIGHT || moveDirection.y <= COL_CORRECT_STRAIGHT_M)
            {   //上下への平行移動出来る判定
                isSlidingMove = true;
                correct_straight_x = 1f;
            }
            else if (moveDirection.x >= COL_CORRECT_STRAIGHT || moveDirection.x <= COL_CORRECT_STRAIGHT_M)
            {   //左右への平行移動出来る判定
                isSlidingMove = true;
                correct_straight_y = 1f;
            }

            if (isSlidingMove)
            {   //滑る処理の実行

                //実際に予定している場所から平行移動をしている場所が障害物であるかで、かつ移動先が障害物であるかの確認
                bool isOneCorrect = false;
                // collCheck01 tests the probe on the positive side of the planned position;
                // collCheck02 tests the probe on the negative side.
                bool collCheck01 = false;
                bool collCheck02 = false;
                Vector3 colCorrectValue = Vector3.zero;
                // The sub values narrow the probe grid. For a vertical heading, _sub_w is 2, so
                // only sample columns 2 and 3 of the six are tested, while all rows are kept. A
                // horizontal heading keeps the middle two rows instead.
                int CorrectCheckY = COL_CORRECT_CHECK_SUB * (int)correct_straight_x;
                int CorrectCheckX = COL_CORRECT_CHECK_SUB * (int)correct_straight_y;
                while(true)
                {
                    // The first pass probes 0.096 to each side. If both probes are free, a second
                    // pass probes 0.18.
                    colCorrectValue.x = correct_straight_x * (!isOneCorrect ?	COL_CORRECT_DIV_FIRST : COL_CORRECT_DIV_SECOND);
                    colCorrectValue.y = correct_straight_y * (!isOneCorrect ? COL_CORRECT_DIV_FIRST : COL_CORRECT_DIV_SECOND);

                    collCheck01 = IsCollisionMap(NextMovePosition + colCorrectValue, CorrectCheckY, CorrectCheckX);
                    collCheck02 = IsCollisionMap(NextMovePosition - colCorrectValue, CorrectCheckY, CorrectCheckX);

                    // Equal probe results end sliding: either both are blocked, or the second pass
                    // is done. The step stays on the planned, blocked position, and DoCollision
                    // resolves it later.
                    if (collCheck01 == collCheck02)
                    {
                        if (!collCheck01 && !isOneCorrect)
                        {
                            isOneCorrect = true;
                            continue;
                        }

                        isStraight = true;
                    }
                    else
                    {
                        // One side is free, so the heading gains 0.25 toward it. For example,
                        // moving up (0,1) with only the right side free gives (0.25,1), which
                        // normalizes to about (0.243,0.970).
                        moveDirection.x += COL_CORRECT_ADD * (correct_straight_x * (!collCheck01 ? 1 : -1));
                        moveDirection.y += COL_CORRECT_ADD * (correct_straight_y * (!collCheck01 ? 1 : -1));
                    }

                    break;
                }
            }
            else
            {
                // For a blocked diagonal, the eight-way snap is dropped. Outside target mode the
                // raw input is used; in target mode the heading points straight at the current
                // target.
                if (!TargetMove_CheckProc())
                {
                    moveDirection = MoveDirection;
                }
                else
                {   //目標への移動中の時の処理
                    moveDirection = GetTargetPosition() - this.gameObject.transform.localPosition;
                }
            }

            // The position is recomputed from the adjusted heading. The straight case keeps the
            // blocked planned position.
            if (!isStraight)
            {   //直進方向への移動ではなかった時の処理
                moveDirection.Normalize();
                NextMovePosition = this.gameObject.transform.localPosition + (moveDirection * moveSpeed * UnityEngine.Time.deltaTime);
            }
        }

        // Only x and y come from the movement calculation; z is kept so depth ordering does not
        // change.
        NextMovePosition.z = this.gameObject.transform.localPosition.z;
        this.gameObject.transform.localPosition = NextMovePosition;

        if (IsCollision)
        {
            bool doCol = true;
            if (doCol)
            {
                DoCollision();
            }
        }

        switch (SelfKind)
        {
            case eCharacterKind.Main:
                // Only Main reports its new position, with Idle, Walk or Run, to the follow hook.
                UpdateFollowPosition((Vector2)this.gameObject.transform.localPosition, this.GetPlayerAnimationKind());
                break;
            default:
                break;
        }

        /**********************************************************/
        //移動距離のチェック

        if (SelfKind == eCharacterKind.Main)
        {
            // Measured after collision pushback and in xy only, so a blocked step adds little or
            // nothing.
            var moveDis = this.gameObject.transform.localPosition - beforeMovePos;
            moveDis.z = 0f;

            m_total_move_distance += moveDis.magnitude;
        }
    }

    /**********************************************************************/
    /// <summary>
    /// 指定された移動距離に到達しているか
    /// </summary>
    /// <returns></returns>
    public bool CheckMoveDistanceOverOneChipSize()
    {
        bool result = false;
        // Reports at most one chip per call and keeps the remainder. For example, a total of 0.5
        // returns true and leaves 0.02.
        if (m_total_move_distance >= 0.24f)
        {
            result = true;
            m_total_move_distance %= 0.24f;
        }
       
        return result;
    }
    /**********************************************************************/
    /// <summary>
    /// 方向を8方向向きで考えるときの方向を出力
    /// </summary>
    /// <returns></returns>
    /// <param name="_dir">Direction.</param>
    private Vector3 MoveDirectionConvertEight(Vector2 _dir)
    {
        //方向ベクトルからアニメーションを取得する
        //アニメーションから８方向の方向ベクトルの取得処理
        if (!CheckVectorCanMove(_dir))
        {
            // A direction inside the dead zone maps to zero instead of a facing.
            return Vector2.zero;
        }

        // The animator classifies the vector. Diagonals are normalized to about (±0.707, ±0.707).
        // Any other result gives zero.
        switch (AnimCtrl.GetAnimDirToVector(_dir, true))
        {
            case CreativeSpore.RpgMapEditor.eAnimDir.Down:    //下
                return new Vector2(0f, -1f);
            case CreativeSpore.RpgMapEditor.eAnimDir.Up:  //上
                return new Vector2(0f, 1f);
            case CreativeSpore.RpgMapEditor.eAnimDir.Right:   //右
                return new Vector2(1f, 0f);
            case CreativeSpore.RpgMapEditor.eAnimDir.Left:    //左
                return new Vector2(-1f, 0f);
            case CreativeSpore.RpgMapEditor.eAnimDir.Down_Left:    //左下
                return new Vector2(-1f, -1f).normalized;
            case CreativeSpore.RpgMapEditor.eAnimDir.Down_Right:   //右下
                return new Vector2(1f, -1f).normalized;
            case CreativeSpore.RpgMapEditor.eAnimDir.Up_Left: //左上
                return new Vector2(-1f, 1f).normalized;
            case CreativeSpore.RpgMapEditor.eAnimDir.Up_Right:    //右上
                return new Vector2(1f, 1f).normalized;
        }

        return Vector2.zero;

    }

    /**********************************************************************/
    /// <summary>
    /// 当たり判定の実行
    /// </summary>
    protected virtual void DoCollision()
    {
        // If the current position is blocked, the code first tries restoring only y, then only x,
        // and finally the whole previous position. Trying y first keeps horizontal progress when
        // either axis alone would clear.
        Vector3 nowPosition = this.gameObject.transform.localPosition;
        //移動先のオブジェクトの判定
        if (IsCollisionMap(nowPosition))
        {
            Vector3 returnPosition = this.gameObject.transform.localPosition;

            nowPosition.y = this.PrevPosition.y;
            // Holds the current x with the previous y.
            bool isColl1 = IsCollisionMap(nowPosition);
            if (!isColl1)
            {
                returnPosition.y = this.PrevPosition.y;
            }
            else
            {
                nowPosition = this.gameObject.transform.localPosition;

                nowPosition.x = this.PrevPosition.x;
                bool isColl2 = IsCollisionMap(nowPosition);
                if (!isColl2)
                {
                    returnPosition.x = this.PrevPosition.x;
                }
                else
                {
                    returnPosition = this.PrevPosition;
                }
            }

            returnPosition.z = this.gameObject.transform.localPosition.z;

            this.gameObject.transform.localPosition = returnPosition;
        }

        // Runs whether or not a pushback happened, so PrevPosition always ends as the resolved
        // position of this frame.
        PrevPosition = this.gameObject.transform.localPosition;
    }

    /**********************************************************************/
    /// <summary>
    /// 障害物の判定
    /// </summary>
    /// <returns><c>true</c>, if collision map was ised, <c>false</c> otherwise.</returns>
    /// <param name="_pos">Position.</param>
    /// <param name="_sub_w">Sub x.</param>
    /// <param name="_sub_h">Sub y.</param>
    public bool IsCollisionMap(Vector3 _pos, int _sub_w = 0, int _sub_h = 0, bool _npc_check = true)
    {
        Vector3 temp_pos = Vector3.zero;

        // The rect comes from GetCollRect. Scaling the size keeps xMin and yMin fixed, so a 0.24
        // rect loses 0.0096 only on its max sides. An inactive character gets the off-map rect.
        Rect checkRect = this.GetCollRect(_pos);
        checkRect.size *= MAP_COL_RECT_COR;

        //マップ端の障害物処理を追加

        if (SelfKind == eCharacterKind.Main)
        {
            // The map transform position is treated as the top-left corner. The rect is blocked
            // past the left edge or above the top edge.
            Vector2 mapPosition = CreativeSpore.RpgMapEditor.AutoTileMap.Instance.GetComponent<Transform>().position;
            mapPosition = CreativeSpore.RpgMapEditor.AutoTileMap.Instance.GetComponent<Transform>().position;
            //マップの左上座標ともらった座標（プレイヤーの）を比べてプレイヤーが左上を超えてないか
            if (mapPosition.x > checkRect.xMin || mapPosition.y < checkRect.yMax)
            {
                return true;
            }
            //マップの左上座標に横１マスごとの移動距離×横マップ数を足して右の端の値にして順序を
            Vector2 cellSize = CreativeSpore.RpgMapEditor.AutoTileMap.Instance.CellSize;
            // The right edge is the left edge plus tile count times cell width. For example, 20
            // tiles of 0.24 put it 4.8 to the right of the map position.
            mapPosition.x += CreativeSpore.RpgMapEditor.AutoTileMap.Instance.MapTileWidth * cellSize.x;
            if (mapPosition.x < checkRect.xMax)
            {
                return true;
            }
            // Map rows extend downward, so the bottom edge is the top edge minus tile rows times
            // cell height.
            mapPosition.y -= CreativeSpore.RpgMapEditor.AutoTileMap.Instance.MapTileHeight * cellSize.y;
            if (mapPosition.y > checkRect.yMin)
            {
                return true;
            }
        }
        // Characters and treasures block through the manager. While m_start_contain_npc is set,
        // their hits are ignored, and the first clear result clears the flag.
        if (_npc_check)
        {
            CharacterManager manager = SingletonMonoBehaviour<CharacterManager>.Instance;
            bool isNowCollision = manager.CheckCollCharacter(checkRect, -1, false, true, true) || manager.Treasure_CheckCollision(checkRect, true);
            if (m_start_contain_npc)
            {
                if (isNowCollision)
                {
                    isNowCollision = false;
                }
                else
                {
                    m_start_contain_npc = false;
                }
            }
            if (isNowCollision)
            {
                return true;
            }
        }

        //マップのAABでの衝突判定
        bool isStartContainHit = false;
        // Samples the rect on a grid of six by six points at t = index/5 (0, 0.2 … 1), edges
        // included. The sub values skip that many columns or rows from each side. Tiles of type
        // NONE and OVERLAY do not block.
        int loSize = 6 - _sub_w;
        int veSize = 6 - _sub_h;
        for (int beX = _sub_w; beX < loSize; beX++)
        {
            for (int veY = _sub_h; veY < veSize; veY++)
            {
                temp_pos.x = Mathf.Lerp(checkRect.xMin, checkRect.xMax, beX / 5f);
                temp_pos.y = Mathf.Lerp(checkRect.yMin, checkRect.yMax, veY / 5f);

                var mapColletionType = CreativeSpore.RpgMapEditor.AutoTileMap.Instance.GetAutotileCollisionAtPosition(temp_pos);
                if (mapColletionType != CreativeSpore.RpgMapEditor.eTileCollisionType.NONE
                    && mapColletionType != CreativeSpore.RpgMapEditor.eTileCollisionType.OVERLAY)
                {
                    // While the start-overlap flag is set, blocked samples are noted and skipped
                    // instead of reported.
                    if (m_start_contain_map)
                    {
                        isStartContainHit = true;
                        continue;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
        }

        // Any call that reaches this point with no blocked sample clears the flag, including
        // narrowed probe calls from sliding and relay search. Calls that returned early on an edge
        // or NPC hit do not clear it.
        if (m_start_contain_map && !isStartContainHit)
        {
            m_start_contain_map = false;
        }

        return false;
    }

    /**********************************************************************/
    /// <summary>
    /// スタート地点が障害物かの確認
    /// マップ、NPC
    /// </summary>
    public void CheckStartContain()
    {
        // Both flags reset first, so a non-Main character always ends with both cleared.
        m_start_contain_map = false;
        m_start_contain_npc = false;

        if(this.SelfKind != eCharacterKind.Main)
        {
            return;
        }

        // Uses the world position and the same 96% rect as IsCollisionMap.
        Rect checkRect = this.GetCollRect(this.gameObject.transform.position);
        checkRect.size *= MAP_COL_RECT_COR;

        CharacterManager manager = SingletonMonoBehaviour<CharacterManager>.Instance;
        m_start_contain_npc = manager.CheckCollCharacter(checkRect, -1, false, true, false) || manager.Treasure_CheckCollision(checkRect, false);

        int loSize = 6;
        int veSize = 6;
        Vector3 temp_pos = Vector3.zero;
        for (int beX = 0; beX < loSize; beX++)
        {
            for (int veY = 0; veY < veSize; veY++)
            {
                temp_pos.x = Mathf.Lerp(checkRect.xMin, checkRect.xMax, beX / 5f);
                temp_pos.y = Mathf.Lerp(checkRect.yMin, checkRect.yMax, veY / 5f);

                var mapColletionType = CreativeSpore.RpgMapEditor.AutoTileMap.Instance.GetAutotileCollisionAtPosition(temp_pos);
                if (mapColletionType != CreativeSpore.RpgMapEditor.eTileCollisionType.NONE
                    && mapColletionType != CreativeSpore.RpgMapEditor.eTileCollisionType.OVERLAY)
                {
                    // The first blocked sample is enough to mark the start as overlapping.
                    m_start_contain_map = true;
                    return;
                }
            }
        }
    }

    /**********************************************************************/
    /// <summary>
    /// 当たり判定矩形の取得
    /// </summary>
    /// <returns>The rect.</returns>
    public Rect GetCollRect()
    {
        if (!m_isActive)
        {
            // Zero size placed far from the origin, so an inactive character's rect covers no map
            // area near the play field.
            return new Rect(-99999, 99999, 0, 0);
        }

        Rect returnRect = CollRect;
        // Raising the centre by 0.12 puts the bottom edge of the default 0.24 rect at the
        // position. For example, position (1,1) gives x 0.88–1.12 and y 1.0–1.24.
        returnRect.center = this.gameObject.transform.position;
        returnRect.center += new Vector2(0f, 0.12f);

        return returnRect;
    }

    public Rect GetCollRect(Vector3 _pos)
    {
        if (!m_isActive)
        {
            return new Rect(-99999, 99999, 0, 0);
        }

        Rect returnRect = CollRect;
        // Same as the parameterless overload, but centred on _pos so callers can test positions
        // the character has not reached yet.
        returnRect.center = _pos;
        returnRect.center += new Vector2(0f, 0.12f);

        return returnRect;
    }

    public void SetCollRectRate(float _rate)
    {
        // Resetting to 0.24 first makes the rate absolute, not cumulative. For example, calling
        // with 0.5 twice still gives 0.12.
        CollRect.size = new Vector2(0.24f, 0.24f);
        CollRect.size *= _rate;
    }

    /**********************************************************************/
    /// <summary>
    /// アニメーションの方向を取得
    /// </summary>
    /// <returns>The animation direction.</returns>
    public Vector2 GetAnimDirection()
    {
        if (this.AnimCtrl == null)
        {
            // Before Start has fetched the animator, the facing reports down.
            return Vector2.down;
        }

        return AnimCtrl.GetAnimDirection();
    }

    /**********************************************************************/
    /// <summary>
    /// プレイヤーのみ使用可能！
    /// アニメーションの方向ベクトルを固定
    /// </summary>
    /// <param name="_dir">Direction.</param>
    public void AnimDirectionFixed(int _dir)
    {
        // The facing is applied before the lock is set; with the order reversed,
        // UpdateDirectionAnimation would skip the change.
        UpdateDirectionAnimation(CreativeSpore.RpgMapEditor.eAnimDirExtension.GetVector((CreativeSpore.RpgMapEditor.eAnimDir)_dir));

        m_isAnimChangeSkip = true;
    }

    /**********************************************************************/
    /// <summary>
    /// プレイヤーのみ使用可能！
    /// アニメーションの方向ベクトル固定を解除する
    /// </summary>
    public void AnimDirectionFixedRelease()
    {
        m_isAnimChangeSkip = false;
    }

    /**********************************************************************/
    /// <summary>
    /// AnimStopの時の引数なしの時、IsAnimChangeSKipしてる物だけを解除する
    /// </summary>
    private void AnimStop()
    {
        if (m_isAnimChangeSkip)
        {
            // When the facing was fixed, the player's fixed facing is also released through the
            // character manager before this instance clears its own flag.
            SingletonMonoBehaviour<CharacterManager>.Instance.Player_AnimDirectionFixedRelease();
        }

        m_isAnimChangeSkip = false;
        UpdateDirectionAnimation();
    }

    public virtual void UpdateFollowPosition(Vector2 _pos, ePlayerAnimationKind _e)
    {
    }

    private ePlayerAnimationKind GetPlayerAnimationKind()
    {
        // Idle when the animator reports zero motions; otherwise Run while the manager reports
        // dash, else Walk.
        if (AnimCtrl.GetMotionCount() == 0)
        {
            return ePlayerAnimationKind.Idle;
        }
        else if (SingletonMonoBehaviour<CharacterManager>.Instance.GetNowDash())
        {
            return ePlayerAnimationKind.Run;
        }
        return ePlayerAnimationKind.Walk;
    }

    public virtual void UpdateFollowStop()
    {
    }

    /**********************************************************************/
    /// <summary>
    /// 当たり判定の確認
    /// </summary>
    public bool GetIsCollision()
    {
        return IsCollision;
    }

    /**********************************************************************/
    /// <summary>
    /// 当たり判定の設定
    /// </summary>
    /// <param name="_coll">If set to <c>true</c> collision.</param>
    public void SetIsCollision(bool _coll)
    {
        IsCollision = _coll;
    }

    /**********************************************************************/
    /// <summary>
    /// デバッグ描画
    /// </summary>
    /// <param name="_tex">Texture.</param>
    public virtual void DebugDrawRect(Texture2D _tex)
    {
        // Drawn from the unshrunk CollRect and shifted 0.24 along the facing, so the debug box
        // shows the area one step ahead.
        Rect debugRect = CollRect;
        debugRect.center = this.gameObject.transform.position;
        debugRect.center += new Vector2(0f, 0.12f);

        Vector2 pos = this.GetAnimDirection() * 0.24f;

        debugRect.center += pos;
        Util.WorldPositionToScreenDrawGUIRect(
            new Vector2(debugRect.xMin, debugRect.yMin),
            new Vector2(debugRect.xMax, debugRect.yMax),
            _tex
        );

        if (m_now_target_move)
        {
            // When a relay marker is drawn, the final target box shrinks from ±0.1 to ±0.07 so the
            // two can be told apart.
            float RELIV_DRAW_CORRECT = 0.1f;
            if (m_target_move_relay)
            {
                Util.WorldPositionToScreenDrawGUIRect(
                    new Vector2(TargetRelayPosition.x - RELIV_DRAW_CORRECT, TargetRelayPosition.y - RELIV_DRAW_CORRECT),
                    new Vector2(TargetRelayPosition.x + RELIV_DRAW_CORRECT, TargetRelayPosition.y + RELIV_DRAW_CORRECT),
                    _tex
                );
                RELIV_DRAW_CORRECT -= 0.03f;
            }

            Util.WorldPositionToScreenDrawGUIRect(
                new Vector2(m_target_move_pos.x - RELIV_DRAW_CORRECT, m_target_move_pos.y - RELIV_DRAW_CORRECT),
                new Vector2(m_target_move_pos.x + RELIV_DRAW_CORRECT, m_target_move_pos.y + RELIV_DRAW_CORRECT),
                _tex
            );
        }
    }

    /**********************************************************************/
    /// <summary>
    /// デバッグLogを吐き出す
    /// BUILD_TYPE_DEBUGが定義されている時だけ実行
    /// </summary>
    /// <param name="_message">Message.</param>
    [System.Diagnostics.Conditional("BUILD_TYPE_DEBUG")]
    private void Log(object _message)
    {
        // Because of the Conditional attribute, calls to Log are removed from builds without
        // BUILD_TYPE_DEBUG.
        Debug.Log(_message);
    }

    /**********************************************************************/
    /// <summary>
    /// 指定した座標までいくために動かす
    /// </summary>
    /// <param name="_pos">Position.</param>
    /// <param name="_cor_cancel">If set to <c>true</c> cor cancel.</param>
    public void TargetMove_SetPosition(Vector3 _pos, bool _cor_cancel = false)
    {
        // In eight-direction mode the target snaps to a chip centre through Util, unless
        // _cor_cancel asks for the exact point.
        if (!_cor_cancel && SingletonMonoBehaviour<CharacterManager>.Instance.IsMoveDirectionEight())
        {
            m_target_move_pos = Util.VectorMapChipCenterConvert(_pos);
        }
        else
        {
            m_target_move_pos = _pos;
        }

        m_now_target_move = true;
        // Clearing the relay makes the next TargetMove_Update search for a route again.
        m_target_move_relay = false;
    }

    /**********************************************************************/
    /// <summary>
    /// 指定した座標までいくための移動処理を終了
    /// </summary>
    /// <param name="_pos">Position.</param>
    public void TargetMove_Stop(Vector3 _pos)
    {
        m_now_target_move = false;
        // The final point is kept in m_target_move_pos even though target mode ends.
        m_target_move_pos = _pos;

        m_target_move_relay = false;

        AnimStop();
    }

    /**********************************************************************/
    /// <summary>
    /// 指定した座標まで移動する処理が実行されているか
    /// </summary>
    /// <returns><c>true</c>, if target move proc was checked, <c>false</c> otherwise.</returns>
    public bool TargetMove_CheckProc()
    {
        return m_now_target_move;
    }
    /**********************************************************************/
    /// <summary>
    /// 指定した座標まで移動する処理
    /// </summary>
    private void TargetMove_Update()
    {
        // Order per frame: search for a relay only when none is active, aim at the current target,
        // then handle a heading that falls in the dead zone.
        if (!m_now_target_move)
        { //指定した座標まで移動する処理が実行されていなければ終了
            return;
        }

        if(!m_target_move_relay)
        { //中継点へのルート検索が立っていなかったら
            // Runs every frame until a relay is found, because a clear straight path leaves the
            // relay flag false.
            CheckRelayPoint();
        }

        //移動方向を設定
        SetTargetMovingDirection();

        //設定した移動方向に移動できるか
        if(!CheckVectorCanMove(MoveDirection))
        {   //移動できなかったら
            // A dead-zone heading toward a relay means the corner is reached. Dropping the relay
            // makes the next frame aim at the final target.
            if (m_target_move_relay)
            {   //中継点へのルート検索が立っていたら
                //仮計算の移動方向ではなく、目標への座標のベクトルに設定
                m_target_move_relay = false;
            }
            else
            {   //立っていなかったら現座標を目標の座標とし移動を止める
                // A dead-zone heading toward the final target ends target mode at the current
                // world position.
                TargetMove_Stop(this.gameObject.transform.position);
            }
        }

    }

    /**********************************************************************/
    /// <summary>
    /// 移動経路が邪魔する障害物にあたるかの確認
    /// 中継点へのルート検索フラグもここで立てる
    /// </summary>
    /// <returns><c>true</c>, if relay point was checked, <c>false</c> otherwise.</returns>
    private bool CheckRelayPoint()
    {
        {
            // Returns false when the target is within 0.001 of the start on either axis, or closer
            // than 0.24. It returns true on a clear diagonal without setting a relay. Otherwise it
            // tries two L-shaped routes and sets a relay at the first corner that is clear.
            Vector3 checkPos = this.gameObject.transform.position;
            float checkValue;
            if (m_target_move_pos.x > checkPos.x)
            {
                checkValue = m_target_move_pos.x - checkPos.x;
            }
            else
            {
                checkValue = checkPos.x - m_target_move_pos.x;
            }

            if (checkValue < MOVE_DIRECTION_MIN)
            { //直進しかない時の処理
                return false;
            }

            if (m_target_move_pos.y > checkPos.y)
            {
                checkValue = m_target_move_pos.y - checkPos.y;
            }
            else
            {
                checkValue = checkPos.y - m_target_move_pos.y;
            }

            if (checkValue < MOVE_DIRECTION_MIN)
            { //直進しかない時の処理
                return false;
            }

            Vector3 calcDir = m_target_move_pos - checkPos;

            if(calcDir.magnitude < 0.24f)
            { //もしも目標の座標が隣接している場合の処理
                return false;
            }

            //最大・最小を記録
            float range_max_move_x = calcDir.x >= 0f ? m_target_move_pos.x : checkPos.x;
            float range_max_move_y = calcDir.y >= 0f ? m_target_move_pos.y : checkPos.y;
            float range_min_move_x = calcDir.x < 0f ? m_target_move_pos.x : checkPos.x;
            float range_min_move_y = calcDir.y < 0f ? m_target_move_pos.y : checkPos.y;

            //中継点チェック用
            float cor_x = calcDir.x >= 0f ? 0.24f : -0.24f;
            float cor_y = calcDir.y >= 0f ? 0.24f : -0.24f;

            // 直線移動中の障害物衝突確認

            //スタートを動かす
            bool isCollision = false;
            // A first probe one fifth of a step in from the start, i.e. 0.048 on each axis.
            checkPos.x += cor_x / 5f;
            checkPos.y += cor_y / 5f;

            //少しだけ進んだ位置が障害物か確認
            if (IsCollisionMap(checkPos))
            {
                isCollision = true;
            }

            if (!isCollision)
            {
                checkPos = this.gameObject.transform.position;
                // Steps 0.24 on both axes. For example, start (0,0) and target (0.6,0.5) test
                // (0.24,0.24), (0.48,0.48) and (0.72,0.72), then stop because 0.72 exceeds 0.6.
                while (range_min_move_x <= range_max_move_x && range_min_move_y <= range_max_move_y)
                {
                    checkPos.x += cor_x;
                    checkPos.y += cor_y;

                    range_min_move_x += 0.24f;
                    range_min_move_y += 0.24f;

                    if (IsCollisionMap(checkPos))
                    {   //障害物が行く道に存在しているときの処理
                        isCollision = true;
                        break;
                    }
                }

                if (!isCollision)
                {
                    return true;
                }
            }

            //直進できなかったので、軸ごとに進んで中継点を探す
            checkPos = this.gameObject.transform.position;
            float distance_x = Mathf.Abs(calcDir.x);
            float distance_y = Mathf.Abs(calcDir.y);
            // Step counts per axis. For example, a distance of 0.6 gives 2.5 chips, so 2 + 1 = 3
            // steps.
            int chip_count_x = (int)(distance_x / 0.24f) + 1;
            int chip_count_y = (int)(distance_y / 0.24f) + 1;
            cor_x = (calcDir.x >= 0f ? 1f : -1f) * 0.24f;
            cor_y = (calcDir.y >= 0f ? 1f : -1f) * 0.24f;

            int check_rest = 1;
            bool isCheckFirstX = true;
            CharacterManager manager = SingletonMonoBehaviour<CharacterManager>.Instance;
            float first_cor_x = cor_x;
            float first_cor_y = cor_y;
            // Eight-direction mode makes the first step the fractional part. For a distance of 0.6
            // that is 0.5 × 0.24 = 0.12, then 0.24 twice, which lands exactly on the target x.
            // Otherwise three full steps reach 0.72.
            if (manager.IsMoveDirectionEight())
            {   //８方向の時は最初の一歩をチップの端数分にする
                first_cor_x = distance_x / 0.24f;
                first_cor_x -= (int)first_cor_x;
                first_cor_x *= calcDir.x >= 0f ? 0.24f : -0.24f;
                first_cor_y = distance_y / 0.24f;
                first_cor_y -= (int)first_cor_y;
                first_cor_y *= calcDir.y >= 0f ? 0.24f : -0.24f;
            }

            // check_rest starts at 1. The first failed route drops it to 0, which resets the
            // position and swaps the axis order. A second failure drops it to -1, and the search
            // ends returning false.
            while (true)
            {
                if (check_rest == 0)
                {   //２回目は確認する軸の順番を入れ替える
                    checkPos = this.gameObject.transform.position;
                    isCheckFirstX = !isCheckFirstX;
                }
                else if (check_rest < 0)
                {
                    break;
                }

                isCollision = false;
                if (isCheckFirstX)
                {   //横→縦の順で確認
                    // The horizontal leg is tested first; a hit abandons this order.
                    for (int step = 0; step < chip_count_x; step++)
                    {
                        checkPos.x += (step == 0) ? first_cor_x : cor_x;
                        if (IsCollisionMap(checkPos))
                        {
                            isCollision = true;
                            break;
                        }
                    }
                    if (isCollision)
                    {
                        check_rest--;
                        continue;
                    }

                    for (int step = 0; step < chip_count_y; step++)
                    {
                        checkPos.y += (step == 0) ? first_cor_y : cor_y;
                        if (IsCollisionMap(checkPos))
                        {
                            isCollision = true;
                            break;
                        }
                    }

                    if (!isCollision)
                    {
                        // Horizontal then vertical is clear, so the corner is at the target x and
                        // the current y.
                        m_target_move_relay = true;
                        TargetRelayPosition.Set(m_target_move_pos.x, this.gameObject.transform.position.y, m_target_move_pos.z);
                        return true;
                    }
                    check_rest--;
                    continue;
                }

                //縦→横の順で確認
                for (int step = 0; step < chip_count_y; step++)
                {
                    checkPos.y += (step == 0) ? first_cor_y : cor_y;
                    if (IsCollisionMap(checkPos))
                    {
                        isCollision = true;
                        break;
                    }
                }
                if (isCollision)
                {
                    check_rest--;
                    continue;
                }

                for (int step = 0; step < chip_count_x; step++)
                {
                    checkPos.x += (step == 0) ? first_cor_x : cor_x;
                    if (IsCollisionMap(checkPos))
                    {
                        isCollision = true;
                        break;
                    }
                }

                if (!isCollision)
                {
                    m_target_move_relay = true;
                    // Vertical then horizontal is clear, so the corner is at the current x and the
                    // target y.
                    TargetRelayPosition.Set(this.gameObject.transform.position.x, m_target_move_pos.y, m_target_move_pos.z);
                    return true;
                }
                check_rest--;
            }
        }

        return false;
    }

    private void SetTargetMovingDirection()
    {
        // Aims from the world position at the relay or the final target, then snaps to eight
        // directions in that mode.
        MoveDirection = GetTargetPosition() - this.gameObject.transform.position;
        if (SingletonMonoBehaviour<CharacterManager>.Instance.IsMoveDirectionEight())
        {
            MoveDirection = MoveDirectionConvertEight(MoveDirection);
        }
    }

    private void SetTargetPosition(Vector3 _pos)
    {
        // Writes whichever point is active, so a relay in use is replaced without touching the
        // final target.
        if (m_target_move_relay)
        {
            TargetRelayPosition = _pos;
        }
        else
        {
            m_target_move_pos = _pos;
        }
    }

    private Vector3 GetTargetPosition()
    {
        if (m_target_move_relay)
        {
            return TargetRelayPosition;
        }

        Vector3 returnPosition = m_target_move_pos;
        // The final target is lowered by 0.12. Since GetCollRect raises the rect by 0.12, arriving
        // puts the rect's centre height at the requested y. A relay point is returned unchanged.
        returnPosition.y -= 0.12f;
        return returnPosition;
    }

    private Vector3 CheckTargetMovingOverPosition(Vector3 _move_pos)
    {
        // Outside target mode the step is returned unchanged.
        if (!m_now_target_move)
        {
            return _move_pos;
        }

        Vector3 target_pos = GetTargetPosition();

        Vector3 dir = target_pos - this.gameObject.transform.position;

        // Per axis, the step counts as reached when it lands on or past the target. An axis with
        // zero remaining distance counts as reached. For example, target x 1.0 with the next x at
        // 1.01 while moving right clamps to 1.0.
        bool isOverX = false;
        if (dir.x > 0f)
        {
            if (_move_pos.x >= target_pos.x)
            {
                isOverX = true;
            }
        }
        else if (dir.x < 0f)
        {
            if (_move_pos.x <= target_pos.x)
            {
                isOverX = true;
            }
        }
        else
        {
            isOverX = true;
        }

        bool isOverY = false;
        if (dir.y > 0f)
        {
            if (_move_pos.y >= target_pos.y)
            {
                isOverY = true;
            }
        }
        else if (dir.y < 0f)
        {
            if (_move_pos.y <= target_pos.y)
            {
                isOverY = true;
            }
        }
        else
        {
            isOverY = true;
        }

        if(isOverX)
        {
            _move_pos.x = target_pos.x;
        }

        if (isOverY)
        {
            _move_pos.y = target_pos.y;
        }

        // Both axes reached: at a relay only the relay is dropped, and the final target is aimed
        // at next frame; at the final target, target mode stops with the clamped point as the end.
        if (isOverX && isOverY)
        {
            if (m_target_move_relay)
            {
                m_target_move_relay = false;
            }
            else
            {
                TargetMove_Stop( _move_pos );
            }
        }

        return _move_pos;
    }
}

/// <summary>
/// 当たり判定用の構造体
/// </summary>
[System.Serializable]
public struct CollisionRect
{
    /// <summary>
    /// Sizes and margins are in tile units, scaled by 0.24 in CreateCollisionCheckPosition.
    /// </summary>
    public int size_w;
    public int size_h;
    public int margin_x;
    public int margin_y;

    /// <summary>
    /// Computed by CreateCollisionCheckPosition. check_w and check_h end up holding the far x and y
    /// coordinates, not widths.
    /// </summary>
    [System.NonSerialized]
    public float check_x;
    [System.NonSerialized]
    public float check_y;
    [System.NonSerialized]
    public float check_w;
    [System.NonSerialized]
    public float check_h;

    /// <summary>
    /// Scales the check width and height. Both constructors set it to 1, and neither Set overload
    /// changes it.
    /// </summary>
    public float coll_size_correct;

    /// <summary>
    /// 構造体ごとのコピー
    /// </summary>
    /// <param name="_obj">Object.</param>
    public CollisionRect(CollisionRect _obj)
    {
        // Copies only the four tile values. The check outputs and the scale are reset, because a
        // struct constructor must assign every field.
        this.size_w = _obj.size_w;
        this.size_h = _obj.size_h;
        this.margin_x = _obj.margin_x;
        this.margin_y = _obj.margin_y;

        check_x = 0f;
        check_y = 0f;
        check_w = 0f;
        check_h = 0f;

        coll_size_correct = 1f;
    }

    /// <summary>
    /// The argument order is width, height, x, y, which differs from Set(int, int, int, int).
    /// </summary>
    public CollisionRect(int _w, int _h, int _x, int _y)
    {
        this.size_w = _w;
        this.size_h = _h;
        this.margin_x = _x;
        this.margin_y = _y;

        check_x = 0f;
        check_y = 0f;
        check_w = 0f;
        check_h = 0f;

        coll_size_correct = 1f;
    }

    public void Set(CollisionRect _obj)
    {
        this.size_w = _obj.size_w;
        this.size_h = _obj.size_h;
        this.margin_x = _obj.margin_x;
        this.margin_y = _obj.margin_y;
    }

    /// <summary>
    /// The argument order here is x, y, width, height, unlike the four-int constructor.
    /// </summary>
    public void Set(int _x, int _y, int _w, int _h)
    {
        this.size_w = _w;
        this.size_h = _h;
        this.margin_x = _x;
        this.margin_y = _y;
    }

    /// <summary>
    /// インスタンスの当たり判定用矩形サイズを取得。
    /// </summary>
    /// <returns>The get.</returns>
    public CollisionRect Get()
    {
        // Being a struct, the caller receives a copy.
        return this;
    }

    /// <summary>
    /// インスタンスの方向用の矩形変更したバージョンを取得
    /// </summary>
    /// <returns>The get.</returns>
    /// <param name="_dir">Direction.</param>
    public CollisionRect Get(Vector2 _dir)
    {
        // Down keeps the values. Up negates both margins. Left swaps the sizes and swaps the
        // margins. Any other vector swaps and negates. For example, size 1×2 with margin (0,1)
        // becomes margin (0,-1) for up, size 2×1 with margin (1,0) for left, and margin (-1,0) for
        // right.
        CollisionRect returnRect = new CollisionRect();

        if (_dir == Vector2.down
            || _dir == Vector2.up)
        {
            returnRect.size_w = this.size_w;
            returnRect.size_h = this.size_h;

            if (_dir == Vector2.down)
            {
                returnRect.margin_x = this.margin_x;
                returnRect.margin_y = this.margin_y;
            }
            else
            {
                returnRect.margin_x = -(this.margin_x);
                returnRect.margin_y = -(this.margin_y);
            }
        }
        else
        {
            returnRect.size_w = this.size_h;
            returnRect.size_h = this.size_w;

            if (_dir == Vector2.left)
            {
                returnRect.margin_x = this.margin_y;
                returnRect.margin_y = this.margin_x;
            }
            else
            {
                returnRect.margin_x = -(this.margin_y);
                returnRect.margin_y = -(this.margin_x);
            }
        }

        return returnRect;
    }

    public void CreateCollisionCheckPosition( Vector3 _pos, bool _isCorrect, bool _reverse_y)
    {
        // Tile sizes become world units, e.g. size_w 2 gives 0.48 before scaling.
        check_w = this.size_w * 0.24f;
        check_h = this.size_h * 0.24f;

        check_w *= this.coll_size_correct;
        check_h *= this.coll_size_correct;

        // Horizontally centred on the margin, while vertically the rect starts at the margin and
        // extends upward.
        check_x = check_w * -0.5f + this.margin_x * 0.24f;
        check_y = check_h * 0.0f + this.margin_y * 0.24f;

        // Even sizes shift by half a chip. For example, size_w 2 with margin 0 gives check_x =
        // -0.24 + 0.12 = -0.12, so the rect spans -0.12 to 0.36 around the position.
        check_x += (this.size_w % 2 == 0 ? 0.12f : 0.00f);
        check_y += (this.size_h % 2 == 0 ? 0.12f : 0.00f);

        if (_isCorrect)
        {
            // Insets 0.01 on every side, so rects that only touch are not counted as overlapping.
            check_x += 0.01f;
            check_y += 0.01f;
            check_w += -0.02f;
            check_h += -0.02f;
        }

        check_x += _pos.x;
        // From here check_w holds the right edge: the left edge plus the width.
        check_w += check_x;

        if (!_reverse_y)
        {
            check_y += _pos.y;
            check_h += check_y;
        }
        else
        {
            // With _reverse_y, the absolute value of the position's y is used, so a negative y is
            // mirrored before the offset is added.
            _pos.y = Mathf.Abs(_pos.y);
            check_y += _pos.y;
            check_h += check_y;
        }
    }
}
