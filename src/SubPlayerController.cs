/*
 * Drives a follower character. It marks itself as the Sub kind, registers with the
 * CharacterManager singleton on Start and unregisters when destroyed. It turns a target position
 * and animation kind into a facing direction and walk or run animation speed. Position updates,
 * stops, resets and coroutine stops go to its FollowController, and each of these calls does
 * nothing when no controller is assigned.
 */
using System.Xml.Serialization;
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class SubPlayerController : BaseCharacterController
{
    [SerializeField]
    private FollowController FollowCtrl;

    [SerializeField]
    public int m_parthNumber = -1;


    protected override void Awake()
    {
        base.Awake();
        // Set after base.Awake, so this value replaces any kind assigned there.
        SelfKind = eCharacterKind.Sub;
    }

    protected override void Start()
    {
        base.Start();

        // 初期化処理
        CharacterManager chara_man = SingletonMonoBehaviour<CharacterManager>.Instance;
        chara_man.SubPlayer_Entry(this);

    }

    /// <summary>
    /// 破棄時呼び出し
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        CharacterManager chara_man = SingletonMonoBehaviour<CharacterManager>.Instance;
        // Removal is skipped when the singleton instance is already null at destroy time.
        if (chara_man == null)
        {
            return;
        }
        chara_man.SubPlayer_Remove(this);
    }


    /// <summary>
    /// 指定座標から移動方向や接触判定を更新
    /// </summary>
    /// <param name="_pos"></param>
    public override void UpdateDirectionToFollow(Vector3 _pos, ePlayerAnimationKind _e)
    {
        // Animation kinds other than Idle, Walk and Run leave MoveDirection as it was, but the
        // facing is still refreshed from it below.
        switch (_e)
        {
            // 待機の場合は向きだけ変えておく
            case ePlayerAnimationKind.Idle:
                MoveDirection = Vector2.zero;
                break;

            // 移動やダッシュの場合はスピードも各状況で変える
            case ePlayerAnimationKind.Walk:
            case ePlayerAnimationKind.Run:
                // 移動方向を記録しておく
                MoveDirection = (Vector2)(_pos - gameObject.transform.localPosition);

                // アニメーションスピードのセット
                UpdateAnimationSpeedSetWalk(_e);
                break;
        }

        // 向きの更新
        UpdateDirectionAnimation(MoveDirection);
    }


    /// <summary>
    /// 動作座標指定
    /// </summary>
    /// <param name="_pos"></param>
    public override void UpdateFollowPosition(Vector2 _pos, ePlayerAnimationKind _e)
    {
        if (FollowCtrl == null)
        {
            return;
        }
        FollowCtrl.UpdatePosition(_pos, _e);
    }


    /// <summary>
    /// 追従ポジションをリセットしたい場合に呼び出す
    /// </summary>
    public override void UpdateFollowStop()
    {
        if (FollowCtrl == null)
        {
            return;
        }
        FollowCtrl.StopMove();
    }


    /// <summary>
    /// AnimatorをIdle状態に戻す
    /// </summary>
    public void RequestFollowInitialize()
    {
        if (FollowCtrl != null)
        { 
            FollowCtrl.Initialize();
        }
    }


    public void RequestStopCoroutine()
    {
        if (FollowCtrl == null)
        {
            return;
        }
        FollowCtrl.RequestStopCoroutine();
    }
}
