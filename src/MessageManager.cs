/*
 * Shows talk-window messages through a TextTyper and places up to two character portraits, left
 * and right, as SpriteStudio effects beside the window. A caller reserves a portrait with
 * Chara_EntryData and preloads its prefab by polling Chara_EffPreLoad. SetMessage then starts
 * typing and opens the window, which consumes the entry in Chara_Show and builds the effect inside
 * the Chara_Show_Async coroutine. Create, fade and shake coroutines are tracked per slot in
 * m_chara_eff so they can be stopped and queried. When the text is done, the TextTyper calls back
 * MessageAnalyzeFinish, which either closes the window and its portraits or leaves them up, and
 * DrawMessage keeps the title and tap indicator in step.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;

using RedBlueGames.Tools.TextTyper;
using Library_SpriteStudio6;



// テキストの表示を管理する
public class MessageManager : SingletonMonoBehaviour<MessageManager>
{
    #region キャラクターエフェクト.

    /// <summary>
    /// キャラエフェクトの種類（SS6_EffectManager のシーン区分と同じ値）.
    /// </summary>
    private enum EFFECT_KIND_ID
    {
        /// <summary>
        /// Slot kinds reuse the effect manager's talk-scene constants, so m_eff_kind can be passed
        /// straight to SS6_EffectManager calls.
        /// </summary>
        EFFECT_KIND_CHARACTER_LEFT = SS6_EffectManager.SCENE_KIND_TALK_CHARA_LEFT,
        EFFECT_KIND_CHARACTER_RIGHT = SS6_EffectManager.SCENE_KIND_TALK_CHARA_RIGHT,
    }

    /// <summary>
    /// LoadDataManager.m_talk_f の列.
    /// </summary>
    private enum eTalkTable
    {
        /// <summary>
        /// Column indices into the two-dimensional float table m_talk_f, read per character id:
        /// PositionRaName feeds the portrait scale and the other two the offsets added to the guide
        /// object's anchored position.
        /// </summary>
        PositionRaName = LoadDataManager.TALK_F_SCALE,
        PositionXofs = LoadDataManager.TALK_F_POS_X,
        PositionYofs = LoadDataManager.TALK_F_POS_Y,
    }

    /// <summary>
    /// キャラエフェクト情報.
    /// </summary>
    public class cCharaEffect
    {
        /// <summary>
        /// 番号.
        /// </summary>
        public int m_eff_index;
        /// <summary>
        /// ID.
        /// </summary>
        public int m_eff_id;
        /// <summary>
        /// アクション番号.
        /// </summary>
        public int m_eff_action;
        /// <summary>
        /// エフェクトの種類.
        /// </summary>
        public int m_eff_kind;

        /// <summary>
        /// 表示コルーチン.
        /// </summary>
        public Coroutine m_create_coroutine;
        /// <summary>
        /// フェードインコルーチン.
        /// </summary>
        public Coroutine m_fade_in_coroutine;
        /// <summary>
        /// フェードアウトコルーチン.
        /// </summary>
        public Coroutine m_fade_out_coroutine;
        /// <summary>
        /// 振動コルーチン.
        /// </summary>
        public Coroutine m_shake_coroutine;

        /// <summary>
        /// Every field starts at its empty value, -1 for numbers and null for coroutine handles; an
        /// m_eff_index of -1 is how the rest of the class recognises a slot with no effect.
        /// </summary>
        public cCharaEffect()
        {
            Initialize();
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        public void Initialize()
        {
            // Unlike Reset, this also forgets all four coroutine handles.
            m_eff_index = -1;
            m_eff_id    = -1;
            m_eff_action = -1;
            m_eff_kind = -1;

            m_create_coroutine   = null;
            m_fade_in_coroutine  = null;
            m_fade_out_coroutine = null;
            m_shake_coroutine    = null;
        }

        /// <summary>
        /// リセット処理.
        /// </summary>
        public void Reset()
        {
            // Only the ids are cleared; the handles stay, so a coroutine that is still running can
            // null its own field when it ends, as Chara_FadeOut does right after calling Reset.
            m_eff_index = -1;
            m_eff_id = -1;
            m_eff_action = -1;
            m_eff_kind = -1;

            //Coroutineは解除しないで終了させる
            //停止処理をするのはアウトポイントの処理のみ
        }
    }

    #endregion


    #region キャラクター管理.
    /// <summary>
    /// エフェクトの表示座標.
    /// </summary>
    const int CHARA_LEFT = 0;
    /// <summary>
    /// エフェクトの表示座標.
    /// </summary>
    const int CHARA_RIGHT = 1;
    /// <summary>
    /// キャラクター管理.
    /// </summary>
    const int CHARA_MAX_LENGTH = 2;
    /// <summary>
    /// キャラの大きさ調整.
    /// </summary>
    const float CHARA_SCALE = 0.003f;
    /// <summary>
    /// セーフエリアの座標補正値.
    /// </summary>
    const float CHARA_SAFE_AREA_COR_X = 180.0f;
    /// <summary>
    /// キャラクター情報.
    /// </summary>
    cCharaEffect[] m_chara_eff;
    /// <summary>
    /// エントリーフラグ.
    /// </summary>
    bool m_chara_entry = false;
    /// <summary>
    /// 表示予定のキャラID.
    /// </summary>
    int m_chara_id;
    /// <summary>
    /// 表示予定のキャラの表示位置.
    /// </summary>
    int m_chara_pos;
    /// <summary>
    /// 表示予約のキャラの表情.
    /// </summary>
    int m_chara_action;

    /// <summary>
    /// キャラエフェクト生成済みフラグ.
    /// </summary>
    bool m_chara_eff_created = false;
    /// <summary>
    /// キャラエフェクト生成の開始フラグ.
    /// </summary>
    bool m_chara_eff_create_start = false;
    /// <summary>
    /// キャラエフェクトオブジェクト参照.
    /// </summary>
    GameObject m_chara_eff_obj = null;


    /// <summary>
    /// Charaの初期化処理.
    /// </summary>
    private void Chara_Initialize()
    {
        // Allocates the two slots that CHARA_LEFT and CHARA_RIGHT index into, then clears any
        // pending entry and the preload state.
        m_chara_eff = new cCharaEffect[CHARA_MAX_LENGTH];
        for (int i = 0; i < CHARA_MAX_LENGTH; ++i)
        {
            m_chara_eff[i] = new cCharaEffect();
            m_chara_eff[i].Initialize();
        }

        m_chara_entry = false;
        m_chara_id = -1;
        m_chara_pos = -1;
        m_chara_action = -1;

        // Starting with the preload flags cleared lets the first Chara_EffPreLoad call begin a
        // load.
        Chara_EffPreLoaf_Reset();
    }

    /// <summary>
    /// Charaの終了処理.
    /// </summary>
    private void Chara_Destroy()
    {
        for (int i = 0; i < CHARA_MAX_LENGTH; ++i)
        {
            // Called from OnDestroy so no tracked coroutine of either slot keeps running.
            Chara_StopAllCoroutine(i);
        }
    }

    /// <summary>
    /// エフェクトの準備が済んでいるかチェック.
    /// </summary>
    /// <returns>準備が済んだらfalse</returns>
    public bool Chara_CheckEffLoading()
    {
        // True from the moment Chara_EffPreLoad starts a load until Chara_EffPreLoaf_Reset, which
        // runs after the effect is created or when a message finishes with a clear.
        return m_chara_eff_create_start;
    }

    /// <summary>
    /// キャラエフェクト事前ロード情報リセット.
    /// </summary>
    private void Chara_EffPreLoaf_Reset()
    {
        //生成済みフラグ
        m_chara_eff_created = false;

        //生成開始フラグ
        m_chara_eff_create_start = false;

        //破棄処理はロード側に任せる
        m_chara_eff_obj = null;
    }

    /// <summary>
    /// キャラエフェクトを事前にロード.
    /// </summary>
    /// <returns>生成中ならばtrue.</returns>
    public bool Chara_EffPreLoad(string _eff_name, int _id, int _pos)
    {
        //生成済みならば終了
        if (m_chara_eff_created) return false;

        //生成中ならば終了
        if (m_chara_eff_create_start)
        {
            //生成終了をチェックして終了
            if (m_chara_eff_obj != null)
            {
                // The load callback has filled m_chara_eff_obj, so the preload counts as done;
                // later calls return false at once until the preload state is reset.
                m_chara_eff_created = true;
                return false; //終了したらfalseにして終了
            }

            //生成中は通す
            return true;
        }

        // Polled by the caller: true means keep waiting. If the target slot already shows the same
        // table id, no load is started, because Chara_Show_Async will only recolour or change the
        // action of the effect that is already there.
        if (m_chara_eff[_pos].m_eff_index >= 0)
        {
            //同じデータならば無視して終了
            if (m_chara_eff[_pos].m_eff_id == _id)
            {
                return false;
            }
        }

        //========================
        //生成開始
        //生成中フラグオン
        m_chara_eff_create_start = true;
        // Only the prefab is loaded and kept; Chara_Show_Async instantiates it later when the
        // window opens.
        string path = SingletonMonoBehaviour<SS6_EffectManager>.Instance.GetLoadPath_AtChara(_eff_name);
        // The completion callback fires asynchronously. Until it does, m_chara_eff_obj stays null
        // and repeated calls keep returning true.
        Addressables.LoadAsset<GameObject>(path).Completed += (IAsyncOperation<GameObject> _e) =>
        {
            //生成されたオブジェクトを参照して保持
            m_chara_eff_obj = _e.Result;
        };

        // Over a series of polls the result is true while loading, then false once done, when
        // already done, or when skipped for a same-id slot.
        return true;
    }

    /// <summary>
    /// エフェクト情報をリセット.
    /// </summary>
    /// <param name="_index">キャラの配列番号.</param>
    private void Chara_ResetAtPos(int _index)
    {
        // Clears only the ids of the slot; its coroutines keep running.
        m_chara_eff[_index].Reset();
    }

    /// <summary>
    /// 全コルーチン停止.
    /// </summary>
    private void Chara_StopAllCoroutine(int _index)
    {
        // Stops all four tracked coroutine kinds for one slot. Each helper checks for null first,
        // so a slot with nothing running is handled.
        Chara_StopCreateCoroutine(_index);
        Chara_StopFadeInCoroutine(_index);
        Chara_StopFadeOutCoroutine(_index);
        Chara_StopShakeCoroutine(_index);
    }

    /// <summary>
    /// 全生成コルーチン停止.
    /// </summary>
    private void Chara_StopCreateCoroutine(int _index)
    {
        // StopCoroutine ends the coroutine without running its remaining lines, so the handle is
        // nulled here; a stale handle would make Chara_CheckNowProc report the slot as busy.
        if (m_chara_eff[_index].m_create_coroutine != null)
        {
            StopCoroutine(m_chara_eff[_index].m_create_coroutine);
            m_chara_eff[_index].m_create_coroutine = null;
        }
    }

    /// <summary>
    /// フェードインコルーチン停止.
    /// </summary>
    private void Chara_StopFadeInCoroutine(int _index)
    {
        if (m_chara_eff[_index].m_fade_in_coroutine != null)
        {
            StopCoroutine(m_chara_eff[_index].m_fade_in_coroutine);
            m_chara_eff[_index].m_fade_in_coroutine = null;
        }
    }

    /// <summary>
    /// フェードアウトコルーチン停止.
    /// </summary>
    private void Chara_StopFadeOutCoroutine(int _index)
    {
        if (m_chara_eff[_index].m_fade_out_coroutine != null)
        {
            StopCoroutine(m_chara_eff[_index].m_fade_out_coroutine);
            m_chara_eff[_index].m_fade_out_coroutine = null;
        }
    }

    /// <summary>
    /// 振動コルーチン停止.
    /// </summary>
    private void Chara_StopShakeCoroutine(int _index)
    {
        if (m_chara_eff[_index].m_shake_coroutine != null)
        {
            StopCoroutine(m_chara_eff[_index].m_shake_coroutine);
            m_chara_eff[_index].m_shake_coroutine = null;
        }
    }

    /// <summary>
    /// エントリーコマンド.
    /// </summary>
    /// <param name="_id">テーブルのID.</param>
    /// <param name="_pos">表示予定位置.</param>
    /// <param name="_action">アクション番号.</param>
    public void Chara_EntryData(int _id, int _pos, int _action)
    {
        //エントリーフラグをオン
        m_chara_entry = true;

        //データ格納
        m_chara_id = _id;
        // The entry is only stored; nothing appears until Window_SetActive(true) runs Chara_Show.
        // A second entry before that overwrites this one.
        m_chara_pos = _pos;
        m_chara_action = _action;
    }

    /// <summary>
    /// キャラクターを非表示にする.
    /// </summary>
    public void Chara_Hide()
    {
        // Each slot holding an effect has its coroutines stopped and then fades out over
        // m_charaFadeTime with destruction; slots whose index is below 0 are skipped.
        SS6_EffectManager eff = SingletonMonoBehaviour<SS6_EffectManager>.Instance;

        //全キャラに対して
        for (int i = 0; i < CHARA_MAX_LENGTH; ++i)
        {
            //未作成
            if (m_chara_eff[i].m_eff_index < 0) continue;

            //全コルーチン停止
            Chara_StopAllCoroutine(i);

            //フェードアウトコルーチン開始
            m_chara_eff[i].m_fade_out_coroutine = StartCoroutine(Chara_FadeOut(i, SelfData.m_charaFadeTime, true));
        }
    }

    /// <summary>
    /// キャラクター表示.
    /// </summary>
    private void Chara_Show()
    {
        //エントリーされていなければ処理しない
        if (!m_chara_entry) return;
        // Clearing the flag first means each entry is shown at most once, even if the window is
        // opened again. The opposite slot is then handled: if it shows the same character id, that
        // copy fades out and is destroyed, so one character never stands on both sides. Example:
        // id 3 on the left and an entry of id 3 at CHARA_RIGHT makes the left copy fade out. Any
        // other character there is dimmed with m_charaDarkColor instead.
        m_chara_entry = false;

        //非同期処理でエフェクトを生成する
        {
            //全コルーチン停止
            Chara_StopAllCoroutine(m_chara_pos);

            //非同期でキャラクターを生成開始
            m_chara_eff[m_chara_pos].m_create_coroutine = StartCoroutine(Chara_Show_Async(m_chara_id, m_chara_action, m_chara_pos));

            //表示予定キャラと反対のキャラが出ていたらフェードアウト
            int pos = (m_chara_pos == CHARA_LEFT) ? (CHARA_RIGHT) : (CHARA_LEFT);

            //反対のキャラがいたら
            if (m_chara_eff[pos].m_eff_id >= 0)
            {
                //同じキャラならばフェードアウト
                if (m_chara_eff[pos].m_eff_id == m_chara_id)
                {
                    //コルーチンをすべて止める
                    Chara_StopAllCoroutine(pos);

                    //フェードアウトさせる
                    m_chara_eff[pos].m_fade_out_coroutine = StartCoroutine(Chara_FadeOut(pos, SelfData.m_charaFadeTime, true));
                }
                else
                {
                    //反対のキャラを暗転させる
                    SingletonMonoBehaviour<SS6_EffectManager>.Instance.ColorOn(m_chara_eff[pos].m_eff_index, m_chara_eff[pos].m_eff_kind, KindOperationBlend.MIX, SelfData.m_charaDarkColor);
                }
            }
        }
    }

    /// <summary>
    /// キャラクター表示async.
    /// </summary>
    private IEnumerator Chara_Show_Async(int _id, int _ac, int _pos)
    {
        //今出ているキャラがいたら
        bool other_eff_active = m_chara_eff[_pos].m_eff_index >= 0 && !(m_chara_eff[_pos].m_eff_id == _id);

        //今出ているキャラが表示予定とは別ならばフェードアウトしておく
        if (other_eff_active)
        {
            //フェードが終わるまで待つ
            IEnumerator out_progress = Chara_FadeOut(_pos, SelfData.m_charaFadeTime, true);
            while (out_progress.MoveNext()) yield return null;
        }

        //エフェクト制御の取得
        SS6_EffectManager eff = SingletonMonoBehaviour<SS6_EffectManager>.Instance;

        //生成されていなければ生成
        if (m_chara_eff[_pos].m_eff_index == -1)
        {
            //テーブル参照
            LoadDataManager load = SingletonMonoBehaviour<LoadDataManager>.Instance;

            //パラメータ設定
            Transform parent = null;
            // This branch is reached only for an empty slot. Either the slot was empty already, or
            // the different character there was faded out above, and its Reset set the index back
            // to -1. A slot already showing the same id goes to the else branch.
            Vector3 point = Vector3.zero;
            Vector3 scale = Vector3.zero;
            string gameobject_tag_path = string.Empty;
            // anim_speed is the portrait's base scale, CHARA_SCALE times the table value; for
            // example, a table value of 100 gives 0.3.
            float anim_speed = CHARA_SCALE * load.m_talk_f[_id, (int)eTalkTable.PositionRaName];
            float scale_cor = 1.0f;
            if(_pos == CHARA_LEFT)
            {
                parent = GameObject.FindGameObjectWithTag("UIs/Talk/Guid_Left").transform;
                // A negative X scale mirrors the left portrait, since Create reads the sign of X
                // as flip information.
                scale = new Vector3(-anim_speed, anim_speed, 1.0f);
                m_chara_eff[_pos].m_eff_kind = (int)EFFECT_KIND_ID.EFFECT_KIND_CHARACTER_LEFT;
                gameobject_tag_path = "Map/Guide/Talk_Chara_Left";
            }
            else if(_pos == CHARA_RIGHT)
            {
                parent = GameObject.FindGameObjectWithTag("UIs/Talk/Guid_Right").transform;
                scale = new Vector3(anim_speed, anim_speed, 1.0f);
                m_chara_eff[_pos].m_eff_kind = (int)EFFECT_KIND_ID.EFFECT_KIND_CHARACTER_RIGHT;
                gameobject_tag_path = "Map/Guide/Talk_Chara_Right";
                // scale_cor of -1 mirrors both the table's X offset and the safe-area shift for
                // the right side, so the two sides move symmetrically.
                scale_cor = -1.0f;
            }

            //位置補正
            RectTransform gameobject = (RectTransform)GameObject.FindGameObjectWithTag(gameobject_tag_path).transform;
            // The offset is applied to the guide RectTransform only for a moment: its world
            // position is read into point, then the offset is removed again. This turns an
            // anchored-position offset into a world position without moving the guide for good.
            Vector2 ofs_pos = new Vector2(
                load.m_talk_f[_id, (int)eTalkTable.PositionXofs] * scale_cor,
                load.m_talk_f[_id, (int)eTalkTable.PositionYofs]);
            //iphoneXならば補正処理
            if (Util.CheckiPhoneX())
            {
                // On iPhone X the portrait is shifted by a further 180: +X on the left, -X on the
                // right.
                ofs_pos.x += CHARA_SAFE_AREA_COR_X * scale_cor;
            }
            //オブジェクトの位置に補正値を設定する
            gameobject.anchoredPosition = new Vector2(
                gameobject.anchoredPosition.x + ofs_pos.x,
                gameobject.anchoredPosition.y + ofs_pos.y);
            //現在の座標を記録
            point = gameobject.position;
            //記録後に補正値は元に戻す
            gameobject.anchoredPosition = new Vector2(
                gameobject.anchoredPosition.x - ofs_pos.x,
                gameobject.anchoredPosition.y - ofs_pos.y);


            //表示割合を調べて表示倍率を補正.
            float now_w = Util.GetPlayDisplaySizeW();
            float now_h = Util.GetPlayDisplaySizeH();
            float support_w = 1920.0f;
            float support_h = 1080.0f;
            // The larger of the width and height ratios against 1920x1080 divides the scale. For
            // example, a 2560x1440 display gives max(1.333, 1.333) = 1.333, so a scale of 0.3
            // becomes 0.225; a smaller display gives a ratio below 1 and enlarges the portrait.
            float support_mag = Mathf.Max(now_w/support_w, now_h/support_h);
            scale.x /= support_mag;
            scale.y /= support_mag;


            //アニメーションパラメータ
            point.z = -1.5f;

            //IDを記録して生成.
            m_chara_eff[_pos].m_eff_id     = _id;
            // Id and action are recorded so that the else branch and Chara_Show can compare later
            // requests against them.
            m_chara_eff[_pos].m_eff_action = _ac;
            // Instantiates the prefab stored by Chara_EffPreLoad, so m_chara_eff_obj must already
            // hold it; the preload has to have finished before the window opens. The returned
            // index is what every later effect-manager call for this slot uses.
            m_chara_eff[_pos].m_eff_index = eff.Create(
                m_chara_eff[_pos].m_eff_kind,       // 登録エフェクト種類.
                Instantiate(m_chara_eff_obj),       // ゲームオブジェクト.
                parent,                             // 親とするゲームオブジェクト（シーン直下の場合、null）.
                true,                               // 登録エフェクトのシーン内破棄時破棄フラグ.
                point,
                scale,                              // エフェクトの位置，及び，拡大・縮小率（X方向倍率は，左右（表裏）反転情報として使うこと！）.
                0,                                  //パーツカラーインデックス.
                _ac,                                // 再生アニメーション番号.
                1.0f,                               // 再生速度（1.0fが通常速度．100％）.
                0.0f,                               // エフェクトの回転角（XY平面，Z軸周り，deg）.
                true,                               // ループ再生フラグ.
                true,                                // エフェクト固有の深度の無効化フラグ（正しくない設定の場合、エフェクトは破棄される）.
                false                               //3Dフラグ(静的なので3Dフラグが不必要)
            );
            // The effect is played, given tracking order 0, forced to alpha 0 and then faded in by
            // its own coroutine, so it appears over m_charaFadeTime instead of popping in.
            // Afterwards the preload flags are cleared so the next Chara_EffPreLoad starts a fresh
            // load.
            eff.PlayWaiting(m_chara_eff[_pos].m_eff_index, m_chara_eff[_pos].m_eff_kind);
            
            //表示順を設定する
            eff.TrakingSet(m_chara_eff[_pos].m_eff_index, m_chara_eff[_pos].m_eff_kind, 0);

            //表示を切る
            eff.SetAlpha(m_chara_eff[_pos].m_eff_index, m_chara_eff[_pos].m_eff_kind, 0.0f);

            //フェードインのコルーチン開始
            m_chara_eff[_pos].m_fade_in_coroutine = StartCoroutine(Chara_FadeIn(_pos, SelfData.m_charaFadeTime));

            //生成情報をクリア
            Chara_EffPreLoaf_Reset();
        }
        else
        {
            //「キャラに集中して」の状態を消す.
            eff.ColorOff(m_chara_eff[_pos].m_eff_index, m_chara_eff[_pos].m_eff_kind);

            //モーションが違う場合は差し替え
            if(m_chara_eff[_pos].m_eff_action != _ac)
            {
                // The same character is already in the slot. ColorOff removes any dimming applied
                // while the other side spoke, and the animation changes only when the action
                // number differs.
                m_chara_eff[_pos].m_eff_action = _ac;
                eff.ChangeAction(m_chara_eff[_pos].m_eff_index, m_chara_eff[_pos].m_eff_kind, m_chara_eff[_pos].m_eff_action, 1.0f, true, false);
            }
        }

        //コルーチンを終了
        m_chara_eff[_pos].m_create_coroutine = null;
    }

    /// <summary>
    /// キャラクターフェードイン.
    /// </summary>
    /// <param name="_index">キャラの配列番号.</param>
    /// <param name="_time">処理時間.</param>
    /// <returns>none</returns>
    private IEnumerator Chara_FadeIn(int _index, float _time)
    {
        SS6_EffectManager eff = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
        int eff_index = m_chara_eff[_index].m_eff_index;
        int eff_kind = m_chara_eff[_index].m_eff_kind;

        //エフェクトが生成されていなければ終了
        if (eff_index == -1)
        {
            // A slot without an effect has nothing to fade.
            yield break;
        }

        //フェードイン処理
        if (_time > 0.0f)
        {
            float end_time = Time.time + _time;
            while (true)
            {
                // rate runs from 1 down to 0 over _time seconds and alpha is 1 - rate. For
                // example, with _time 0.1, after 0.025 s rate is 0.75 and alpha is 0.25. A _time
                // of 0 or less skips the loop and goes straight to full alpha.
                float rate = Mathf.Clamp01((end_time - Time.time) / _time);
                if (rate <= 0.0f)
                {
                    break;
                }
                {
                    eff.SetAlpha(eff_index, eff_kind, 1.0f - rate);
                }
                yield return null;
            }
        }

        //最終値に補正
        eff.SetAlpha(eff_index, eff_kind, 1.0f);

        //終了
        m_chara_eff[_index].m_fade_in_coroutine = null;
    }

    /// <summary>
    /// キャラクターフェードアウト.
    /// </summary>
    /// <param name="_index">キャラの配列番号.</param>
    /// <param name="_time">処理時間.</param>
    /// <returns>none</returns>
    private IEnumerator Chara_FadeOut(int _index, float _time, bool _after_destroy)
    {
        SS6_EffectManager eff = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
        int eff_index = m_chara_eff[_index].m_eff_index;
        int eff_kind = m_chara_eff[_index].m_eff_kind;

        //エフェクトが生成されていなければ終了
        if (eff_index == -1)
        {
            // A slot without an effect has nothing to fade or destroy.
            yield break;
        }

        //フェードアウト処理
        bool dark_on = true;
        if (_time > 0.0f)
        {
            float end_time = Time.time + _time;
            while (true)
            {
                // Alpha follows rate itself, falling from 1 to 0. When the effect is to be
                // destroyed, the dark colour is applied once as soon as rate reaches 0.75, that
                // is, after the first quarter of _time.
                float rate = Mathf.Clamp01((end_time - Time.time) / _time);
                if (rate <= 0.0f)
                {
                    break;
                }
                {
                    //暗転を入れる
                    if (dark_on && _after_destroy)
                    {
                        //25%以下
                        if (rate <= 0.75f)
                        {
                            //暗転を行うフラグをリセット
                            dark_on = false;

                            //暗転を行って色の演出を行う
                            eff.ColorOn(eff_index, eff_kind, KindOperationBlend.MIX, SelfData.m_charaDarkColor);
                        }
                    }

                    //フェード
                    eff.SetAlpha(eff_index, eff_kind, rate);
                }
                yield return null;
            }
        }

        //最終設定
        eff.SetAlpha(eff_index, eff_kind, 0.0f);

        //エフェクトの消去処理を行う場合は消去
        if (_after_destroy)
        {
            // With _after_destroy set, the effect is untracked and its data cleared, and Reset
            // puts the slot index back to -1 so the slot counts as empty. Without it, the effect
            // stays at alpha 0 and can be faded in again.
            eff.TrakingRelease(eff_index, eff_kind);
            eff.DataClear(eff_kind);
            m_chara_eff[_index].Reset();
        }

        //終了
        m_chara_eff[_index].m_fade_out_coroutine = null;
    }

    /// <summary>
    /// キャラクター制御を行っているかチェック.
    /// </summary>
    /// <param name="_pos">チェックするキャラクター位置、-1の場合は全体.</param>
    /// <returns>一つでも動いていたらtrue</returns>
    public bool Chara_CheckNowProc(int _pos)
    {
        // A _pos of -1 checks both slots; any other value checks only that index. A slot is busy
        // while it has a create, fade-in or fade-out coroutine; shake coroutines are not counted,
        // and slots whose index is still -1 are skipped.
        bool all_flag = (_pos == -1);
        for (int i = 0; i < CHARA_MAX_LENGTH; ++i)
        {
            //チェックフラグがfalseならば無視
            if ((!all_flag) && (_pos != i))
            {
                continue;
            }

            //エフェクトが未生成ならば無視
            if (m_chara_eff[i].m_eff_index == -1)
            {
                continue;
            }

            //生成中
            if (m_chara_eff[i].m_create_coroutine != null)
            {
                //戻す
                return true;
            }

            //フェードイン中
            if (m_chara_eff[i].m_fade_in_coroutine != null)
            {
                //戻す
                return true;
            }

            //フェードアウト中
            if (m_chara_eff[i].m_fade_out_coroutine != null)
            {
                //戻す
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// キャラクターのフェードを行う（強制）
    /// </summary>
    /// <param name="_active">trueならばフェードイン、falseならばフェードアウト.</param>
    /// <param name="_pos">キャラクターの番号.</param>
    /// <param name="_time">処理時間.</param>
    public void Chara_Fade(bool _active, int _pos, float _time)
    {
        // Forced fade of existing effects only; a _pos of -1 means both slots. The fade-out here
        // passes _after_destroy as false, so effects survive without dimming.
        // Window_SetActive_CharaFade uses this to fade the portraits together with the window.
        bool all_flag = (_pos == -1);
        for (int i = 0; i < CHARA_MAX_LENGTH; ++i)
        {
            //チェックフラグがfalseならば無視
            if ((!all_flag) && (_pos != i))
            {
                continue;
            }

            //エフェクトが未生成ならば無視
            if (m_chara_eff[i].m_eff_index == -1)
            {
                continue;
            }

            //フラグの状態でどちらかのコルーチンを起こす
            if (_active)
            {
                m_chara_eff[i].m_fade_in_coroutine = StartCoroutine(Chara_FadeIn(i, _time));
            }
            else
            {
                m_chara_eff[i].m_fade_out_coroutine = StartCoroutine(Chara_FadeOut(i, _time, false));
            }
        }
    }

    /// <summary>
    /// キャラクターの振動を開始する.
    /// </summary>
    /// <param name="_pos">振動するキャラクター位置、-1の場合は全体.</param>
    /// <param name="_time">振動処理の時間.</param>
    public void Chara_Shake(int _pos, float _time)
    {
        // A _pos of -1 shakes both slots. Any shake already running in a slot is stopped first, so
        // each slot has at most one.
        bool all_flag = (_pos == -1);
        for (int i = 0; i < CHARA_MAX_LENGTH; ++i)
        {
            //チェックフラグがfalseならば無視
            if ((!all_flag) && (_pos != i))
            {
                continue;
            }

            //エフェクトが未生成ならば無視
            if (m_chara_eff[i].m_eff_index == -1)
            {
                continue;
            }

            //コルーチン生成
            Chara_StopShakeCoroutine(i);
            m_chara_eff[i].m_shake_coroutine = StartCoroutine(Chara_Proc_Shake(i, _time));
        }
    }

    /// <summary>
    /// キャラクターを振動させる
    /// </summary>
    /// <param name="_pos">キャラクターの配列番号.</param>
    /// <param name="_time">処理時間.</param>
    /// <returns>none</returns>
    private IEnumerator Chara_Proc_Shake(int _pos, float _time)
    {
        SS6_EffectManager eff = SingletonMonoBehaviour<SS6_EffectManager>.Instance;
        int index = m_chara_eff[_pos].m_eff_index;
        int kind = m_chara_eff[_pos].m_eff_kind;

        //座標を取得しておく
        Vector2 start_pos = eff.GetAnchordPosition(index, kind);
        // The start position is read once and restored at the end, so the shake leaves the
        // portrait where it began; a _time of 0 or less only restores it.
        Vector2 add_pos = Vector2.zero;

        //処理時間が0なら終了
        if (_time > 0.0f)
        {
            float end_time = Time.time + _time;
            while (true)
            {
                float rate = Mathf.Clamp01((end_time - Time.time) / _time);
                if (rate <= 0.0f)
                {
                    break;
                }
                {
                    //顔の位置を移動させる
                    add_pos.x = 0.05f * SelfData.m_charaShakeCurve.Evaluate(rate);
                    eff.SetAnchordPosition(index, kind, start_pos + add_pos);
                }
                yield return null;
            }
        }

        //開始座標にキャラクターを戻す
        eff.SetAnchordPosition(index, kind, start_pos);

        //コルーチン停止
        m_chara_eff[_pos].m_shake_coroutine = null;
    }

    #endregion


    /// <summary>
    /// 名前.
    /// </summary>
    private Text m_title;
    /// <summary>
    /// メッセージ
    /// </summary>
    private Text m_message;
    /// <summary>
    /// 入力待ち表示イメージ.
    /// </summary>
    private Image m_tap_image;
    /// <summary>
    /// Textを1文字ずつ表示するScript.
    /// </summary>
    private TextTyper m_text_Typer;
    /// <summary>
    /// Tuning values such as fade times, dark colour and shake curve, loaded in Awake from the
    /// scriptable object list.
    /// </summary>
    private MessageManagerObject SelfData;

    /// <summary>
    /// Title requested by SetMessage; DrawMessage copies it into m_title only when it differs from
    /// m_str_titlePrev, the title written last.
    /// </summary>
    private string m_str_title;
    private string m_str_titlePrev;
    /// <summary>
    /// True from SetMessage until MessageAnalyzeFinish; CheckActive and CheckPlayerStop read it.
    /// </summary>
    private bool m_isActive;
    private bool m_nowTalking;
    /// <summary>
    /// One-shot flag raised by SetMessage and consumed by IsTalkStart.
    /// </summary>
    private bool m_nowStartTalking;
    /// <summary>
    /// m_isDraw says whether the window should be shown. m_IsDrawPrev remembers the state
    /// DrawMessage last acted on, so the closing step runs once, on the change from true to false.
    /// </summary>
    private bool m_isDraw;
    private bool m_IsDrawPrev;

    private bool            m_tapImageShow;
    /// <summary>
    /// Time at which the current phase of the tap indicator's pulse ends.
    /// </summary>
    private float           m_tapImageTime;
    /// <summary>
    /// Fade direction of the pulse: false fades from opaque to clear, true fades back to opaque.
    /// </summary>
    private bool            m_tapImageFadeReverse = true;


    //文章解析の終了と同期かをとるためのフラグ（同期フラグが残ってしまうため）
    private bool m_need_clear = false;



    private void Awake()
    {
		// The singleton check, the tuning data and Initialize all run here, and the character
		// slots must exist before any public call touches m_chara_eff.
		CheckInstance ();

        // リストから作成
        var list = Util.GetScriptableObjectList();

        //データ
        SelfData = list.GetData<MessageManagerObject>();

        Initialize();
    }

    private void OnDestroy()
    {
        // Stops every character coroutine so none outlives this object.
        Chara_Destroy();
    }

    /// <summary>
    /// Resets the talk flags and builds the character slots; called from Awake.
    /// </summary>
    private void Initialize()
    {
        m_isActive = false;
        m_need_clear = false;
        m_str_title = string.Empty;
        m_str_titlePrev = string.Empty;
        m_nowTalking = false;
        m_nowStartTalking = false;

        Chara_Initialize();
    }

    public void SetMessage(string _title, string _message)
    {
        // UI references and the TextTyper are fetched on first use.
        CheckTextCtrlAlive();

        m_str_title = _title;
        // Typing starts here; the TextTyper calls MessageAnalyzeFinish when it completes.
        m_text_Typer.TypeText(_message, -1.0f);

        m_isDraw = true;
        m_IsDrawPrev = true;

        // Clearing also empties m_str_titlePrev, so the next DrawMessage writes the new title even
        // when it equals the old one.
        ClearMessage(true);

        m_isActive = true;
        m_nowStartTalking = true;

        // Arms MessageAnalyzeFinish; without this flag the callback returns without doing
        // anything.
        m_need_clear = true;

        //タップ表示をオフにする
        Tap_SetActive(false);

        //窓を出す（キャラの表示も開始）
        Window_SetActive(true, false);
    }

    public void CheckTextCtrlAlive()
    {
        // Only the title and message Text are checked; when both exist, the cached TextTyper and
        // tap image are reused as they are.
        if (m_title != null && m_message != null)
        {
            return;
        }

        // Fetches the Text and Image references through UIManager, then finds the TextTyper by
        // tag. Its completion and tap-wait callbacks are hooked to this class, so typing drives
        // both the tap indicator and the end-of-message handling.
        UIManager.Instance.Talk_GetTextCtrl(ref m_title, ref m_message, ref m_tap_image);

        m_text_Typer = GameObject.FindGameObjectWithTag("UIs/Talk/TextTyper").GetComponent<TextTyper>();
        m_text_Typer.Initialize( m_message, 3, false, 0.0f);
        m_text_Typer.PrintCompleted = MessageAnalyzeFinish;
        m_text_Typer.TapWaitImageSetActive = Tap_SetActive;
    }

    public void ClearMessage(bool _isMakeNext)
    {
        CleanText();
        m_str_titlePrev = string.Empty;
    }

    public void CleanText()
    {
        // m_title and m_message must already have been set by CheckTextCtrlAlive.
        m_title.text = string.Empty;
        m_message.text = string.Empty;
    }

    /// <summary>
    /// メッセージがアクティブか.
    /// </summary>
    /// <returns></returns>
    public bool CheckActive()
    {
        return m_isActive;
    }

    /// <summary>
    /// プレイヤー操作を固定してもよいか（戦闘中・遷移中・メッセージ中）
    /// </summary>
    /// <returns></returns>
    public bool CheckPlayerStop()
    {
        // True while a message is active or while the window is still meant to be drawn, for
        // example after a non-clearing finish.
        return m_isActive || m_isDraw;
    }

    public void DrawMessage()
    {
        //描画できないなら描画しないで終了
        if (!m_isDraw)
        {
            //非表示演出をここで出してもいいし。
            if (m_IsDrawPrev)
            {
                // Runs only on the first call after m_isDraw turns false. It clears the text,
                // closes the window, which fades out and destroys the portraits, and hides the tap
                // indicator; later calls return at once.
                m_IsDrawPrev = m_isDraw;
                CleanText();

                //ウィンドウ消す
                Window_SetActive(false,false);

                //入力タップ非表示
                Tap_SetActive(false);
            }
            return;
        }

        //タップ画像が動くまで動かす
        Tap_ShowFade();


        //表示開始演出をここで出してもいいし。
        {
            m_IsDrawPrev = m_isDraw;
            // The title Text is written only when the requested title changes.
            if (!m_str_titlePrev.Equals(m_str_title))
            {
                m_title.text = m_str_title;
                m_str_titlePrev = m_str_title;
            }
        }
    }


    /// <summary>
    /// メッセージの入力待ちを解除するリクエストを投げます.
    /// </summary>
    public void RequestNextMessage()
    {
        // Passes the tap on to the TextTyper so it continues past its current wait.
        m_text_Typer.ReleaseWaiting();
    }

    /// <summary>
    /// メッセージの表示速度変更.
    /// </summary>
    /// <param name="_active">消すのはfalse.</param>
    public void SetFastMode(bool _active)
    {
        m_text_Typer.SetFastMode(_active);
    }

    /// <summary>
    /// 今メッセージを表示しているか（テキストを送る側がアクティブとは余分に）
    /// </summary>
    /// <returns>表示中はtrue.</returns>
    public bool CheckTalkingNow()
    {
        return m_text_Typer.IsTyping;
    }

    /// <summary>
    /// 文章表示が入力待ち（次に移れる）状態か確認.
    /// </summary>
    /// <returns>入力待ちはtrue.</returns>
    public bool CheckNowWaiting()
    {
        return m_text_Typer.CheckNowWaiting();
    }

    /// <summary>
    /// トークの開始時のみtrueを下記、それ以降はtrueが来ない.
    /// </summary>
    /// <returns></returns>
    public bool IsTalkStart()
    {
        // Reading clears the flag, so only the first call after SetMessage returns true.
        bool rv = m_nowStartTalking;
        m_nowStartTalking = false;
        return rv;
    }

    /// <summary>
    /// 文章解析（制御コードの解析）が終了したらコールされます.
    /// </summary>
    /// <param name="_clear">falseで送ると終了しない。</param>
    public void MessageAnalyzeFinish(bool _clear)
    {
        //メッセージ解析終了をフラグに書く.
        bool result = true;

        //同期フラグが無ければ終了
        if (!m_need_clear) return;

        //クリアが入ったらフラグをリセットする.
        if (_clear)
        {
            // Only a clearing finish disarms the callback. A non-clearing one leaves m_need_clear
            // set, so a later clearing call is still handled.
            m_need_clear = false;
        }

        m_isActive = false;
        // result is always true here, so m_isDraw becomes the opposite of _clear. A clearing
        // finish stops drawing, while a non-clearing one keeps the window up even though
        // m_isActive turns false.
        m_isDraw = _clear ^ result;

        //入力タップ非表示
        //ウィンドウ自体はその後のトーク後に消えるので、消す演出は不要とします。
        Tap_SetActive(false);

        // On a clear, the text and window are removed here directly rather than through
        // DrawMessage, and the preload state is reset for the next character.
        if (_clear)
        {
            //非表示演出
            m_title.text = string.Empty;
            m_message.text = string.Empty;

            //ウィンドウ消す
            Window_SetActive(false, false);

            Chara_EffPreLoaf_Reset();
        }
    }

    /// <summary>
    /// タップ表示をON/OFF.
    /// </summary>
    /// <param name="_active">表示フラグ.</param>
    private void Tap_SetActive(bool _active)
    {
        //前回の表示状態を記録.
        bool old = m_tapImageShow;

        //状態を設定
        m_tapImageShow = _active;
        // Only a change from hidden to shown restarts the pulse at full alpha, fading out;
        // repeated calls with true keep the current phase.
        m_tap_image.gameObject.SetActive(_active);

        //表示が切り替わる場合は切り替え処理（切り替え→表示ならば実行）
        if ((old != _active) && (_active))
        {
            m_tapImageTime = Time.time + SelfData.m_tapImageFadeTime;
            m_tapImageFadeReverse = false;
            m_tap_image.SetAlpha(1.0f);
        }
    }

    /// <summary>
    /// タップを表示.
    /// </summary>
    private void Tap_ShowFade()
    {
        bool flag_set = true;

        //表示されていないならば無視
        if (!m_tapImageShow)
        {
            return;
        }

        //0～1の間でフェードさせる
        float alpha = Mathf.Clamp01((m_tapImageTime - Time.time) / SelfData.m_tapImageFadeTime);

        //終了フラグを用意
        bool end_flag = true;
        // alpha counts down from 1 to 0 over m_tapImageFadeTime; for example, with 0.5 s it is 0.5
        // after 0.25 s. Reversed phases show 1 - alpha, so the indicator fades out and back in.
        if (alpha > 0.0f)
        {
            end_flag = false;
        }

        //反転フラグが入っている場合は反転
        if (m_tapImageFadeReverse)
        {
            alpha = 1.0f - alpha;
        }

        //アルファを変更
        m_tap_image.SetAlpha(alpha);

        //一周経過しているならばフラグを反転させる
        if (end_flag)
        {
            // flag_set is always true, so this XOR flips the direction each time a phase ends, and
            // the next phase is timed from now.
            m_tapImageFadeReverse = m_tapImageFadeReverse ^ flag_set;
            m_tapImageTime = Time.time + SelfData.m_tapImageFadeTime;
        }
    }

    /// <summary>
    /// ウィンドウの表示変更.
    /// </summary>
    public void Window_SetActive(bool _active, bool _skip_coroutine)
    {
        //窓自体の表示と演出
        UIManager.Instance.Talk_WindowSetActive(_active, _skip_coroutine, -1.0f);

        // Opening the window shows any pending character entry; closing fades out and destroys
        // every portrait.
        if (_active)
        {
            //キャラの表示開始
            Chara_Show();
        }
        else
        {
            //キャラの表示終了
            Chara_Hide();
        }
    }

    /// <summary>
    /// ウィンドウの表示変更.
    /// </summary>
    public void Window_SetActive_CharaFade(bool _active, float _proc_time)
    {
        //窓自体の表示と演出
        UIManager.Instance.Talk_WindowSetActive(_active, false, _proc_time);

        //キャラのフェード
        Chara_Fade(_active, -1, _proc_time);
    }

    public float GetTextWidth( string _text)
    {
        // Measures _text with the message Text's current font settings by swapping it in, reading
        // preferredWidth and then restoring the old text.
        string old_text = m_message.text;

        m_message.text = _text;
        float rv = m_message.preferredWidth;

        m_message.text = old_text;

        return rv;
    }
}
