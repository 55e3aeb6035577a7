/*
 * Drives battle-screen presentation steps: moving, reordering and tinting sprite effects, fading,
 * sliding, shaking and greying the player and enemy panels, animating their HP and SP gauges, and
 * fading the header message and command menu in and out. Most steps come as a trio. A public
 * _Setting stores its arguments in the shared exInt_/exFloat_/exVec3_/exBool_/exStr_ slots, an
 * _Initialize reads them once and usually turns a duration into an end time, and a _Proc runs each
 * frame until it calls SetPlayEnd. Every step reuses the same slots, so one BattleViewData holds
 * only one step's parameters at a time. Steps with no duration finish inside _Initialize and leave
 * _Proc empty. Timed steps mostly compute rate = Clamp01((end − now) / duration), which falls from
 * 1 to 0, and snap to the final value when it reaches 0 or when the duration is not positive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#region [エフェクト表示データ]
public partial class BattleScene
{
    public partial class BattleViewData
    {
        #region 各アニメパターン設定値/表示
        #region [エフェクトを画面上で移動させる:EffectMovePos]

        /// <summary>
        /// Stores the effect index, the offset to move by and the duration in seconds; the Vector2
        /// offset is widened to a Vector3 with z = 0 when stored in exVec3_0.
        /// </summary>
        public void EffectMovePos_Setting(int _index, Vector2 _move_pos, float _move_time)
        {
            exInt_0 = _index;
            exVec3_0 = _move_pos;                                   // 移動距離.
            exFloat_0 = _move_time;                                 // 移動する時間.
        }

        /// <summary>
        /// [EffectMovePos]表示時処理初期化.
        /// </summary>
        void EffectMovePos_Initialize()
        {
            // The start position is read when the step starts rather than when it is set, so the
            // move is relative to wherever the effect is at that moment; exFloat_1 becomes the end
            // time.
            exVec3_1 = SS6_EffectManager.Instance.GetAnchordPosition(exInt_0, 2);  // 初期座標を取得
            exFloat_1 = Time.time + exFloat_0;
        }

        /// <summary>
        /// [EffectMovePos]表示時処理.
        /// </summary>
        void EffectMovePos_Proc()
        {
            bool IsEnd = true;
            // 移動
            if (0.0f < exFloat_0)
            {
                // Remaining fraction of the time: with a 0.5 s move and 0.2 s elapsed, (0.3 / 0.5)
                // = 0.6, which the flip below turns into 0.4 of the way along.
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                time_rate = 1.0f - time_rate;
                // Example: an offset of (100, 0) at the half-way point places the effect at start
                // + (50, 0).
                SS6_EffectManager.Instance.SetAnchordPosition(exInt_0, 2, exVec3_1 + (exVec3_0 * time_rate));
            }

            // Also reached on the first frame when the duration is zero or negative, so such a
            // move jumps straight to start + offset.
            if (true == IsEnd)
            {
                SS6_EffectManager.Instance.SetAnchordPosition(exInt_0, 2, exVec3_1 + exVec3_0);
                SetPlayEnd();
            }
        }

        #endregion
        #region [エフェクトの描画順を変更する:EffectOrderSet]

        /// <summary>
        /// Stores the effect index and the draw order that is passed to OrderSet.
        /// </summary>
        public void EffectOrderSet_Setting(int _index, int _order)
        {
            exInt_0 = _index;
            exInt_1 = _order;
        }

        /// <summary>
        /// [EffectOrderSet]表示時処理初期化.
        /// </summary>
        void EffectOrderSet_Initialize()
        {
            // Applied in a single call, so the step finishes during initialisation and its Proc
            // has nothing to do.
            SS6_EffectManager.Instance.OrderSet(exInt_0, 2, exInt_1);
            SetPlayEnd();
        }

        /// <summary>
        /// [EffectOrderSet]表示時処理.
        /// </summary>
        void EffectOrderSet_Proc()
        {
        }

        #endregion
        #region [エフェクトを赤くする:EffectRedOn]

        public void EffectRedOn_Setting(int _index)
        {
            exInt_0 = _index;
        }

        /// <summary>
        /// [EffectRedOn]表示時処理初期化.
        /// </summary>
        void EffectRedOn_Initialize()
        {
            // Pure red at alpha 0.5, laid over the effect with the MIX blend mode.
            Color setColor = Color.red;
            setColor.a = 0.5f;
            SS6_EffectManager.Instance.ColorOn(exInt_0, 2, Library_SpriteStudio6.KindOperationBlend.MIX, setColor);
            SetPlayEnd();
        }

        /// <summary>
        /// [EffectRedOn]表示時処理.
        /// </summary>
        void EffectRedOn_Proc()
        {

        }

        #endregion
        #region [エフェクトの色を元に戻す]

        public void EffectColorOff_Setting(int _index)
        {
            exInt_0 = _index;
        }

        /// <summary>
        /// [EffectColorOff]表示時処理初期化.
        /// </summary>
        void EffectColorOff_Initialize()
        {
            // Clears the colour that EffectRedOn applied, using the same effect index.
            SS6_EffectManager.Instance.ColorOff(exInt_0, 2);
            SetPlayEnd();
        }

        /// <summary>
        /// [EffectColorOff]表示時処理.
        /// </summary>
        void EffectColorOff_Proc()
        {

        }

        #endregion

        #region [プレイヤーUIの表示]
        /// <summary>
        /// The duration is how long the whole player UI takes to fade from transparent to opaque.
        /// </summary>
        public void PlayerUIShow_Setting(float _hide_time)
        {
            exFloat_0 = _hide_time;
        }

        void PlayerUIShow_Initialize(BattleScene _scene)
        {
            // Moves the end time earlier by the current alpha, counted in seconds, so a partly
            // visible UI does not restart from 0: with a 1 s duration and alpha 0.4, the first
            // frame gives rate 0.6 and alpha 1 − 0.6 = 0.4.
            exFloat_1 = Time.time + exFloat_0- _scene.PlayerUI_GetAlpha();
        }
        void PlayerUIShow_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                time_rate = 1.0f - time_rate;
                // Alpha rises as the remaining time falls and reaches 1 once the end time has
                // passed.
                _scene.PlayerUI_SetAlpha(time_rate);
            }

            if (true == IsEnd)
            {
                // Forces full opacity on the last frame, and also at once when the duration is not
                // positive.
                _scene.PlayerUI_SetAlpha(1.0f);
                SetPlayEnd();
            }
        }


        #endregion
        #region [プレイヤーUIの非表示]
        public void PlayerUIHide_Setting(float _hide_time)
        {
            exFloat_0 = _hide_time;
        }

        void PlayerUIHide_Initialize(BattleScene _scene)
        {
            // Mirror of the show step: with a 1 s duration and current alpha 0.7, the end time is
            // now + 0.7, so the fade begins at 0.7 instead of jumping to 1.
            exFloat_1 = Time.time + exFloat_0- (1.0f-_scene.PlayerUI_GetAlpha());
        }
        void PlayerUIHide_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                // The rate is not flipped here, so alpha follows the remaining fraction down to 0.
                _scene.PlayerUI_SetAlpha(time_rate);
            }

            if (true == IsEnd)
            {
                // Leaves alpha at exactly 0 when the step finishes.
                _scene.PlayerUI_SetAlpha(0.0f);
                SetPlayEnd();
            }
        }


        #endregion

        #region [プレイヤーUの選択]

        public void PlayerUISelectOn_Setting(int _index)
        {
            exInt_0 = _index;
        }

        void PlayerUISelectOn_Initialize(BattleScene _scene)
        {
            // Passes the selection scale from SelfData and the battle speed rate to the
            // controller; this step does not wait for the controller's animation and ends at once.
            _scene.PlayerUI_GetController(exInt_0).RequestSelectOn(_scene.SelfData.PlayerUISelectScale, _scene.GetBattleSpeedRate());
            SetPlayEnd();
        }
        void PlayerUISelectOn_Proc()
        {

        }

        #endregion
        #region [プレイヤーUの選択解除]

        public void PlayerUISelectOff_Setting(int _index)
        {
            exInt_0 = _index;
        }

        void PlayerUISelectOff_Initialize(BattleScene _scene)
        {
            // The false flag and the speed rate go straight to the controller, and the step ends
            // without waiting.
            _scene.PlayerUI_GetController(exInt_0).RequestSelectOff(false, _scene.GetBattleSpeedRate());
            SetPlayEnd();
        }
        void PlayerUISelectOff_Proc()
        {

        }

        #endregion

        #region [プレイヤーUIの待機状態]

        public void PlayerUIDark_Setting(int _index)
        {
            exInt_0 = _index;
        }

        void PlayerUIDark_Initialize(BattleScene _scene)
        {
            // Darkens this one panel with the colour configured in SelfData; PlayerUIDarkCancel
            // reverses it.
            _scene.PlayerUI_GetController(exInt_0).RequestDark(_scene.SelfData.PlayerUIDarkColor);
            SetPlayEnd();
        }
        void PlayerUIDark_Proc()
        {

        }

        #endregion
        #region [プレイヤーUIの待機解除]

        public void PlayerUIDarkCancel_Setting(int _index)
        {
            exInt_0 = _index;
        }

        void PlayerUIDarkCancel_Initialize(BattleScene _scene)
        {
            // Undoes RequestDark on the same panel index.
            _scene.PlayerUI_GetController(exInt_0).RequestDarkCancel();
            SetPlayEnd();
        }
        void PlayerUIDarkCancel_Proc()
        {

        }

        #endregion

        #region [プレイヤーUIを更新する]

        /// <summary>
        /// Stores the panel index and how long the HP gauge takes to settle; the start and target
        /// values are captured later, in Initialize.
        /// </summary>
        public void PlayerUIHpUpdate_Setting(int _index, float _proc_time)
        {
            exInt_0 = _index;
            exFloat_0 = _proc_time;
        }

        void PlayerUIHPUpdate_Initialize(BattleScene _scene)
        {
            exFloat_1 = Time.time + exFloat_0;
            // exInt_1 is the value the gauge shows now and exInt_2 the HP held in the data. Both
            // are captured once, so HP changes during the animation do not alter this run.
            exInt_1 = _scene.PlayerUIs[exInt_0].Hp_GetNowValue();
            exInt_2 = _scene.PlayerDatas[exInt_0].Status_GetHP();
        }
        void PlayerUIHPUpdate_Proc(BattleScene _scene)
        {
            bool IsEnd = true;

            //現在HPの変動
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                // Shown value = target + rate × (shown − target), truncated. Going from 100 down
                // to 60, half-way (rate 0.5) shows 60 + 20 = 80, and rate 0 shows 60. The start
                // and target values are passed to the gauge as well.
                int diff = exInt_1 - exInt_2;
                //現在値を設定
                _scene.PlayerUIs[exInt_0].Hp_SetNowImage(exInt_2 + (int)(time_rate * diff), exInt_1, exInt_2);
            }

            //ゲージ変動終了
            if (true == IsEnd)
            {
                //現在値を設定
                _scene.PlayerUIs[exInt_0].Hp_SetNowImage(exInt_2, exInt_2, exInt_2);
                // Runs after the gauge is set with the start, shown and target values all equal to
                // the HP in the data.
                SetPlayEnd();
            }
        }

        #endregion

        #region [プレイヤーUのグレーを有効に]

        public void PlayerUIGray_Setting(int _index)
        {
            exInt_0 = _index;
        }

        void PlayerUIGray_Initialize(BattleScene _scene)
        {
            // Greys one panel; PlayerUIAllGrayOff clears greyscale from every panel.
            _scene.PlayerUI_GetController(exInt_0).RequestGrayScaleOn();
            SetPlayEnd();
        }
        void PlayerUIGray_Proc()
        {

        }

        #endregion

        #region [プレイヤーUIを揺らす]

        /// <summary>
        /// Stores the panel index, the shake level and the duration.
        /// </summary>
        public void PlayerUIShake_Setting(int _index, int _level, float _time)
        {
            exInt_0 = _index;
            exInt_1 = _level;
            exFloat_0 = _time;
        }

        void PlayerUIShake_Initialize()
        {
            // End time of the shake.
            exFloat_1 = Time.time + exFloat_0;
        }
        void PlayerUIShake_Proc(BattleScene _scene)
        {
            bool IsEnd = true;

            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }

                Vector2 move_value = Vector2.zero;
                // Level 0, 1 or 2 picks one of three offsets from SelfData; any other level leaves
                // the offset at zero, so the panel does not move.
                switch (exInt_1)
                {
                    case 0:
                        move_value = _scene.SelfData.PlayerUIShakeLevel_1;
                        break;
                    case 1:
                        move_value = _scene.SelfData.PlayerUIShakeLevel_2;
                        break;
                    case 2:
                        move_value = _scene.SelfData.PlayerUIShakeLevel_3;
                        break;
                    default:
                        break;
                }

                // Converted to the elapsed fraction, so the shake curve in SelfData is sampled
                // from 0 at the start to 1 at the end and scales the chosen offset.
                time_rate = 1.0f - time_rate;

                // The false flag applies the offset; the call with true and a zero offset at the
                // end cancels the shake.
                _scene.PlayerUI_GetController(exInt_0).ShakeCharaImage(false, move_value * _scene.SelfData.PlayerUIShakeCurve.Evaluate(time_rate));
            }

            if (true == IsEnd)
            {
                // 揺れをキャンセル
                _scene.PlayerUI_GetController(exInt_0).ShakeCharaImage(true, Vector2.zero);
                SetPlayEnd();
            }
        }

        #endregion

        #region [プレイヤーUIを、外部アンカー位置から内部アンカー位置へ移動させる]

        /// <summary>
        /// Stores the slide duration per panel and the extra delay added for each panel index.
        /// </summary>
        public void PlayerUIShowMove_Setting(float _show_time, float _delay_time)
        {
            exFloat_0 = _show_time;
            exFloat_1 = _delay_time;
        }

        void PlayerUIShowMove_Initialize(BattleScene _scene)
        {
            // Makes the UI fully opaque before the slide so the panels are visible while they
            // move.
            _scene.PlayerUI_SetAlpha(1.0f);
            exInt_0 = 0;
            // exInt_0 is the first panel not yet finished and exInt_1 is the panel count.
            exInt_1 = _scene.PlayerUI_GetLength();
            // The tagged guide's position is stored in exVec3_0; only the hide step moves panels
            // to it.
            exVec3_0 = GameObject.FindGameObjectWithTag("Battle/Player/HideGuide").transform.position;
            // Start time from which every panel's delay is measured.
            exFloat_2 = Time.time;
        }
        void PlayerUIShowMove_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            float delay;
            float limit;
            float rate;
            // Seconds since the step started; all timing below uses this one origin.
            float val = Time.time - exFloat_2;

            for (int i = exInt_0; i < exInt_1; i++)
            {
                IsEnd = true;
                // Panel i waits delay × i seconds: with a 0.1 s delay, panel 2 starts at 0.2 s.
                // Panel 0 never waits, and a delay of zero starts every panel together.
                delay = exFloat_1 * i;
                if ((0.0f < delay) && (0 < i) && (val < delay))
                {
                    IsEnd = false;
                    continue;
                }
                // The rate divides by slide time + delay, measured from the common start rather
                // than the panel's own start. With a 0.3 s slide and 0.2 s delay, the panel begins
                // at val 0.2 with rate 0.2 / 0.5 = 0.4 and reaches 1 at 0.5 s.
                limit = exFloat_0 + delay;
                if ((0.0f < exFloat_0) && (val < limit))
                {
                    rate = Mathf.Clamp01(val / limit);
                    if (rate < 1.0f)
                    {
                        IsEnd = false;
                    }
                }
                else
                {
                    // Once past its limit, or when the slide time is not positive, the panel is
                    // placed at its final position.
                    rate = 1.0f;
                }
                // Moves each panel toward its own initial position by the given fraction.
                _scene.PlayerUI_GetController(i).RequestMoveUIToTarget(_scene.PlayerUI_GetController(i).GetInitPosition(), rate, true, true);
                if (IsEnd == true)
                {
                    // Each panel that reports done in this pass raises exInt_0, and the next
                    // frame's loop starts from the new value. The step ends when exInt_0 reaches
                    // the panel count.
                    exInt_0++;              //次のインデックスに行く
                    if (exInt_0 == exInt_1) //最後のインデックスまで処理できていたら
                    {
                        SetPlayEnd();
                    }
                }
            }
        }

        #endregion
        #region [プレイヤーUIを、内部アンカー位置から外部アンカー位置へ移動させる]

        public void PlayerUIHideMove_Setting(float _hide_time, float _delay_time)
        {
            exFloat_0 = _hide_time;
            exFloat_1 = _delay_time;
        }

        void PlayerUIHideMove_Initialize(BattleScene _scene)
        {
            // Starts from the last panel and counts down; exInt_0 is the highest-index panel not
            // yet finished.
            exInt_0 = _scene.PlayerUI_GetLength()-1;
            exVec3_0 = GameObject.FindGameObjectWithTag("Battle/Player/HideGuide").transform.position;
            exFloat_2 = Time.time;
        }
        void PlayerUIHideMove_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            float delay;
            float limit;
            float rate;
            float val = Time.time - exFloat_2;

            // Visits the highest index first, but the delay is still delay × index, so panel 0
            // moves at once and the last panel waits longest.
            for (int i = exInt_0; i >= 0; i--)
            {
                IsEnd = true;
                delay = exFloat_1 * i;
                if ((0.0f < delay) && (0 < i) && (val < delay))
                {
                    IsEnd = false;
                    continue;
                }

              
                limit = exFloat_0 + delay;
                if ((0.0f < exFloat_0) && (val < limit))
                {
                    rate = Mathf.Clamp01(val / limit);
                    if (rate < 1.0f)
                    {
                        IsEnd = false;
                    }
                }
                else
                {
                    rate = 1.0f;
                }
                // Every panel moves toward the tagged guide position captured in Initialize.
                _scene.PlayerUI_GetController(i).RequestMoveUIToTarget(exVec3_0, rate, true, true);
                // Only the panel at exInt_0 can lower it. Finished panels below it keep being
                // visited and placed at rate 1 each frame until the higher panels finish. The step
                // ends when exInt_0 reaches −1.
                if ((IsEnd == true) && (i == exInt_0))
                {
                    exInt_0--;   //次のインデックスに行く
                    if (exInt_0 == -1) //最後のインデックスまで処理できていたら
                    {
                        SetPlayEnd();
                    }
                }
            }
        }

        #endregion

        #region [プレイヤーUIを移動させる]

        /// <summary>
        /// When _back_move is true, the panel's character image is drawn in front at the start of
        /// the move.
        /// </summary>
        public void PlayerUIMove_Setting(int _index, float _move_time, Vector3 _pos, bool _back_move)
        {
            exInt_0 = _index;
            exFloat_0 = _move_time;
            exVec3_0 = _pos;
            exBool_0 = _back_move;
        }

        void PlayerUIMove_Initialize(BattleScene _scene)
        {
            // End time of the move.
            exFloat_1 = Time.time + exFloat_0;
            // 自信が一番手前に表示されるように(主に行動時)
            if (true == exBool_0)
            {
                _scene.PlayerUI_GetController(exInt_0).RequestCharaImageDrawOrderFirst();
            }
        }
        void PlayerUIMove_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            // 移動
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                time_rate = 1.0f - time_rate;
                // Passes the elapsed fraction; the controller moves the panel toward exVec3_0 by
                // that fraction.
                _scene.PlayerUI_GetController(exInt_0).RequestMoveUIToTarget(exVec3_0, time_rate, true, true);
            }

            if (true == IsEnd)
            {
                // Final placement at full rate, also reached at once when the move time is not
                // positive.
                _scene.PlayerUI_GetController(exInt_0).RequestMoveUIToTarget(exVec3_0, 1.0f, true, true);
                SetPlayEnd();
            }
        }
        #endregion

        #region [プレイヤーUIのウィンドウを非表示にする]

        public void PlayerUIAcWindowHide_Setting()
        {

        }

        void PlayerUIAcWindowHide_Initialize(BattleScene _scene)
        {
            int length = _scene.PlayerUI_GetLength();
            for (int i = 0; i < length; i++)
            {
                // Hides the action window of every panel in one pass, then the step ends.
                _scene.PlayerUI_GetController(i).ActionWindowHide();
            }
            SetPlayEnd();
        }
        void PlayerUIAcWindowHide_Proc()
        {

        }

        #endregion

        #region [プレイヤーUIのグレー解除（全員分）]

        public void PlayerUIAllGrayOff_Setting()
        {
            
        }

        void PlayerUIAllGrayOff_Initialize(BattleScene _scene)
        {
            int length = _scene.PlayerUI_GetLength();
            for (int i = 0; i < length; i++)
            {
                // Clears greyscale from every panel; the setting is empty because nothing needs
                // storing.
                _scene.PlayerUI_GetController(i).RequestGrayScaleOff();
            }
            SetPlayEnd();
        }
        void PlayerUIAllGrayOff_Proc()
        {
        }
        #endregion

        #region [プレイヤーUIのターン経過処理（全員分）]

        public void PlayerUITurnSmallOn_Setting(float _move_time)
        {
            exFloat_0 = _move_time;
        }

        void PlayerUITurnSmallOn_Initialize(BattleScene _scene)
        {
            exFloat_1 = Time.time + exFloat_0;
            // exInt_0 keeps the panel count for Proc, and each controller prepares its shrink data
            // before any progress is applied.
            exInt_0 = _scene.PlayerUI_GetLength();
            for (int i = 0; i < exInt_0; i++)
            {
                _scene.PlayerUI_GetController(i).SetTurnSmallData();
            }
        }
        void PlayerUITurnSmallOn_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            // IsGraphOver marks the frame on which the timer runs out inside the timed branch.
            // There the loop below already applies progress 1.0, so the fallback block is skipped
            // and neither SetPlayEnd nor the final pass runs twice.
            bool IsGraphOver = false;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                else
                {
                    // With rate at 0, every panel below receives 1 − 0 = 1, which is the final
                    // state.
                    IsGraphOver = true;
                    SetPlayEnd();
                }
                time_rate = 1.0f - time_rate;
                for (int i = 0; i < exInt_0; i++)
                {
                    _scene.PlayerUI_GetController(i).TurnSmallProc(time_rate);
                }
            }

            // Entered only when the duration is not positive; it ends the step and applies the
            // final state directly.
            if ((true == IsEnd)&&(false== IsGraphOver))
            {
                SetPlayEnd();

                for (int i = 0; i < exInt_0; i++)
                {
                    _scene.PlayerUI_GetController(i).TurnSmallProc(1.0f);
                }
            }
        }
        #endregion
        #region [プレイヤーUIのターン経過処理解除（全員分）]

        public void PlayerUITurnSmallOff_Setting(float _move_time)
        {
            exFloat_0 = _move_time;
        }

        void PlayerUITurnSmallOff_Initialize(BattleScene _scene)
        {
            exFloat_1 = Time.time + exFloat_0;
            exInt_0 = _scene.PlayerUI_GetLength();
            for (int i = 0; i < exInt_0; i++)
            {
                // Prepares the reverse transition on every panel before Proc drives it.
                _scene.PlayerUI_GetController(i).SetTurnSmallReverseData();
            }
        }
        void PlayerUITurnSmallOff_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            bool IsGraphOver = false;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                else
                {
                    IsGraphOver = true;
                    SetPlayEnd();
                }
                time_rate = 1.0f - time_rate;
                for (int i = 0; i < exInt_0; i++)
                {
                    // Same timing as the shrink step, but it drives the reverse transition toward
                    // its final state at 1.0.
                    _scene.PlayerUI_GetController(i).TurnSmallProcReverse(time_rate);
                }
            }

            if ((true == IsEnd) && (false == IsGraphOver))
            {
                SetPlayEnd();

                for (int i = 0; i < exInt_0; i++)
                {
                    _scene.PlayerUI_GetController(i).TurnSmallProcReverse(1.0f);
                }
            }
        }
        #endregion

        #region [プレイヤーUIのバフデバフを更新する]
        
        public void PlayerUIBuffUpdate_Setting(int _index)
        {
            exInt_0 = _index;
        }

        void PlayerUIBuffUpdate_Initialize(BattleScene _scene)
        {
            // Rebuilds this panel's buff display from the player data at the same index.
            _scene.PlayerUI_GetController(exInt_0).Buff_Update(_scene, _scene.GetPlayerData(exInt_0));
            SetPlayEnd();
        }
        void PlayerUIBuffUpdate_Proc()
        {

        }

        #endregion

        #region [プレイヤーUIのSPゲージを更新する]

        /// <summary>
        /// Stores the panel index, the value to animate from, the target, the gauge maximum and the
        /// duration.
        /// </summary>
        public void PlayerUISpGuage_Setting(int _index, int _now_value, int _target_value, int _max_value, float _proc_time)
        {
            exInt_0 = _index;
            exInt_1 = _now_value;
            exInt_2 = _target_value;
            exInt_3 = _max_value;
            exFloat_0 = _proc_time;
        }

        void PlayerUISpGuage_Initialize()
        {
            exFloat_1 = Time.time + exFloat_0;
        }
        void PlayerUISpGuage_Proc(BattleScene _scene)
        {
            bool IsEnd = true;

            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }

                // The remaining fraction passes through the SP curve in SelfData, so the easing
                // shape comes from data rather than being linear.
                time_rate = _scene.SelfData.m_sp_gaugeProcCurve.Evaluate(time_rate);

                // Shown = target + (start − target) × curve(rate), truncated and then clamped to
                // 0..max. Going from 30 to 80 with a maximum of 100, a curve value of 0.5 gives 80
                // − 25 = 55.
                int diff = (exInt_1 - exInt_2);
                diff = (int)(diff * time_rate);

                //現在値を設定
                _scene.PlayerUI_GetController(exInt_0).Sp_SetUI(_scene, Mathf.Clamp(exInt_2 + diff, 0, exInt_3), exInt_3);
            }

            //ゲージ変動終了
            if (true == IsEnd)
            {
                //現在値を設定
                _scene.PlayerUI_GetController(exInt_0).Sp_SetUI(_scene, exInt_2, exInt_3);
                // Runs after the gauge is set to the exact target; that final value is not
                // clamped.
                SetPlayEnd();
                
            }
        }

        #endregion

        #region [相手UIの表示]
        public void EnemyUIShow_Setting(float _hide_time)
        {
            exFloat_0 = _hide_time;
        }

        void EnemyUIShow_Initialize(BattleScene _scene)
        {
            // Same current-alpha offset as the player show step, applied to the whole enemy UI.
            exFloat_1 = Time.time + exFloat_0 - _scene.EnemyUI_GetAlpha();
        }
        void EnemyUIShow_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                time_rate = 1.0f - time_rate;
                _scene.EnemyUI_SetAlpha(time_rate);
            }

            if (true == IsEnd)
            {
                _scene.EnemyUI_SetAlpha(1.0f);
                SetPlayEnd();
            }
        }


        #endregion
        #region [相手UIの非表示]
        public void EnemyUIHide_Setting(float _hide_time)
        {
            exFloat_0 = _hide_time;
        }

        void EnemyUIHide_Initialize(BattleScene _scene)
        {
            // Same offset as the player hide step: a current alpha of 0.7 with a 1 s duration
            // starts the fade at 0.7.
            exFloat_1 = Time.time + exFloat_0 - (1.0f - _scene.EnemyUI_GetAlpha());
        }
        void EnemyUIHide_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                // Alpha follows the remaining fraction down to 0.
                _scene.EnemyUI_SetAlpha(time_rate);
            }

            if (true == IsEnd)
            {
                _scene.EnemyUI_SetAlpha(0.0f);
                SetPlayEnd();
            }
        }


        #endregion
        #region [相手UIの更新]

        public void EnemyUIHPUpdate_Setting(int _index, float _proc_time)
        {
            exInt_0 = _index;
            exFloat_0 = _proc_time;
        }

        void EnemyUIHPUpdate_Initialize(BattleScene _scene)
        {
            exFloat_1 = Time.time + exFloat_0;
            // Captures the shown value and the HP in the data once, from the enemy lists, exactly
            // as the player HP step does.
            exInt_1 = _scene.EnemyUIs[exInt_0].Hp_GetNowValue();
            exInt_2 = _scene.EnemyDatas[exInt_0].Status_GetHP();
        }
        void EnemyUIHPUpdate_Proc(BattleScene _scene)
        {
            bool IsEnd = true;

            //現在HPの変動
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                // Same interpolation as the player HP step: the shown value moves from exInt_1 to
                // exInt_2 as the rate falls.
                int diff = exInt_1 - exInt_2;
                //現在値を設定
                _scene.EnemyUIs[exInt_0].Hp_SetNowImage(exInt_2 + (int)(time_rate * diff), exInt_1, exInt_2);
            }

            //ゲージ変動終了
            if (true == IsEnd)
            {
                //現在値を設定
                _scene.EnemyUIs[exInt_0].Hp_SetNowImage(exInt_2, exInt_2, exInt_2);
                SetPlayEnd();
            }
        }

        #endregion

        #region [指定相手のUを表示させる]
        public void EnemyUIShowAtIndex_Setting(int _index, float _hide_time)
        {
            exInt_0 = _index;
            exFloat_0 = _hide_time;
        }

        void EnemyUIShowAtIndex_Initialize(BattleScene _scene)
        {
            // Unlike the whole-UI show step, there is no current-alpha offset, so this panel's
            // alpha starts from 0 on the first frame.
            exFloat_1 = Time.time + exFloat_0;
        }
        void EnemyUIShowAtIndex_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                time_rate = 1.0f - time_rate;
                _scene.EnemyUI_GetController(exInt_0).SetUIAlpha(time_rate);
            }

            if (true == IsEnd)
            {
                _scene.EnemyUI_GetController(exInt_0).SetUIAlpha(1.0f);
                SetPlayEnd();
            }
        }

        #endregion
        #region [指定相手のUを非表示にさせる]
        public void EnemyUIHideAtIndex_Setting(int _index, float _hide_time)
        {
            exInt_0 = _index;
            exFloat_0 = _hide_time;
        }

        void EnemyUIHideAtIndex_Initialize(BattleScene _scene)
        {
            exFloat_1 = Time.time + exFloat_0;
        }
        void EnemyUIHideAtIndex_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                // The panel's alpha follows the remaining fraction from 1 down to 0.
                _scene.EnemyUI_GetController(exInt_0).SetUIAlpha(time_rate);
            }

            if (true == IsEnd)
            {
                _scene.EnemyUI_GetController(exInt_0).SetUIAlpha(0.0f);
                SetPlayEnd();
            }
        }

        #endregion

        #region [相手UIのバフデバフを更新する]

        public void EnemyUIBuffUpdate_Setting(int _index)
        {
            exInt_0 = _index;
        }

        void EnemyUIBuffUpdate_Initialize(BattleScene _scene)
        {
            // Rebuilds this enemy panel's buff display from the enemy data at the same index.
            _scene.EnemyUI_GetController(exInt_0).Buff_Update(_scene, _scene.GetEnemyData(exInt_0));
            SetPlayEnd();
        }
        void EnemyUIBuffUpdate_Proc()
        {

        }

        #endregion

        #region [属性変化した場合のUI表記を切り替える]

        public void CharaUIElement_Setting(bool _taget_player, int _target_index)
        {
            exBool_0 = _taget_player;
            exInt_0 = _target_index;
        }

        void CharaUIElement_Initialize(BattleScene _scene)
        {
            // True selects the player lists and false the enemy lists; the same index is used for
            // both the UI and its data.
            if (true == exBool_0)
            {
                _scene.PlayerUIs[exInt_0].Element_UpdateIcon(_scene.PlayerDatas[exInt_0].Status_GetElement());
            }
            else
            {
                _scene.EnemyUIs[exInt_0].Element_UpdateIcon(_scene.EnemyDatas[exInt_0].Status_GetElement());
            }
            SetPlayEnd();
        }
        void CharaUIElement_Proc()
        {

        }

        #endregion

        #region [ヘッダーメッセージの PopupIn→Stay→PopupOut]

        /// <summary>
        /// Stores the text and three phase durations; exInt_0 = 0 restarts the sequence at the open
        /// phase.
        /// </summary>
        public void HeaderMessage_Setting(string _text, float _in_time, float _show_time, float _out_time)
        {
            exStr_0 = _text;

            exFloat_0 = _in_time;
            exFloat_1 = _show_time;
            exFloat_2 = _out_time;

            exInt_0 = 0;
        }

        void HeaderMessage_Initialize(BattleScene _scene)
        {
            // Activates the header and sets its text before the fade; exFloat_3 then becomes the
            // end of the open phase.
            _scene.HeaderMessage_SetActive(true);
            _scene.HeaderMessage_Initialize(exStr_0, true);
            
            exFloat_3 = Time.time + exFloat_0;
        }
        void HeaderMessage_Proc(BattleScene _scene)
        {
            // IsChange stays true when the current phase finished this frame; IsEnd asks for
            // another pass through the switch within the same frame.
            bool IsChange = true;
            bool IsEnd = false;
            // The loop repeats only when a phase has a non-positive duration, so such phases are
            // skipped within one frame; otherwise the call ends through break or return.
            while (true)
            {
                switch (exInt_0)
                {
                    //open
                    case 0:
                        // Open phase: alpha rises from 0 to 1 over exFloat_0.
                        if (0.0f < exFloat_0)
                        {
                            float time_rate = Mathf.Clamp01((exFloat_3 - Time.time) / exFloat_0);
                            if (0.0f < time_rate)
                            {
                                IsChange = false;
                            }
                            time_rate = 1.0f - time_rate;
                            _scene.HeaderMessage_SetAlpha(time_rate);
                        }
                        else
                        {
                            // A non-positive open time leaves IsChange true, so the code below
                            // moves straight to the stay phase and the loop runs again.
                            IsEnd = true;
                        }
                        if (true == IsChange)
                        {
                            // Cleared so a later phase in the same pass does not treat itself as
                            // finished. If the open and stay times are both zero, the close phase
                            // starts this frame but can finish only on a later call.
                            IsChange = false;
                            _scene.HeaderMessage_SetAlpha(1.0f);
                            exInt_0 = 1;
                            // Deadline for the stay phase.
                            exFloat_3 = Time.time + exFloat_1;
                        }
                        break;
                    //stay
                    case 1:
                        if (0.0f < exFloat_1)
                        {
                            // Waits without touching alpha; return leaves both the loop and the
                            // method until the stay time has passed.
                            if (exFloat_3 > Time.time)
                            {
                                return;
                            }
                        }
                        else
                        {
                            IsEnd = true;
                        }
                        // Sets the close deadline; after a timed stay, the close phase first runs
                        // on the next call, and after a non-positive stay the loop runs it in this
                        // call.
                        exInt_0 = 2;
                        exFloat_3 = Time.time + exFloat_2;
                        break;

                    //close
                    case 2:
                        // Close phase: alpha falls from 1 to 0, then the header is deactivated and
                        // the step ends.
                        if (0.0f < exFloat_2)
                        {
                            float time_rate = Mathf.Clamp01((exFloat_3 - Time.time) / exFloat_2);
                            if (0.0f < time_rate)
                            {
                                IsChange = false;
                            }
                            _scene.HeaderMessage_SetAlpha(time_rate);
                        }
                        if (true == IsChange)
                        {
                            _scene.HeaderMessage_SetAlpha(0.0f);
                            SetPlayEnd();
                            _scene.HeaderMessage_SetActive(false);
                        }
                        break;
                    default:
                        break;
                }

                if (true == IsEnd)
                {
                    IsEnd = false;
                }
                else
                {
                    break;
                }
            }
        }


        #endregion

        #region [ヘッダーメッセージの Show]

        public void HeaderMessageShow_Setting(string _text, float _in_time)
        {
            exStr_0 = _text;

            exFloat_0 = _in_time;

            // exInt_0 = 1 means there is no phase for Proc to run; Initialize sets it to 0 only
            // when a fade-in is needed.
            exInt_0 = 1;
        }

        void HeaderMessageShow_Initialize(BattleScene _scene)
        {
            bool IsKeep = true;
            bool IsActive = _scene.HeaderMessage_GetActive();

            // A hidden header is activated and faded in; an already visible header ends the step
            // at once, and only its text is replaced.
            if (!IsActive)
            {
                _scene.HeaderMessage_SetActive(true);
                exFloat_1 = Time.time + exFloat_0;
                exInt_0 = 0;
            }
            else
            {
                SetPlayEnd();
            }

            // IsActive ^ true passes true when the header was hidden and false when it was already
            // visible.
            _scene.HeaderMessage_Initialize(exStr_0, IsActive ^ IsKeep);
        }
        void HeaderMessageShow_Proc(BattleScene _scene)
        {

            switch (exInt_0)
            {
                //open
                case 0:
                    bool IsEnd = true;
                    if (0.0f < exFloat_0)
                    {
                        float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                        if (0.0f < time_rate)
                        {
                            IsEnd = false;
                        }
                        // Converted to the elapsed fraction, so alpha rises from 0 to 1.
                        time_rate = 1.0f - time_rate;

                        _scene.HeaderMessage_SetAlpha(time_rate);
                    }
                    if (true == IsEnd)
                    {
                        _scene.HeaderMessage_SetAlpha(1.0f);
                        SetPlayEnd();
                    }
                    break;

                default:
                    break;
            }
        }


        #endregion
        #region [ヘッダーメッセージの Hide]

        public void HeaderMessageHide_Setting(float _out_time)
        {
            exFloat_0 = _out_time;

            // exInt_0 = 1 leaves Proc idle unless Initialize finds the header visible.
            exInt_0 = 1;
        }

        void HeaderMessageHide_Initialize(BattleScene _scene)
        {
            bool IsPopup = _scene.HeaderMessage_GetActive();
            // A header that is already hidden ends the step at once.
            if (!IsPopup)
            {
                SetPlayEnd();
            }
            else
            {
                // Close deadline; phase 0 starts the fade-out.
                exFloat_1 = Time.time + exFloat_0;
                exInt_0 = 0;
            }
        }
        void HeaderMessageHide_Proc(BattleScene _scene)
        {
            switch (exInt_0)
            {
                //close
                case 0:
                    bool IsEnd = true;
                    if (0.0f < exFloat_0)
                    {
                        float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                        if (0.0f < time_rate)
                        {
                            IsEnd = false;
                        }
                        _scene.HeaderMessage_SetAlpha(time_rate);
                    }
                    if (true == IsEnd)
                    {
                        // Alpha reaches 0 and the header is deactivated, which is the state
                        // HeaderMessageShow checks when deciding whether to fade in.
                        SetPlayEnd();
                        _scene.HeaderMessage_SetAlpha(0.0f);
                        _scene.HeaderMessage_SetActive(false);
                    }
                    break;
                default:
                    break;
            }
        }


        #endregion

        #region [コマンドの Show]

        public void CommandShow_Setting(int _first_select, float _show_time)
        {
            exFloat_0 = _show_time;

            exInt_0 = _first_select;
        }

        void CommandShow_Initialize(BattleScene _scene)
        {
            _scene.Command_SetActive(true);
            // Builds the menu with the first selection and mode 0, while the sliding steps pass 1
            // or 2; the fade then runs from exFloat_1.
            _scene.Command_Initialize(exInt_0, 0);

            exFloat_1 = Time.time + exFloat_0;
        }
        void CommandShow_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if(0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }
                time_rate = 1.0f - time_rate;

                _scene.Command_SetAlpha(time_rate);
            }
            if (true == IsEnd)
            {
                _scene.Command_SetAlpha(1.0f);
                SetPlayEnd();
            }
        }

        #endregion

        #region [コマンドの Hide]

        public void CommandHide_Setting(float _hide_time)
        {
            exFloat_0 = _hide_time;
        }

        void CommandHide_Initialize()
        {
            // End time of the fade-out.
            exFloat_1 = Time.time + exFloat_0;
        }
        void CommandHide_Proc(BattleScene _scene)
        {
            bool IsEnd = true;
            if (0.0f < exFloat_0)
            {
                float time_rate = Mathf.Clamp01((exFloat_1 - Time.time) / exFloat_0);
                if (0.0f < time_rate)
                {
                    IsEnd = false;
                }

                _scene.Command_SetAlpha(time_rate);
            }
            if (true == IsEnd)
            {
                _scene.Command_SetAlpha(0.0f);
                SetPlayEnd();
                // The menu is deactivated only after its alpha has reached 0.
                _scene.Command_SetActive(false);
            }
        }

        #endregion

        #region [コマンドの暗転ON]

        public void CommandDarkOn_Setting(int _skip_index)
        {
            exInt_0 = _skip_index;
        }

        void CommandDarkOn_Initialize(BattleScene _scene)
        {
            // State 1 darkens the menu and state 0 in CommandDarkOff restores it; the skip index
            // is passed to Command_SetDarkState unchanged.
            _scene.Command_SetDarkState(1, exInt_0);
            
            SetPlayEnd();
        }
        void CommandDarkOn_Proc()
        {

           
        }

        #endregion
        #region [コマンドの暗転OFF]

        public void CommandDarkOff_Setting(int _skip_index)
        {
            exInt_0 = _skip_index;
        }

        void CommandDarkOff_Initialize(BattleScene _scene)
        {
            _scene.Command_SetDarkState(0, exInt_0);
            
            SetPlayEnd();
        }
        void CommandDarkOff_Proc()
        {

            
        }

        #endregion

        #region [コマンドをX軸で移動して表示:Show]

        /// <summary>
        /// exBool_0 picks the X axis (true) or the Y axis (false), and exBool_1 picks show (true)
        /// or hide (false). The four slide settings differ only in these flags and in whether a
        /// first selection is stored in exInt_4.
        /// </summary>
        public void CommandShowMoveX_Setting(int _first_select, float _show_time, float _delay_time)
        {
            exInt_4 = _first_select;
            exFloat_0 = _show_time;
            exFloat_1 = _delay_time;

            exBool_0 = true;
            exBool_1 = true;

        }

        #endregion
        #region [コマンドをX軸で移動して非表示:Hide]

        /// <summary>
        /// Hiding stores no first selection, because CommandMove_Initialize_Common reads exInt_4
        /// only when showing.
        /// </summary>
        public void CommandHideMoveX_Setting(float _show_time, float _delay_time)
        {
            exFloat_0 = _show_time;
            exFloat_1 = _delay_time;

            exBool_0 = true;
            exBool_1 = false;
        }

        #endregion
        #region [コマンドをY軸で移動して表示:Show]

        public void CommandShowMoveY_Setting(int _first_select, float _show_time, float _delay_time)
        {
            exInt_4 = _first_select;
            exFloat_0 = _show_time;
            exFloat_1 = _delay_time;

            exBool_0 = false;
            exBool_1 = true;

        }

        #endregion
        #region [コマンドをY軸で移動して非表示:Hide]

        public void CommandHideMoveY_Setting(float _show_time, float _delay_time)
        {
            exFloat_0 = _show_time;
            exFloat_1 = _delay_time;

            exBool_0 = false;
            exBool_1 = false;

        }

        #endregion

        #region [処理:コマンドを移動させる]

        /// <summary>
        /// Shared initialisation for the four X/Y show/hide settings above; it depends on the axis
        /// and direction flags they set.
        /// </summary>
        void CommandMove_Initialize_Common(BattleScene _scene)
        {
            _scene.Command_SetActive(true);

            // 移動開始時の表示を行う
            if (true == exBool_1)
            {
                // Builds the menu with the stored first selection, passing mode 1 for the X axis
                // and 2 for the Y axis.
                _scene.Command_Initialize(exInt_4, exBool_0 ? 1 : 2);
            }

            // 移動終了時に表示を行うなら、カーソルのみ非表示にする
            if (false == exBool_1)
            {
                // When hiding, the menu contents stay as they are and only the cursor is turned
                // off.
                _scene.Command_CursolSetActive(false);
            }

            // 各種パラメータの初期化
            exInt_0 = _scene.Command_GetIndex(exBool_1 ? 0 : 2);
            // exInt_0 and exInt_2 take Command_GetIndex(0) and (2) when showing, swapped when
            // hiding, while exInt_1 always takes Command_GetIndex(1).
            exInt_1 = _scene.Command_GetIndex(1);
            exInt_2 = _scene.Command_GetIndex(exBool_1 ? 2 : 0);

            exInt_3 = 0;
            // exInt_3 starts at 0 and exFloat_2 records the start time of the slide.
            exFloat_2 = Time.time;
        }

        #endregion

        #endregion
    }
}
#endregion
