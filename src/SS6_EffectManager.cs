/*
 * Keeps a pool of SpriteStudio6 effect objects and drives them through integer handles. Each
 * handle is a slot in IndexList that holds a position in ViewList, where one EffectViewCtrl entry
 * per effect records visibility, waiting, pause, end and tracking state; a negative slot is free.
 * Create, or the Addressables loaders that call it once loading completes, parents the object,
 * hides it, leaves it stopped and marks it waiting; PlayWaiting then shows and plays it, at once
 * or after DelayTime. Per-handle methods resolve the handle through IndexList, while the
 * scene-wide overloads walk every ViewList entry, and all of them filter by scene kind through
 * IsCheckSceneKind. The animation's end hooks and user-data callbacks find their entry from the
 * handle stored in the root's SelfListIndex, LateUpdate moves tracking entries after the camera,
 * and DataClear destroys matching effects and renumbers the handles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Library_SpriteStudio6.Control;
using Library_SpriteStudio6.Data.Animation.Attribute;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Library_SpriteStudio6;

/// <summary>
/// エフェクト管理クラス
/// </summary>
[DisallowMultipleComponent]
public class SS6_EffectManager : SingletonMonoBehaviour<SS6_EffectManager>
{
    /// <summary> UserDataKind_ダメージ </summary>
    public const int USER_DATA_KIND_DAMAGE = 0;
    /// <summary> UserDataKind_SE演奏 </summary>
    const int USER_DATA_KIND_SE = 1;
    /// <summary> UserDataKind_シェイク開始 </summary>
    const int USER_DATA_KIND_SHAKE = 2;
    /// <summary> UserDataKind_ズームIn </summary>
    const int USER_DATA_KIND_ZOOM_ON = 3;
    /// <summary> UserDataKind_ズームOut </summary>
    const int USER_DATA_KIND_ZOOM_OFF = 4;
    /// <summary> UserDataKind_キャラエフェクト演奏 </summary>
    public const int USER_DATA_KIND_EFFECT = 5;

    /// <summary> リソースパス </summary>
    const string RES_PATH = "Effects_";
    /// <summary> リソースパス_キャラエフェクト </summary>
    const string RES_CHARA_PATH = "Effects_Chara_";
    /// <summary> リソースパス_敵エフェクト </summary>
    const string RES_ENEMY_PATH = "Effects_Enemy_";
    /// <summary> ビューオブジェクトパス </summary>
    const string VIEW_OBJECT_PATH = "View_";

    /// <summary> シーン区分_全て（特に指定しない時） </summary>
    public const int SCENE_KIND_ALL = 0;
    /// <summary> シーン区分_マップ </summary>
    public const int SCENE_KIND_MAP = 1;
    /// <summary> シーン区分_バトル </summary>
    public const int SCENE_KIND_BATTLE = 2;
    /// <summary> シーン区分_メニュー </summary>
    public const int SCENE_KIND_MENU = 3;
    /// <summary> シーン区分_タイトル </summary>
    public const int SCENE_KIND_TITLE = 4;
    /// <summary> シーン区分_掛け合い_左 </summary>
    public const int SCENE_KIND_TALK_CHARA_LEFT = 10;
    /// <summary> シーン区分_掛け合い_右 </summary>
    public const int SCENE_KIND_TALK_CHARA_RIGHT = 11;
    /// <summary> シーン区分_イベントマップ </summary>
    public const int SCENE_KIND_EVENT_MAP = 20;
    /// <summary> シーン区分_イベントマップ_ノンデストロイ </summary>
    public const int SCENE_KIND_EVENT_MAP_NON_DESTROY = 21;
    /// <summary> シーン区分_エンカウント </summary>
    public const int SCENE_KIND_ENCOUNT = 30;
    /// <summary> シーン区分_リワード </summary>
    public const int SCENE_KIND_REWARD = 31;
    /// <summary> シーン区分_デバッグ </summary>
    public const int SCENE_KIND_DEBUG = 99;

    /// <summary> シーン区分の名前（SCENE_KIND_* と同じ値） </summary>
    public enum EffectObj
    {
        /// <summary>
        /// Has the same value as SCENE_KIND_DEBUG (99), so casting this member to int gives a scene
        /// kind that the _scene parameters accept.
        /// </summary>
        DEBUG_EXTRA = SCENE_KIND_DEBUG,
    }

    /// <summary>
    /// トラッキングの種類_カメラ
    /// </summary>
    public const int TRAKING_KIND_CAMERA = 0;

    /// <summary> 制御用データ </summary>
    SS6_EffectManagerObject SelfData;
    /// <summary> 表示用オブジェクトコンテナ </summary>
    List<EffectViewCtrl> ViewList = new List<EffectViewCtrl>();
    /// <summary> インデックスコンテナ </summary>
    List<int> IndexList = new List<int>();
    /// <summary> 削除用インデックスコンテナ </summary>
    List<int> RemoveIndexList = new List<int>();

    /// <summary> 現在トラッキングを動かすシーン </summary>
    public int TrakingSceneKind { get; set; }

    /// <summary>
    /// One pooled effect slot. IsView means the slot is in use and blocks reuse by Create.
    /// IsWaiting means it was created but PlayWaiting has not started it yet. The Prev* fields are
    /// saved by the restoring ChangeAction overload and read back by PlayEndRestore. The
    /// user_entry_* pair is set by SetUserEntryID and read by GetUserData.
    /// </summary>
    [Serializable]
    public class EffectViewCtrl
    {
        /// <summary> エフェクトのオブジェクト </summary>
        [SerializeField]
        public GameObject ViewObject;

        /// <summary> 現在View状態 </summary>
        [SerializeField]
        public bool IsView;
        /// <summary> 演奏待機状態 </summary>
        [SerializeField]
        public bool IsWaiting;
        /// <summary> 演奏ディレイ </summary>
        [SerializeField]
        public float DelayTime;
        /// <summary> シーン区分 </summary>
        [SerializeField]
        public int SceneKind;
        /// <summary> イベント処理管理用待機状態 </summary>
        public bool IsEventWait = true;
        /// <summary> ポーズ状態 </summary>
        public bool IsPause;
        /// <summary> 再生終了状態 </summary>
        public bool IsPlayEnd;
        /// <summary> 直前のアニメーション再生インデックス </summary>
        public int PrevAnimationIndex = -1;
        /// <summary> 直前のループデータ </summary>
        public int PrevLoopState;
        /// <summary> 直前の再生終了後Destroy状態 </summary>
        public bool PrevPlayEndDestroy;
        /// <summary> トラッキング状態 </summary>
        public bool IsTraking;
        /// <summary> トラッキング対象 </summary>
        public Transform TrakingTarget;
        /// <summary> トラッキング一時休止状態 </summary>
        private bool IsTrakingPause;
        /// <summary> トラッキング時のターゲットからの相対位置 </summary>
        private Vector2 TrakingPrevPosition = Vector2.zero;
        /// <summary>
        /// The offset from the effect to the tracking target, taken when SetTraking runs.
        /// TrakingProc then places the effect at the target's position minus this offset, so the
        /// effect keeps the same distance as the target moves.
        /// </summary>
        private Vector2 TrakingInitDistance = Vector2.zero;
        /// <summary> トラッキングの種類 </summary>
        private int TrakingKind;

        /// <summary> userdataからコールバック経由で受け取る登録情報の種類 </summary>
        public int user_entry_kind = -1;
        /// <summary> userdataからコールバック経由で受け取る登録情報のID </summary>
        public int user_entry_id = -1;

        // コンストラクタ
        public EffectViewCtrl(GameObject _obj, bool _view = false, bool _wait = false, float _delay = 0, int _scene_kind = 0)
        {
            // Create passes only the object, so the entry starts hidden, not waiting, with no
            // delay and scene kind ALL; Create then overwrites IsView, IsWaiting, DelayTime and
            // SceneKind itself.
            ViewObject = _obj;
            IsView = _view;
            IsWaiting = _wait;
            DelayTime = _delay;
            SceneKind = _scene_kind;
            IsEventWait = true;
            IsPause = false;
            IsPlayEnd = false;
            IsTraking = false;
            TrakingTarget = null;
        }

        /// <summary>
        /// シーン区分のチェック
        /// 引数が０＝全てなどに該当するときは一致しなくても「真」を返す
        /// </summary>
        /// <param name="_scene"></param>
        /// <returns></returns>
        public bool IsCheckSceneKind(int _scene)
        {
            // Checks run in this order. A query of ALL matches every entry, and an entry whose
            // kind is ALL matches every query.
            if (_scene == SS6_EffectManager.SCENE_KIND_ALL)
            {
                return true;
            }
            if (SceneKind == SS6_EffectManager.SCENE_KIND_ALL)
            {
                return true;
            }
            if (SceneKind == _scene)
            {
                return true;
            }
            // A MAP query also matches entries tagged with the left or right talk-chara kind. The
            // nested calls pass 10 or 11, which are not MAP, so the recursion stops after one
            // level. For example, an entry of kind 10 checked with MAP gives true, and an entry of
            // kind BATTLE checked with MAP gives false.
            if (_scene == SS6_EffectManager.SCENE_KIND_MAP)
            {
                if (IsCheckSceneKind(SS6_EffectManager.SCENE_KIND_TALK_CHARA_LEFT) == true)
                {
                    return true;
                }
                if (IsCheckSceneKind(SS6_EffectManager.SCENE_KIND_TALK_CHARA_RIGHT) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary> トラッキング情報設定 </summary>
        /// <param name="_kind"> トラッキング種類 </param>
        public void SetTraking(int _kind)
        {
            // The target must be resolved before its position is read below. Both the previous
            // position and the offset are captured at this moment, so any later movement of the
            // target is measured from here.
            IsTraking = true;

            IsTrakingPause = false;
            TrakingTarget = null;
            TrakingKind = _kind;
            SetTrakingTarget();
            TrakingPrevPosition = TrakingTarget.localPosition;
            TrakingInitDistance = TrakingTarget.localPosition - ViewObject.transform.localPosition;
        }

        /// <summary> トラッキング対象を設定 </summary>
        private void SetTrakingTarget()
        {
            // Only the camera kind assigns a target, and it looks up Camera.main each time. Any
            // other kind leaves TrakingTarget null.
            switch (TrakingKind)
            {
                case TRAKING_KIND_CAMERA:
                    TrakingTarget = null;
                    TrakingTarget = Camera.main.transform;
                    break;
                default:
                    break;
            }
        }

        /// <summary> トラッキングの解除 </summary>
        public void TrakingRelease()
        {
            IsTraking = false;
            TrakingTarget = null;
        }
        /// <summary> トラッキング処理 設定値によってオブジェクトの座標を移動させる </summary>
        public void TrakingProc()
        {
            // A paused or released entry keeps its current position. TrakingPrevPosition is not
            // refreshed while paused.
            if (IsTrakingPause == true)
            {
                return;
            }

            if (TrakingTarget == null)
            {
                return;
            }
            var trak_pos = TrakingTarget.localPosition;

            // カメラ描画範囲外も含めて座標が変化していないときは何もしない
            if (TrakingPrevPosition.x == trak_pos.x && TrakingPrevPosition.y == trak_pos.y)
            {
                return;
            }
            TrakingPrevPosition = trak_pos;
            // Worked example: the camera was at (10,5) and the effect at (4,2) when tracking
            // started, so the offset is (6,3). When the camera moves to (12,5), the effect is
            // placed at (12-6, 5-3) = (6,2).
            ViewObject.transform.localPosition = new Vector3(TrakingPrevPosition.x - TrakingInitDistance.x, TrakingPrevPosition.y - TrakingInitDistance.y, ViewObject.transform.localPosition.z);
        }

        /// <summary> トラッキングのポーズOn </summary>
        public void TrakingPauseOn()
        {
            IsTrakingPause = true;
        }
        /// <summary> トラッキングのポーズOff </summary>
        public void TrakingPauseOff()
        {
            // The target is looked up again because Camera.main may have changed during the pause.
            // The stored offset is kept, so the effect jumps back to its old distance from the new
            // target position.
            SetTrakingTarget();
            IsTrakingPause = false;
        }
    }

    /// <summary>
    /// 生演奏処理
    /// </summary>
    /// <param name="_scene">シーン</param>
    /// <param name="_obj">演奏に使用するオブジェクト</param>
    /// <param name="_parent">親オブジェクト</param>
    /// <param name="_uGui">uGui化するかどうか</param>
    /// <param name="_pos">位置</param>
    /// <param name="_scale">スケール</param>
    /// <param name="_layer_id">描画優先度用レイヤーID</param>
    /// <param name="_action_id">演奏アクションインデックス</param>
    /// <param name="_play_scale">再生速度</param>
    /// <param name="_delay_time">演奏に入るまでの遅延時間（待機時間とオブジェクトは管理する必要がある）</param>
    /// <param name="_loop">繰り返し演奏</param>
    /// <param name="_play_after_destroy">演奏終了後にオブジェクトの破棄を行うかどうか</param>
    /// <returns>当該オブジェクトリストのインデックス</returns>
    // QUESTION: TitleScene passes only the first 8 arguments; whether its title effects loop is not in the code (true keeps them showing).
    public int Create(int _scene, GameObject _obj, Transform _parent, bool _uGui, Vector3 _pos, Vector3 _scale, int _layer_id, int _action_id, float _play_scale = 1.0f, float _delay_time = 0.0f, bool _loop = true, bool _play_after_destroy = false, bool _play_after_hide = false)
    {
        // 使用可能なオブジェクトを持っているものがないか確認する
        int size = IndexList.Count;
        // Registers an effect object and returns its handle at once. It reuses the first handle
        // whose entry is no longer IsView, or else appends a new entry and takes the first free
        // handle slot. It then parents and places the object, optionally adds a RectTransform, and
        // leaves the animation hidden, stopped and waiting for PlayWaiting. Handles whose slot is
        // negative or points past ViewList are skipped during the reuse search.
        int view_size = ViewList.Count;
        int used_id = -1;
        int used_index = -1;

        for (int i = 0; i < size; i++)
        {
            if (IndexList[i] < 0 || IndexList[i] >= view_size)
            {
                continue;
            }
            if (ViewList[IndexList[i]].IsView)
            {
                continue;
            }

            // 空きのある情報
            used_id = IndexList[i];
            used_index = i;
            break;
        }

        // 使用可能な情報が無かった場合
        if (used_id == -1)
        {
            // 情報を増やす
            ViewList.Add(new EffectViewCtrl(_obj));
            // A new entry always takes the last ViewList position. Its handle is chosen further
            // down, because used_index is still -1 here.
            used_id = ViewList.Count - 1;
            view_size = ViewList.Count;
        }
        // 使用可能な情報があった場合
        else
        {
            // 情報を上書きする
            ViewList[used_id].ViewObject = null;
            ViewList[used_id].ViewObject = _obj;
        }

        // データ設定
        ViewList[used_id].IsView = true;
        // オブジェクト生成
        _obj.transform.SetParent(_parent, false);

        // インデックス設定
        if (used_index < 0)
        {
            // IndexList is padded with free (-1) slots up to ViewList's length, so a handle can
            // always be found. Example: IndexList [0,1] with ViewList grown to 3 entries becomes
            // [0,1,-1], slot 2 is chosen, and it is later set to 2.
            if (size < view_size)
            {
                while (IndexList.Count < view_size)
                {
                    IndexList.Add(-1);
                }
                size = IndexList.Count;
            }

            for (int i = 0; i < size; i++)
            {
                if (IndexList[i] >= 0)
                {
                    continue;
                }

                used_index = i;
                break;
            }

            //　なかった場合
            if (used_index < 0)
            {
                // If every slot is taken, a new slot is appended and its position becomes the new
                // handle.
                used_index = size;
                IndexList.Add(-1);
            }
        }

        // 位置 座標設定
        _obj.transform.position = _pos;
        // 拡縮
        _obj.transform.localScale = _scale;

        // uGui化の場合
        if (_uGui)
        {
            //---VFXに対応するためにプレハブの座標を設定してから下のコンポーネント追加で座標をリセットしてプレハブの設定があわなくなったので手動で対応する---//

            // ゲームオブジェクトのPosition/Scale/Rotationを所得する
            Vector3 pos = _obj.transform.position;
            // The transform values are read before AddComponent, and the RectTransform receives
            // them afterward. The existing comment above notes that the component addition
            // otherwise resets the placement.
            Vector3 scale = _obj.transform.localScale;
            Quaternion q = _obj.transform.localRotation;

            // RectTransformコンポーネントをゲームオブジェクトに追加する
            var rect_tw = _obj.AddComponent<RectTransform>();

            // 追加したRect TransformのPosition/Scale/Rotationを元のゲームオブジェクトの値を設定する
            rect_tw.position = pos;
            rect_tw.localScale = scale;
            rect_tw.localRotation = q;
        }
        // エフェクト専用プレハブと仮定して取得
        var ctrl = _obj.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // This falls back to the object itself when the child search returns nothing. Later calls
        // in this class use only GetComponentInChildren.
        if (ctrl == null)
        {
            ctrl = _obj.GetComponent<Script_SpriteStudio6_Root>();
        }

        // エフェクトのリストを設定する
        ctrl.SelfListIndex = used_index;
        // SelfListIndex holds the handle, not the ViewList position. The end hooks and GetUserData
        // look up IndexList[SelfListIndex] to reach the entry, so this slot must be set before any
        // callback can fire.
        IndexList[used_index] = used_id;
        // エフェクトのアルファ設定
        ctrl.AlphaCorrect = 1.0f;
        // エフェクトのアニメーションを作り直す（ロード直後に再生するとアニメーションデータに入る前に再生されるようで再生が始まらない。エフェクト用エディタソフトでは再生直後に再生されていたのだが・・・）
        ctrl.AnimationPlay();
        ctrl.AnimationStop();

        // 演奏完了
        ViewList[used_id].IsWaiting = true;
        // イベント待機用状態設定
        ViewList[used_id].IsEventWait = true;
        ViewList[used_id].IsPause = false;
        ViewList[used_id].IsPlayEnd = false;

        // エフェクトの再生情報設定
        ctrl.FlagHideForce = true; // 非表示状態（再生開始までを非表示にする）
        ctrl.FlagAnimationStopInitial = true; // 停止状態での初期化
        ctrl.IndexAnimation = _action_id;
        ctrl.FlagPingpong = false; // 逆再生しない（BackWayはBackWardはよく使う機能のため内容がはっきりしたため設定値を確認できるように整理した。通常はこの設定値は無視していい）
        ctrl.RateSpeedInitial = _play_scale; // 再生速度の設定
        ctrl.TimesPlay = _loop ? 0 : 1; // 繰り返し回数（０は無制限）
        // A layer id of 0 leaves whatever sorting layer the prefab already has.
        if (_layer_id != 0)
        {
            ctrl.MeshRendererSortingLayerID = _layer_id; // レイヤーID の設定（エフェクトの優先度でオブジェクトの重なり情報が変化する。Default は ”0” になっている）
        }

        // 演奏終了時の動作割り当て
        if (_play_after_destroy)
        {
            ctrl.FunctionPlayEnd = PlayEnd; // Destroy行う
        }
        else
        {
            if (_play_after_hide)
            {
                ctrl.FunctionPlayEnd = PlayEnd_Hide_DontDestroy; // DontDestroyのみ行う
            }
            else
            {
                ctrl.FunctionPlayEnd = PlayEnd_DontDestroy; // DontDestroyのみ行う
            }
        }
        // ユーザーデータ設定
        ctrl.FunctionUserData = GetUserData;

        // ディレイ時間設定
        ViewList[used_id].DelayTime = _delay_time;
        // シーン区分設定
        ViewList[used_id].SceneKind = _scene;
        // トラッキング解除
        ViewList[used_id].TrakingRelease();

        // Returns the handle. Callers pass it back as _index to every per-handle method.
        return ctrl.SelfListIndex;
    }

    /// <summary> ロード用パスの取得 </summary>
    /// <param name="_name">リソースファイル名</param>
    public string GetLoadPath(string _name)
    {
        // The name is appended to the prefix unchanged, for example "X" becomes "Effects_X".
        return RES_PATH + _name;
    }
    /// <summary> ロード用パスの取得(キャラエフェクト) </summary>
    /// <param name="_name">リソースファイル名</param>
    public string GetLoadPath_AtChara(string _name)
    {
        return RES_CHARA_PATH + _name;
    }
    /// <summary> ロード用パスの取得(敵エフェクト) </summary>
    /// <param name="_name">リソースファイル名</param>
    public string GetLoadPath_AtEnemy(string _name)
    {
        return RES_ENEMY_PATH + _name;
    }

    private void Awake()
    {
        // The singleton instance check runs before the manager's data is fetched from the shared
        // scriptable-object list.
        CheckInstance();
        var object_list = Util.GetScriptableObjectList();
        SelfData = object_list.GetData<SS6_EffectManagerObject>();
    }

    private void Start()
    {
        // Until changed, LateUpdate tracks entries whose kind matches MAP, which includes ALL and
        // the two talk-chara kinds.
        TrakingSceneKind = SCENE_KIND_MAP;
    }

    /// <summary>
    /// 演奏処理(リソースからロード)
    /// </summary>
    /// <param name="_scene">シーン</param>
    /// <param name="_name">開くリソースファイル名</param>
    /// <param name="_parent">親オブジェクト</param>
    /// <param name="_uGui">uGui化するかどうか</param>
    /// <param name="_position">位置</param>
    /// <param name="_scale">スケール</param>
    /// <param name="_layer_id">描画優先度用レイヤーID</param>
    /// <param name="_action_id">演奏アクションインデックス</param>
    /// <param name="_play_scale">再生速度</param>
    /// <param name="_delay_time">演奏に入るまでの遅延時間（待機時間とオブジェクトは管理する必要がある）</param>
    /// <param name="_loop">繰り返し演奏</param>
    /// <param name="_play_after_destroy">演奏終了後にオブジェクトの破棄を行うかどうか</param>
    public void CreateEffectAtResource(Action<int> _result_method ,int _scene, string _name, Transform _parent, bool _uGui, Vector3 _position, Vector3 _scale, int _layer_id, int _action_id, float _play_scale, float _delay_time, bool _loop, bool _play_after_destroy)
    {
        // The load is asynchronous. The handle reaches _result_method only after the asset has
        // loaded, a copy has been made with Instantiate and the callback overload of Create has
        // run, so the caller cannot address the effect before then. _play_after_hide is not passed
        // and stays false.
        Addressables.LoadAsset<GameObject>(RES_PATH + _name).Completed += _e =>
            {
                Create(_result_method, _scene, Instantiate(_e.Result), _parent, _uGui, _position, _scale, _layer_id, _action_id, _play_scale, _delay_time, _loop, _play_after_destroy);
            };
    }

    /// <summary>
    /// 演奏処理(リソースからロード)
    /// </summary>
    /// <param name="_scene">シーン</param>
    /// <param name="_name">開くリソースファイル名</param>
    /// <param name="_parent">親オブジェクト</param>
    /// <param name="_uGui">uGui化するかどうか</param>
    /// <param name="_position">位置</param>
    /// <param name="_scale">スケール</param>
    /// <param name="_layer_id">描画優先度用レイヤーID</param>
    /// <param name="_action_id">演奏アクションインデックス</param>
    /// <param name="_play_scale">再生速度</param>
    /// <param name="_delay_time">演奏に入るまでの遅延時間（待機時間とオブジェクトは管理する必要がある）</param>
    /// <param name="_loop">繰り返し演奏</param>
    /// <param name="_play_after_destroy">演奏終了後にオブジェクトの破棄を行うかどうか</param>
    public void CreateEffectAtResourceEnemy(Action<int> _result_method, int _scene, string _name, Transform _parent, bool _uGui, Vector3 _position, Vector3 _scale, int _layer_id, int _action_id, float _play_scale, float _delay_time, bool _loop, bool _play_after_destroy)
    {
        // Same flow as CreateEffectAtResource, but with the enemy-effect prefix in front of the
        // name.
        Addressables.LoadAsset<GameObject>(RES_ENEMY_PATH + _name).Completed += _e =>
            {
                Create(_result_method, _scene, Instantiate(_e.Result), _parent, _uGui, _position, _scale, _layer_id, _action_id, _play_scale, _delay_time, _loop, _play_after_destroy);
            };
    }

    /// <summary>
    /// 生演奏処理
    /// </summary>
    /// <param name="_scene">シーン</param>
    /// <param name="_eff_object">演奏に使用するエフェクトオブジェクト</param>
    /// <param name="_parent">親オブジェクト</param>
    /// <param name="_uGui">uGui化するかどうか</param>
    /// <param name="_position">位置</param>
    /// <param name="_scale">スケール</param>
    /// <param name="_layer_id">描画優先度用レイヤーID</param>
    /// <param name="_action_id">演奏アクションインデックス</param>
    /// <param name="_play_scale">再生速度</param>
    /// <param name="_delay_time">演奏に入るまでの遅延時間（待機時間とオブジェクトは管理する必要がある）</param>
    /// <param name="_loop">繰り返し演奏</param>
    /// <param name="_play_after_destroy">演奏終了後にオブジェクトの破棄を行うかどうか</param>
    public void Create(Action<int> _result_method, int _scene, GameObject _eff_object, Transform _parent, bool _uGui, Vector3 _position, Vector3 _scale, int _layer_id, int _action_id, float _play_scale, float _delay_time, bool _loop, bool _play_after_destroy = false, bool _play_after_hide = false)
    {
        // 使用可能なオブジェクトを持っているものがないか確認する
        int used_id = -1;
        // Uses the same handle and entry search as the returning Create overload, but hands the
        // handle to _result_method instead of returning it, which suits the Addressables
        // completion callbacks.
        int used_index = -1;
        int view_size = ViewList.Count;
        int size = IndexList.Count;

        for (int i = 0; i < size; i++)
        {
            // Negative slots are free handles. Slots pointing past ViewList are skipped rather
            // than read.
            if (IndexList[i] < 0)
            {
                continue;
            }
            if (IndexList[i] >= view_size)
            {
                continue;
            }
            if (ViewList[IndexList[i]].IsView)
            {
                continue;
            }

            // 空きのある情報
            used_id = IndexList[i];
            used_index = i;
            break;
        }


        // 使用可能な情報が無かった場合
        if (used_id == -1)
        {
            // 情報を増やす
            ViewList.Add(new EffectViewCtrl(_eff_object));
            // The new entry takes the last ViewList position, and the handle is assigned further
            // down.
            used_id = ViewList.Count - 1;
            view_size = ViewList.Count;
        }
        // 使用可能な情報があった場合
        else
        {
            // 情報を上書きする
            ViewList[used_id].ViewObject = null;
            ViewList[used_id].ViewObject = _eff_object;
        }

        // データ設定
        ViewList[used_id].IsView = true;
        // オブジェクト生成
        _eff_object.transform.SetParent(_parent, false);

        // インデックス設定
        if (used_index < 0)
        {
            // The padding makes IndexList at least as long as ViewList, so the loop below can find
            // a free slot for the new entry.
            if (size < view_size)
            {
                while (IndexList.Count < view_size)
                {
                    IndexList.Add(-1);
                }
                size = IndexList.Count;
            }

            for (int i = 0; i < size; i++)
            {
                if (IndexList[i] >= 0)
                {
                    continue;
                }

                used_index = i;
                break;
            }

            //　なかった場合
            if (used_index < 0)
            {
                // If no free slot exists, one is appended.
                used_index = size;
                IndexList.Add(-1);
            }
        }

        // 位置 座標設定
        _eff_object.transform.position = _position;
        // 拡縮
        _eff_object.transform.localScale = _scale;

        // uGui化の場合
        if (_uGui)
        {
            //---VFXに対応するためにプレハブの座標を設定してから下のコンポーネント追加で座標をリセットしてプレハブの設定があわなくなったので手動で対応する---//

            // ゲームオブジェクトのPosition/Scale/Rotationを所得する
            Vector3 pos = _eff_object.transform.position;
            Vector3 scale = _eff_object.transform.localScale;
            Quaternion q = _eff_object.transform.localRotation;

            // RectTransformコンポーネントをゲームオブジェクトに追加する
            var rect_tw = _eff_object.AddComponent<RectTransform>();

            // 追加したRect TransformのPosition/Scale/Rotationを元のゲームオブジェクトの値を設定する
            rect_tw.position = pos;
            rect_tw.localScale = scale;
            rect_tw.localRotation = q;
        }

        // エフェクト専用プレハブと仮定して取得
        var ctrl = _eff_object.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // The object itself is searched when no child search result exists.
        if (ctrl == null)
        {
            ctrl = _eff_object.GetComponent<Script_SpriteStudio6_Root>();
        }

        // エフェクトのリストを設定する
        ctrl.SelfListIndex = used_index;
        // The handle-to-entry mapping must be in place before the end hook or user-data callback
        // can read it.
        IndexList[used_index] = used_id;
        // エフェクトのアルファ設定
        ctrl.AlphaCorrect = 1.0f;
        // エフェクトのアニメーションを作り直す（ロード直後に再生するとアニメーションデータに入る前に再生されるようで再生が始まらない。エフェクト用エディタソフトでは再生直後に再生されていたのだが・・・）
        ctrl.AnimationPlay();
        ctrl.AnimationStop();

        // 演奏完了
        ViewList[used_id].IsWaiting = true;
        // イベント待機用状態設定
        ViewList[used_id].IsEventWait = true;
        ViewList[used_id].IsPause = false;
        ViewList[used_id].IsPlayEnd = false;
        // ユーザーデータからコールバックで設定する値を初期化
        ViewList[used_id].user_entry_id = -1;

        // エフェクトの再生情報設定
        ctrl.FlagHideForce = true; // 非表示状態（再生開始までを非表示にする）
        ctrl.FlagAnimationStopInitial = true; // 停止状態での初期化
        ctrl.IndexAnimation = _action_id;
        ctrl.FlagPingpong = false; // 逆再生しない（BackWayはBackWardはよく使う機能のため内容がはっきりしたため設定値を確認できるように整理した。通常はこの設定値は無視していい）
        ctrl.RateSpeedInitial = _play_scale; // 再生速度の設定
        ctrl.TimesPlay = _loop ? 0 : 1; // 繰り返し回数（０は無制限）
        // A zero layer id keeps the prefab's sorting layer.
        if (_layer_id != 0)
        {
            ctrl.MeshRendererSortingLayerID = _layer_id; // レイヤーID の設定（エフェクトの優先度でオブジェクトの重なり情報が変化する。Default は ”0” になっている）
        }
        // 演奏終了時の動作割り当て
        if (_play_after_destroy)
        {
            ctrl.FunctionPlayEnd = PlayEnd; // Destroy行う
        }
        else
        {
            if (_play_after_hide)
            {
                ctrl.FunctionPlayEnd = PlayEnd_Hide_DontDestroy; // DontDestroyのみ行う
            }
            else
            {
                ctrl.FunctionPlayEnd = PlayEnd_DontDestroy; // DontDestroyのみ行う
            }
        }
        // ユーザーデータ設定
        ctrl.FunctionUserData = GetUserData;

        // ディレイ時間設定
        ViewList[used_id].DelayTime = _delay_time;
        // シーン区分設定
        ViewList[used_id].SceneKind = _scene;
        // トラッキング解除
        ViewList[used_id].TrakingRelease();

        // The handle is reported synchronously, at the end of this call.
        _result_method.Invoke(ctrl.SelfListIndex);
    }

    /// <summary>
    /// 現在のシーンのエフェクトを破棄する
    /// </summary>
    /// <param name="_sceneKind">破棄するシーン</param>
    public void DataClear(int _sceneKind)
    {
        // Destroys and removes every entry that matches _sceneKind, with the same matching rules
        // as IsCheckSceneKind, so ALL clears everything and MAP also clears talk-chara entries. It
        // then rewrites IndexList so the surviving handles point at the shifted positions.
        int size = ViewList.Count;
        RemoveIndexList.Clear();

        // Walking backward keeps the unvisited positions valid during RemoveAt. It also leaves
        // RemoveIndexList in descending order, which the remap loop relies on.
        for (int i = size - 1; i >= 0; i--)
        {
            if (ViewList[i].IsCheckSceneKind(_sceneKind))
            {
                Destroy(ViewList[i].ViewObject);
                ViewList.RemoveAt(i);
                RemoveIndexList.Add(i);
            }
        }

        // When nothing remains, every handle is dropped and numbering starts again from slot 0.
        if (ViewList.Count == 0)
        {
            IndexList.Clear();
        }
        //情報が残っている場合で削除したものがある場合
        else if (RemoveIndexList.Count > 0)
        {
            size = RemoveIndexList.Count;
            int remove_size;
            int remove_count;
            int index_size = IndexList.Count;

            // Each slot is compared with the removed positions from smallest to largest and
            // lowered by how many removed positions lie below it. Example with removed positions
            // [5,2]: a slot holding 7 drops to 5, one holding 3 drops to 2, and one holding 1
            // stays 1. A slot holding a removed position turns negative and is treated as free.
            for (int i = 0; i < index_size; i++)
            {
                remove_count = 0;
                for (remove_size = size - 1; remove_size >= 0; remove_size--)
                {
                    if (IndexList[i] < RemoveIndexList[remove_size])
                    {
                        break;
                    }
                    if (IndexList[i] == RemoveIndexList[remove_size])
                    {
                        IndexList[i] = -1;
                        break;
                    }
                    remove_count++;
                }
                IndexList[i] -= remove_count;
            }
        }
    }

    /// <summary> 再生再開 </summary>
    /// <param name="_index">識別番号</param>
    public void PlayRestart(int _index, int _scene)
    {
        // The handle is turned into a ViewList position here, and the private method receives that
        // position.
        _PlayRestart(IndexList[_index], _scene);
    }
    /// <summary>
    /// 再生再開
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _PlayRestart(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // A waiting effect has not been started yet, so it is left for PlayWaiting. Restarting
        // does not clear FlagHideForce.
        if (ViewList[_index].IsWaiting == true)
        {
            return;
        }

        ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>().AnimationPlay();
    }

    /// <summary> 待機時間の再生開始処理 </summary>
    public void PlayWaiting(int _scene)
    {
        // Loops over ViewList positions directly, so every entry of the matching scene that is
        // still waiting gets started.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _PlayWaiting(i, _scene);
        }
    }
    /// <summary> 待機時間の再生開始処理 </summary>
    /// <param name="_index">識別番号</param>
    public void PlayWaiting(int _index, int _scene)
    {
        // The handle is resolved to its entry before the shared start logic runs.
        _PlayWaiting(IndexList[_index], _scene);
    }

    /// <summary>
    /// 待機時間の再生開始処理
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _PlayWaiting(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Only waiting entries start, so a second call for the same entry does nothing.
        if (ViewList[_index].IsWaiting == false)
        {
            return;
        }

        // The flag is cleared before any delay, so a call during the delay cannot schedule a
        // second start.
        ViewList[_index].IsWaiting = false;
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();

        // ディレイ用タイマーを設定している場合はコルーチンを作成し、表示、再生処理を移す
        if (0 < ViewList[_index].DelayTime)
        {
            // The root is captured in ctrl, so the delayed lambda acts on this effect even if
            // ViewList changes in the meantime.
            StartCoroutine(Util.DelayMethodTime(ViewList[_index].DelayTime, false, () =>
            {
                // エフェクトの表示制御
                ctrl.FlagHideForce = false; // 表示状態にする（エフェクトの再生が開始される）
                ctrl.AnimationPlay(); // 再生を開始する
            }));
        }
        else
        {
            // エフェクトの表示制御
            ctrl.FlagHideForce = false; // 表示状態にする（エフェクトの再生が開始される）
            ctrl.AnimationPlay(); // 再生を開始する
        }
    }
    /// <summary> 移動値を更新して再生を開始する </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_pos">移動位置</param>
    public void PlayUpdatePosition(int _index, int _scene, Vector3 _position)
    {
        // The handle is resolved to its entry before the entry is moved and replayed.
        _PlayUpdatePosition(IndexList[_index], _scene, _position);
    }
    /// <summary>
    /// 移動値を更新して再生を開始する
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _PlayUpdatePosition(int _index, int _scene, Vector3 _position)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Only entries in use are moved. Clearing IsPlayEnd makes PlayEndCheck report false until
        // the next end hook fires.
        if (ViewList[_index].IsView == false)
        {
            return;
        }

        ViewList[_index].IsPlayEnd = false;
        ViewList[_index].ViewObject.transform.position = _position;
        ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>().AnimationPlay();
    }
    /// <summary> アニメーション変更 </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_action">アニメーションインデックス</param>
    public void ChangeAction(int _index, int _scene, int _action)
    {
        // The handle is resolved to its entry before the animation is switched.
        _ChangeAction(IndexList[_index], _scene, _action);
    }
    /// <summary>
    /// アニメーション変更
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _ChangeAction(int _index, int _scene, int _action)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }

        // Shows the effect and plays the new animation. TimesPlay, the speed and the end hook keep
        // their current values.
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();

        ViewList[_index].IsPlayEnd = false;
        ctrl.FlagHideForce = false;
        ctrl.IndexAnimation = _action;
        ctrl.AnimationPlay(); // 再生を開始する
    }
    /// <summary> アニメーション変更 </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_action">アニメーションインデックス</param>
    public void ChangeAction(int _index, int _scene, int _action, float _play_scale, bool _loop, bool _after_restore)
    {
        // The handle is resolved to its entry before the switch that can restore the old
        // animation.
        _ChangeAction(IndexList[_index], _scene, _action, _play_scale, _loop, _after_restore);
    }
    /// <summary>
    /// アニメーション変更
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _ChangeAction(int _index, int _scene, int _action, float _play_scale, bool _loop, bool _after_restore)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // エフェクトのオブジェクトを取得
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();

        // 直前の設定値を記録しておく
        ViewList[_index].PrevAnimationIndex = ctrl.IndexAnimation;
        ViewList[_index].PrevLoopState = ctrl.TimesPlay;
        // Delegate equality compares both the method and the instance, so this is true only when
        // the hook is this manager's own PlayEnd.
        ViewList[_index].PrevPlayEndDestroy = ctrl.FunctionPlayEnd == PlayEnd;

        // 新しいアニメーションに変更
        ctrl.IndexAnimation = _action;
        ctrl.TimesPlay = _loop ? 0 : 1;
        ctrl.RateSpeedInitial = _play_scale;
        // Without _after_restore the current hook stays, and the saved Prev values are not read.
        if (_after_restore)
        {
            ctrl.FunctionPlayEnd = PlayEndRestore;                  // アニメーション終了後は復帰をする
        }

        ctrl.AnimationPlay(); // 再生を開始する
    }
    /// <summary> エフェクトの再生速度の切り替え </summary>
    /// <param name="_num">エフェクト番号</param>
    /// <param name="_sceneKind">切り替えを行うシーンの種類</param>
    /// <param name="_play_scale">再生速度</param>
    public void SetPlayScale(int _index, int _sceneKind, float _play_scale)
    {
        // The handle is resolved to its entry before the speed is written.
        _SetPlayScale(IndexList[_index], _sceneKind, _play_scale);
    }
    /// <summary>
    /// エフェクトの再生速度の切り替え
    /// </summary>
    /// <param name="_sceneKind">設定状態ありのため変換済み</param>
    private void _SetPlayScale(int _index, int _sceneKind, float _play_scale)
    {
        if (!ViewList[_index].IsCheckSceneKind(_sceneKind))
        {
            return;
        }

        // エフェクトのオブジェクトを取得
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // Only RateSpeedInitial is written; the effect is not replayed.
        ctrl.RateSpeedInitial = _play_scale;
    }

    /// <summary> 開始ポーズ処理 </summary>
    public void PauseOn(int _scene)
    {
        // Walks every ViewList entry and pauses the ones matching _scene.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _PauseOn(i, _scene);
        }
    }
    /// <summary> 開始ポーズ処理 </summary>
    public void PauseOn(int _index, int _scene)
    {
        // An out-of-range handle returns quietly here, unlike most per-handle methods.
        if (_index < 0 || IndexList.Count <= _index)
        {
            return;
        }
        _PauseOn(IndexList[_index], _scene);
    }
    /// <summary>
    /// 開始ポーズ処理
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _PauseOn(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Entries that are waiting, already paused or not in use are skipped, so a pause never
        // hides an effect that has not started.
        if (ViewList[_index].IsWaiting || ViewList[_index].IsPause || !ViewList[_index].IsView)
        {
            return;
        }

        // ポーズ状態設定
        ViewList[_index].IsPause = true;

        // 表示を消す
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // Pausing both hides the effect and stops it. PauseOff reverses both steps.
        ctrl.FlagHideForce = true;

        // 再生を止める
        ctrl.AnimationStop();
    }

    /// <summary> 開始Pause解除処理 </summary>
    public void PauseOff(int _scene)
    {
        // Walks every ViewList entry and resumes the ones matching _scene.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _PauseOff(i, _scene);
        }
    }
    /// <summary> 開始Pause解除処理 </summary>
    /// <param name="_num">エフェクト番号</param>
    public void PauseOff(int _index, int _scene)
    {
        // An out-of-range handle returns quietly here.
        if (_index < 0 || IndexList.Count <= _index)
        {
            return;
        }
        _PauseOff(IndexList[_index], _scene);
    }
    /// <summary>
    /// 開始Pause解除処理
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _PauseOff(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Only entries paused by PauseOn, and not waiting, are resumed.
        if (ViewList[_index].IsWaiting || !ViewList[_index].IsPause || !ViewList[_index].IsView)
        {
            return;
        }

        // ポーズ状態解除
        ViewList[_index].IsPause = false;

        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // Resuming calls AnimationPlay again after showing the effect.
        ctrl.FlagHideForce = false;

        // 再生を開始する
        ctrl.AnimationPlay();
    }

    /// <summary> 破棄要求処理 </summary>
    /// <param name="_index">識別番号</param>
    public void RequestDestroy(int _index, int _scene)
    {
        // The handle is resolved to its entry before the destroy request.
        _RequestDestroy(IndexList[_index], _scene);
    }
    /// <summary>
    /// 破棄要求処理
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _RequestDestroy(int _index, int _scene)
    {
        // A ViewList position past the end of the list returns without effect.
        if (ViewList.Count - 1 < _index)
        {
            return;
        }
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // エフェクト再生中ではない場合
        if (!ViewList[_index].IsView && !ViewList[_index].IsWaiting)
        {
            return;
        }

        // 待機状態ではない
        ViewList[_index].IsWaiting = false;

        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();

        // The effect is hidden and limited to one more play so that it finishes. The end hook then
        // runs; PlayEnd is installed when another hook was set.
        ctrl.FlagHideForce = true;
        if (ctrl.FunctionPlayEnd != PlayEnd)
        {
            ctrl.FunctionPlayEnd = PlayEnd;
        }
        ctrl.TimesPlay = 1;
    }

    /// <summary> トラッキング設定 </summary>
    /// <param name="_traking_kind">トラッキングの種類</param>
    public void TrakingSet(int _scene, int _traking_kind)
    {
        // Walks every ViewList entry and starts tracking for each one that matches the scene and
        // is in use.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _TrakingSet(i, _scene, _traking_kind);
        }
    }
    /// <summary> トラッキング設定 </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_traking_kind">トラッキングの種類</param>
    public void TrakingSet(int _index, int _scene, int _traking_kind)
    {
        // The handle is resolved to its entry before tracking starts.
        _TrakingSet(IndexList[_index], _scene, _traking_kind);
    }
    /// <summary>
    /// トラッキング設定
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _TrakingSet(int _index, int _sceneKind, int _traking_kind)
    {
        if (!ViewList[_index].IsCheckSceneKind(_sceneKind))
        {
            return;
        }
        // Only entries in use start tracking. The offset is captured at the moment of this call.
        if (!ViewList[_index].IsView)
        {
            return;
        }
        ViewList[_index].SetTraking(_traking_kind);
    }

    /// <summary> トラッキングの解除 </summary>
    public void TrakingRelease(int _scene)
    {
        // Walks every ViewList entry and stops tracking for each one that matches _scene.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _TrakingRelease(i, _scene);
        }
    }
    /// <summary> トラッキングの解除 </summary>
    /// <param name="_index">識別番号</param>
    public void TrakingRelease(int _index, int _scene)
    {
        // The handle is resolved to its entry before tracking is released.
        _TrakingRelease(IndexList[_index], _scene);
    }
    /// <summary>
    /// トラッキングの解除
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _TrakingRelease(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Release happens whether the entry is in use or not, and it drops the target reference.
        ViewList[_index].TrakingRelease();
    }

    /// <summary> トラッキングのPauseOn </summary>
    public void TrakingPauseOn(int _scene)
    {
        // Walks every ViewList entry and pauses tracking where it is active.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _TrakingPauseOn(i, _scene);
        }
    }
    /// <summary> トラッキングのPauseOn </summary>
    /// <param name="_index">識別番号</param>
    public void TrakingPauseOn(int _index, int _scene)
    {
        // The handle is resolved to its entry before tracking is paused.
        _TrakingPauseOn(IndexList[_index], _scene);
    }
    /// <summary>
    /// トラッキングのPauseOn
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _TrakingPauseOn(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Entries that are not tracking are left alone.
        if (!ViewList[_index].IsTraking)
        {
            return;
        }
        ViewList[_index].TrakingPauseOn();
    }

    /// <summary> トラッキングのPauseOff </summary>
    public void TrakingPauseOff(int _scene)
    {
        // Walks every ViewList entry and resumes tracking where it is active.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _TrakingPauseOff(i, _scene);
        }
    }
    /// <summary> トラッキングのPauseOff </summary>
    /// <param name="_index">識別番号</param>
    public void TrakingPauseOff(int _index, int _scene)
    {
        // The handle is resolved to its entry before tracking resumes.
        _TrakingPauseOff(IndexList[_index], _scene);
    }
    /// <summary>
    /// トラッキングのPauseOff
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _TrakingPauseOff(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Only tracking entries resume, and each one looks up its target again.
        if (!ViewList[_index].IsTraking)
        {
            return;
        }
        ViewList[_index].TrakingPauseOff();
    }

    /// <summary>
    /// MonoBehaviourの関数
    /// 処理順指定つきのアップデート関数
    /// 位置更新やアニメーションの再生の後に処理を進めて因果関係を正しくする
    /// （トラッキングする座標が移動などでフレーム最後に変更される場合があるので）
    /// </summary>
    private void LateUpdate()
    {
        // Running in LateUpdate lets a target moved during Update be followed within the same
        // frame.
        int size = ViewList.Count;

        //---エフェクト実態情報分ループ---//
        for (int count = 0; count < size; count++)
        {
            // エフェクトの待機、非表示状態の場合
            if (ViewList[count].IsWaiting || !ViewList[count].IsView || ViewList[count].IsPause)
            {
                continue;
            }

            // 位置トラッキングを実行中
            if (ViewList[count].IsTraking)
            {
                // Tracking is limited to TrakingSceneKind, which Start sets to MAP and callers can
                // change.
                if (!ViewList[count].IsCheckSceneKind(TrakingSceneKind))
                {
                    continue;
                }
                ViewList[count].TrakingProc();
            }
        }
    }

    /// <summary> エフェクトのアルファ値を直接変更 </summary>
    /// <param name="_scene">アルファ値を変更するシーンの種類</param>
    /// <param name="_alpha">アルファ値(0 ~ 1.0)</param>
    public void SetAlpha(int _scene, float _alpha)
    {
        // Walks every ViewList entry and applies the alpha to each match that is in use.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _SetAlpha(i, _scene, _alpha);
        }
    }
    /// <summary> エフェクトのアルファ値を直接変更 </summary>
    /// <param name="_num">エフェクト番号</param>
    /// <param name="_alpha">アルファ値(0 ~ 1.0)</param>
    public void SetAlpha(int _index, int _scene, float _alpha)
    {
        // The handle is resolved to its entry before the alpha is applied.
        _SetAlpha(IndexList[_index], _scene, _alpha);
    }
    /// <summary>
    /// エフェクトのアルファ値を直接変更
    /// </summary>
    /// <param name="_sceneKind">設定状態ありのため変換済み</param>
    private void _SetAlpha(int _index, int _scene, float _alpha)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // Only entries in use are changed. Waiting or paused entries still pass this check.
        if (!ViewList[_index].IsView)
        {
            return;
        }

        // 変更アルファの反映
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // The value is clamped to 0..1. For example, 1.4 becomes 1.0 and -0.2 becomes 0.
        ctrl.AlphaCorrect = Mathf.Clamp01(_alpha);
        // 0.01以下は見えないものとする
        if (Mathf.Clamp01(_alpha) < 0.01f)
        {
            ctrl.FlagHideForce = true;
        }
        else
        {
            ctrl.FlagHideForce = false;
        }
    }

    /// <summary> エフェクトの色付け </summary>
    /// <param name="_scene">色付けするシーンの種類</param>
    /// <param name="_blend">色付けの種類</param>
    /// <param name="_color">色付けする色</param>
    public void ColorOn(int _scene, KindOperationBlend _blend, Color _color)
    {
        // Walks every ViewList entry and applies the color to each match that is in use.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _ColorOn(i, _scene, _blend, _color);
        }
    }
    /// <summary> エフェクトの色付け </summary>
    /// <param name="_num">エフェクト番号</param>
    /// <param name="_blend">色付けの種類</param>
    /// <param name="_color">色付けする色</param>
    public void ColorOn(int _index, int _scene, KindOperationBlend _blend, Color _color)
    {
        // The handle is resolved to its entry before the color is applied.
        _ColorOn(IndexList[_index], _scene, _blend, _color);
    }
    /// <summary>
    /// エフェクトの色付け
    /// </summary>
    /// <param name="_sceneKind">設定状態ありのため変換済み</param>
    private void _ColorOn(int _index, int _scene, KindOperationBlend _blend, Color _color)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        if (!ViewList[_index].IsView)
        {
            return;
        }

        // Releasing first keeps only one additional color on the root at a time. The new color is
        // then applied to the whole effect with the chosen blend.
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();

        // 色量の反映
        ctrl.AdditionalColorRelease(); // 既に色付けられているものがある場合は一度解除
        Library_SpriteStudio6.Control.AdditionalColor additional_color = ctrl.AdditionalColorCreate();
        additional_color.SetOverall(_blend, _color);
    }

    /// <summary> エフェクトの色付け解除 </summary>
    /// <param name="_scene">色付けをリセットするシーンの種類</param>
    public void ColorOff(int _scene)
    {
        // Walks every ViewList entry and removes the color from each match that is in use.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _ColorOff(i, _scene);
        }
    }
    /// <summary> エフェクトの色付け解除 </summary>
    /// <param name="_num">エフェクト番号</param>
    public void ColorOff(int _index, int _scene)
    {
        // The handle is resolved to its entry before the color is removed.
        _ColorOff(IndexList[_index], _scene);
    }
    /// <summary>
    /// エフェクトの色付け解除
    /// </summary>
    /// <param name="_sceneKind">設定状態ありのため変換済み</param>
    private void _ColorOff(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        if (!ViewList[_index].IsView)
        {
            return;
        }

        // This removes whatever ColorOn attached.
        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // 色相の反映
        ctrl.AdditionalColorRelease();
    }

    /// <summary> エフェクトの順番を設定 </summary>
    /// <param name="_scene">自身のシーン</param>
    /// <param name="_order">順番指定(小さい順に表示される)</param>
    public void OrderSet(int _scene, int _order)
    {
        // Walks every ViewList entry and sets the order for each match that is in use.
        int size = ViewList.Count;

        for (int i = 0; i < size; i++)
        {
            _OrderSet(i, _scene, _order);
        }
    }
    /// <summary> エフェクトの順番を設定 </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_order">順番指定(小さい順に表示される)</param>
    public void OrderSet(int _index, int _scene, int _order)
    {
        // The handle is resolved to its entry before the order is set.
        _OrderSet(IndexList[_index], _scene, _order);
    }
    /// <summary>
    /// エフェクトの順番を設定
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _OrderSet(int _index, int _scene, int _order)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        if (!ViewList[_index].IsView)
        {
            return;
        }

        // The order is scaled by 0.001 before it is passed, so order 5 gives 0.005.
        ViewList[_index].ViewObject.transform.SetPositionZ(_order * 0.001f);
    }

    /// <summary> 指定アニメーションの再生状態を確認する </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_action">アニメーションインデックス</param>
    public bool EndWaitAtAction(int _index, int _scene, int _action)
    {
        // The handle is resolved to its entry before the check.
        return _EndWaitAtAction(IndexList[_index], _scene, _action);
    }
    /// <summary>
    /// 指定アニメーションの再生状態を確認する
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private bool _EndWaitAtAction(int _index, int _scene, int _action)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return false;
        }
        if (!ViewList[_index].IsView)
        {
            return false;
        }

        var ctrl = ViewList[_index].ViewObject.GetComponentInChildren<Script_SpriteStudio6_Root>();
        // True only when the entry is in use and its current animation index equals _action. The
        // IsView check above has already passed, so the returned value is true here.
        if (ctrl.IndexAnimation == _action)
        {
            return ViewList[_index].IsView;
        }
        return false;
    }

    /// <summary> 再生終了状態の確認 </summary>
    /// <param name="_index">識別番号</param>
    public bool PlayEndCheck(int _index, int _scene)
    {
        // The handle is resolved to its entry before the check.
        return _PlayEndCheck(IndexList[_index], _scene);
    }
    /// <summary>
    /// 再生終了状態の確認
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private bool _PlayEndCheck(int _index, int _scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return false;
        }
        // Set by the end hooks. Create, PlayUpdatePosition and the first ChangeAction overload
        // clear it. PlayEndRestore does not set it, so it stays false while a restored animation
        // plays.
        return ViewList[_index].IsPlayEnd;
    }

    /// <summary> アンカー座標の取得 </summary>
    /// <param name="_index">識別番号</param>
    public Vector2 GetAnchordPosition(int _index, int _sceneKind)
    {
        // The handle is resolved to its entry before the position is read.
        return _GetAnchordPosition(IndexList[_index], _sceneKind);
    }
    /// <summary>
    /// アンカー座標の取得
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private Vector2 _GetAnchordPosition(int _index, int _sceneKind)
    {
        if (!ViewList[_index].IsCheckSceneKind(_sceneKind))
        {
            return Vector2.zero;
        }
        // The cast needs the object to carry a RectTransform, such as one created with _uGui true.
        // Otherwise it throws InvalidCastException.
        return ((RectTransform)ViewList[_index].ViewObject.transform).anchoredPosition;
    }

    /// <summary> アンカー座標の設定 </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_pos">アンカー座標</param>
    public void SetAnchordPosition(int _index, int _sceneKind, Vector2 _pos)
    {
        // The handle is resolved to its entry before the position is written.
        _SetAnchordPosition(IndexList[_index], _sceneKind, _pos);
    }
    /// <summary>
    /// アンカー座標の設定
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _SetAnchordPosition(int _index, int _sceneKind, Vector2 _pos)
    {
        // On a scene mismatch nothing changes. The cast below needs a RectTransform, as in the
        // getter.
        if (!ViewList[_index].IsCheckSceneKind(_sceneKind))
        {
            return;
        }
        ((RectTransform)ViewList[_index].ViewObject.transform).anchoredPosition = _pos;
    }

    /// <summary> エフェクトのオブジェクトを取得 </summary>
    /// <param name="_index">識別番号</param>
    public GameObject GetGameObject(int _index, int _scene)
    {
        // The handle is resolved to its entry before the object is returned.
        return _GetGameObject(IndexList[_index], _scene);
    }
    /// <summary>
    /// エフェクトのオブジェクトを取得
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private GameObject _GetGameObject(int _index, int _scene)
    {
        // Returns null when the scene kind does not match.
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return null;
        }
        return ViewList[_index].ViewObject;
    }

    /// <summary> シーン区分の変更 </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_change_scene">変更後のシーン区分</param>
    public void ChangeSceneKind(int _index, int _scene, int _change_scene)
    {
        // The handle is resolved to its entry before its kind is changed.
        _ChangeSceneKind(IndexList[_index], _scene, _change_scene);
    }
    /// <summary>
    /// シーン区分の変更
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _ChangeSceneKind(int _index, int _scene, int _change_scene)
    {
        if (!ViewList[_index].IsCheckSceneKind(_scene))
        {
            return;
        }
        // The new kind decides which later scene-filtered calls and DataClear will match this
        // entry.
        ViewList[_index].SceneKind = _change_scene;
    }

    /// <summary> レイヤー管理への登録 </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_layer_kind">レイヤーの種類</param>
    /// <param name="_priority_level">優先度</param>
    public void EntryLayerManager(int _index, int _sceneKind, int _layer_kind, int _priority_level)
    {
        // The handle is resolved to its entry before it is registered.
        _EntryLayerManager(IndexList[_index], _sceneKind, _layer_kind, _priority_level);
    }
    /// <summary>
    /// レイヤー管理への登録
    /// </summary>
    /// <param name="_index">設定状態ありのため変換済み</param>
    private void _EntryLayerManager(int _index, int _sceneKind, int _layer_kind, int _priority_level)
    {
        if (!ViewList[_index].IsCheckSceneKind(_sceneKind))
        {
            return;
        }

        // 登録済みの場合は何もしない
        var entry = ViewList[_index].ViewObject.GetComponent<Effect_ObjectLayerEntry>();
        // The component is added only once, so repeated calls keep the first layer kind and
        // priority.
        if (entry != null)
        {
            return;
        }
        entry = ViewList[_index].ViewObject.AddComponent<Effect_ObjectLayerEntry>();
        entry.EntryList((eObjectLayerKind)_layer_kind, _priority_level);
    }

    #region コルーチン(Updateメソッド内で呼ぶ)

    //----- コルーチン -----//
    public IEnumerator MovePositionAtCoroutine(int _index, int _scene_kind, Vector2 _pos, float _time)
    {
        // The handle is resolved once at the start, so the coroutine keeps moving the same
        // Transform for its whole run. The caller must run it with StartCoroutine.
        int id = IndexList[_index];

        if (!ViewList[id].IsCheckSceneKind(_scene_kind))
        {
            yield break;
        }

        // 移動を行うオブジェクトを参照
        Transform obj = ViewList[id].ViewObject.transform;

        // 開始位置保存
        Vector3 start_position = obj.position;

        // 経過時間用の計算準備
        float end_time = Time.time + _time;

        float rate;
        Vector3 position;

        // 経過時間計算のところ 移動終了を待つ
        while (true)
        {
            // Remaining time as a fraction. With _time 2 and 0.5s elapsed, (1.5/2) = 0.75 becomes
            // progress 0.25, and the object sits a quarter of the way from start to target.
            rate = Mathf.Clamp01(((end_time - Time.time) / _time));
            if (rate <= 0f)
            {
                break;
            }
            rate = 1.0f - rate;

            position.x = (_pos.x - start_position.x) * rate + start_position.x;
            position.y = (_pos.y - start_position.y) * rate + start_position.y;
            // Only x and y are interpolated, and z is read from the object on every frame.
            position.z = obj.position.z;

            obj.position = position;

            yield return null;
        }

        // After time runs out, the object is snapped to the exact target, so the last frame's
        // fraction leaves no gap.
        position.x = _pos.x;
        position.y = _pos.y;
        position.z = obj.position.z;
        obj.position = position;
    }
    /// <summary> 座標をシフトする </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_pos">シフト量</param>
    public void ShiftPosition(int _index, int _scene_kind, Vector2 _shift_pos)
    {
        // Adds the shift to the world x and y. For example, (1,2,3) shifted by (0.5,-1) becomes
        // (1.5,1,3).
        int id = IndexList[_index];

        if (!ViewList[id].IsCheckSceneKind(_scene_kind))
        {
            return;
        }
        // 座標を変更するオブジェクトを参照
        Transform obj = ViewList[id].ViewObject.transform;

        Vector3 pos = obj.position;
        pos.x += _shift_pos.x;
        pos.y += _shift_pos.y;
        obj.position = pos;
    }
    /// <summary> 座標を移動する </summary>
    /// <param name="_index">識別番号</param>
    /// <param name="_pos">移動位置</param>
    public void SetPosition(int _index, int _scene, Vector3 _pos)
    {
        // Sets the full world position, z included, unlike ShiftPosition and
        // MovePositionAtCoroutine.
        int id = IndexList[_index];
        if (!ViewList[id].IsCheckSceneKind(_scene))
        {
            return;
        }
        // 座標を変更するオブジェクトを参照
        var objTransform = ViewList[id].ViewObject.transform;
        objTransform.position = _pos;
    }
    #endregion

    #region デリゲート

    /// <summary> 演奏終了時に呼ばれるデリゲート(オブジェクトの破棄を行う) </summary>
    /// <param name="InstanceRoot"></param>
    /// <param name="ObjectControl"></param>
    /// <returns>true:演奏済み, false:演奏中</returns>
    private bool PlayEnd(Script_SpriteStudio6_Root InstanceRoot, GameObject ObjectControl /*本来は使わないが処理が必要な場合はGameObject型に変換して操作する*/)
    {
        // The local named size holds the ViewList position, found through the handle in
        // SelfListIndex.
        int size = IndexList[InstanceRoot.SelfListIndex];

        // 情報を未使用に切り替え
        ViewList[size].IsView = false; // 使われていない状態にする(※レイヤーIDで表示座標を切り替えている場合はその情報なども初期化する※)
        //現在は常に破棄するようにしているので再生終了状態は特に意味はない
        ViewList[size].IsPlayEnd = true;

        // イベント待機用に終了を通知
        ViewList[size].IsEventWait = false;

        return false; // 再生完了(破棄したら何を返しても問題ない)
    }
    /// <summary> 演奏終了時に呼ばれるデリゲート(オブジェクトの破棄を行わない) </summary>
    /// <param name="InstanceRoot"></param>
    /// <param name="ObjectControl"></param>
    /// <returns>true:演奏済み, false:演奏中</returns>
    private bool PlayEnd_DontDestroy(Script_SpriteStudio6_Root InstanceRoot, GameObject ObjectControl /*本来は使わないが処理が必要な場合はGameObject型に変換して操作する*/)
    {
        // IsView stays true, so the entry is never handed out again by Create until DataClear
        // removes it.
        int size = IndexList[InstanceRoot.SelfListIndex];

        // 再生終了状態にする
        ViewList[size].IsPlayEnd = true;

        // イベント待機用に終了を通知
        ViewList[size].IsEventWait = false;

        return true; // 再生完了(破棄しない)
    }
    /// <summary> 演奏終了時に呼ばれるデリゲート(オブジェクトの破棄を行わず非表示にする) </summary>
    /// <param name="InstanceRoot"></param>
    /// <param name="ObjectControl"></param>
    /// <returns>true:演奏済み, false:演奏中</returns>
    private bool PlayEnd_Hide_DontDestroy(Script_SpriteStudio6_Root InstanceRoot, GameObject ObjectControl /*本来は使わないが処理が必要な場合はGameObject型に変換して操作する*/)
    {
        // The ViewList position is found through the handle in SelfListIndex.
        int size = IndexList[InstanceRoot.SelfListIndex];

        // 再生終了状態にする
        ViewList[size].IsPlayEnd = true;

        // イベント待機用に終了を通知
        ViewList[size].IsEventWait = false;

        // The entry stays in use but is hidden, so ChangeAction or PlayUpdatePosition can show it
        // again.
        InstanceRoot.FlagHideForce = true;

        return true; // 再生完了(破棄しない)
    }
    /// <summary> 演奏終了時に呼ばれるデリゲート(前の状態を復帰させる) </summary>
    /// <param name="InstanceRoot"></param>
    /// <param name="ObjectControl"></param>
    /// <returns>true:演奏済み, false:演奏中</returns>
    private bool PlayEndRestore(Script_SpriteStudio6_Root InstanceRoot, GameObject ObjectControl /*本来は使わないが処理が必要な場合はGameObject型に変換して操作する*/)
    {
        // The ViewList position is found through the handle in SelfListIndex.
        int index = IndexList[InstanceRoot.SelfListIndex];

        // Returns to the animation and loop count saved by the restoring ChangeAction.
        InstanceRoot.IndexAnimation = ViewList[index].PrevAnimationIndex;
        InstanceRoot.TimesPlay = ViewList[index].PrevLoopState;
        // Any hook other than PlayEnd comes back as PlayEnd_DontDestroy, so an earlier hide hook
        // is not restored.
        if (ViewList[index].PrevPlayEndDestroy)
        {
            InstanceRoot.FunctionPlayEnd = PlayEnd;                  // フックを元に戻す
        }
        else
        {
            InstanceRoot.FunctionPlayEnd = PlayEnd_DontDestroy;      // フックを元に戻す
        }

        // The saved animation starts again right away. IsPlayEnd and IsEventWait are not touched.
        InstanceRoot.AnimationPlay();

        return true;
    }

    /// <summary>
    /// SpriteStudio6で編集上で埋め込むことが出来るユーザーデータを取得したいときは設定してください。
    /// 値の内容は編集時に設定したものが設定されます。
    /// </summary>
    /// <param name="scriptRoot">演奏を行っているオブジェクト</param>
    /// <param name="nameParts">ユーザーデータの埋め込みがされたパーツ名</param>
    /// <param name="indexParts">上のパーツオブジェクトのIndex</param>
    /// <param name="indexAnimation">ユーザーデータインデックスに依存しているデータのIndex</param>
    /// <param name="frameDecode">上のIndex単位での経過時間</param>
    /// <param name="frameKeyData">ユーザーデータのキー値データ</param>
    /// <param name="userData">ユーザープロパティ</param>
    /// <param name="flagWayBack">逆再生</param>
    private void GetUserData(Script_SpriteStudio6_Root scriptRoot, string nameParts, int indexParts, int indexAnimation, int frameDecode, int frameKeyData, ref UserData userData, bool flagWayBack)
    {
        // The entry is found through the handle in SelfListIndex. A number field selects the case;
        // without one, kind stays -1 and nothing runs.
        int index = IndexList[scriptRoot.SelfListIndex];

        // ユーザーデータの種類別処理
        int kind = -1;
        if (userData.IsNumber == true)        // 数値
        {
            kind = userData.Number;
        }

        // 文字列がデータにセットされている場合(文字列はint型変換をする)
        int param1 = -1;
        // If text is present but not an integer, TryParse sets param1 to 0, not -1.
        if (userData.IsText == true)        // 文字列
        {
            int.TryParse(userData.Text, out param1);
        }

        // 座標がデータにセットされている場合
        Vector2 param2 = Vector2.zero;
        if (userData.IsCoordinate == true)
        {
            param2 = userData.Coordinate;
        }

        // A return inside any case ends the callback when no BattleScene is found.
        switch (kind)
        {
            case USER_DATA_KIND_DAMAGE:

                // エフェクトで設定しているユーザーデータとして削除してもエラーにならないようにする
                if (ViewList[index].user_entry_kind == USER_DATA_KIND_DAMAGE)
                {
                    BattleScene battle = UserSceneManager.Instance.GetScene<BattleScene>();
                    if (battle == null)
                    {
                        return;
                    }
                    battle.NumberView_Request(ViewList[index].user_entry_id);
                }
                break;
            case USER_DATA_KIND_SE:
                //SE演奏
                SingletonMonoBehaviour<AudioManager>.Instance.SE_Play(AudioName.GetSeFileName(param1));
                break;
            case USER_DATA_KIND_SHAKE:
                //シェイク開始
                BattleScene battle_2 = UserSceneManager.Instance.GetScene<BattleScene>();
                if (battle_2 == null)
                {
                    return;
                }
                battle_2.Shake_Proc(param1);
                break;
            case USER_DATA_KIND_ZOOM_ON:
                // ピンチの開始処理

                BattleScene battle_3 = UserSceneManager.Instance.GetScene<BattleScene>();
                if (battle_3 == null)
                {
                    return;
                }

                // エフェクトオブジェクトの座標を一時的にずらして判定に使用する
                RectTransform effect = (RectTransform)ViewList[index].ViewObject.transform;
                Vector2 anchored_pos = effect.anchoredPosition;
                param2.x *= effect.localScale.x;
                param2.y *= effect.localScale.y;
                effect.anchoredPosition += param2;

                // param1 is split with 10 as the divisor, so 23 passes 2 and 3.
                battle_3.Pinchi_RequestProc(param1 / SCENE_KIND_TALK_CHARA_LEFT, param1 % SCENE_KIND_TALK_CHARA_LEFT,
                   //上記で移動した座標から制御対象の座標を取得
                   effect.position);

                effect.anchoredPosition = anchored_pos;
                break;
            case USER_DATA_KIND_ZOOM_OFF:
                // ピンチの解除処理
                BattleScene battle_4 = UserSceneManager.Instance.GetScene<BattleScene>();
                if (battle_4 == null)
                {
                    return;
                }
                // Fixed arguments are passed here, and no user-data fields are used.
                battle_4.Pinchi_RequestProc(-1, 4, Vector3.zero);
                break;
            case USER_DATA_KIND_EFFECT:
                // エフェクトで設定しているユーザーデータとして削除してもエラーにならないようにする

                // 初回起動パターン
                if (ViewList[index].user_entry_kind == USER_DATA_KIND_EFFECT)
                {
                    // 敵キャラのモーションにエフェクトが使用する名前を設定して対応
                    BattleScene battle_5 = UserSceneManager.Instance.GetScene<BattleScene>();
                    if (battle_5 == null)
                    {
                        return;
                    }
                    battle_5.EffectView_EnemyMotionPlay(ViewList[index].user_entry_id);

                }

                break;
            default:
                // 何も処理はない
                break;
        }
    }

    /// <summary>
    /// userdataからコールバック経由で呼ばれて外部の何かを動かすことを設定するまでの設定
    /// </summary>
    public void SetUserEntryID(int _index, int _scene, int _kind, int _id)
    {
        // The handle is resolved to its entry. GetUserData reads these values, and kinds other
        // than DAMAGE and EFFECT have no effect there.
        int index = IndexList[_index];

        if (!ViewList[index].IsCheckSceneKind(_scene))
        {
            return;
        }
        ViewList[index].user_entry_kind = _kind;
        ViewList[index].user_entry_id = _id;
    }

    /// <summary>
    /// ユーザーデータから始まるコールバックの入り口とするため所得用の関数を用意
    /// </summary>
    public EffectViewCtrl GetViewList(int _index)
    {
        // Returns the live entry object, so changes the caller makes to it change the manager's
        // state.
        return ViewList[IndexList[_index]];
    }

    #endregion

    #region 共通処理

    /// <summary> Debug.Logのラッパーメソッド </summary>
    /// <param name="_message">表示内容</param>
    [System.Diagnostics.Conditional("BUILD_TYPE_DEBUG")]
    private void Log(object _message)
    {
        // Because of the Conditional attribute, calls to this method are removed unless
        // BUILD_TYPE_DEBUG is defined.
        Debug.Log(_message);
    }

    #endregion
}
