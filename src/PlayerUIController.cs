/*
 * Drives one player character's battle HUD: the selection cursor and button, a portrait image, a
 * remaining-turn window, HP text and gauge, and the SP bar. Initialize caches the portrait's
 * default colour and scale and draws HP and SP. RequestCharaImageChangeParent moves the portrait
 * under a shared container and records the offsets that SetPosition and the move methods then use
 * to keep the portrait following the HUD. Selection, dark, grayscale and flash requests only set
 * flags, and RequestUIEffectUpdate applies them all together. The turn-small methods shrink and
 * restore the portrait from progress rates of 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PlayerUIController : CharacterUIController {

	[SerializeField] GameObject SelfCursol;			// 選択時のカーソル
	[SerializeField] Button SelfButton;				// 選択用のボタン

	[SerializeField] Image PlayerImage;				// プレイヤーのイメージ
	[SerializeField] Text NameSpace;				// 名前欄

	[SerializeField] RectTransform ActionWindow;	// 行動ウィンドウ
	[SerializeField] Text ActionWindowText;			// 「行動ウィンドウ」の残りターン数
	/// <summary>
	/// Padding added to the text's preferred width when sizing the window.
	/// </summary>
	[SerializeField] float ActionWindowAddWidth = 25;	// 行動ウィンドウの横幅を設定する際にテキストの長さに加えて大きさを追加する

	// ターンが小さい時の拡大縮小・位置の設定
	[SerializeField] Vector2 TurnSmallPivot = new Vector2( 1.0f , 0 );
	/// <summary>
	/// The target scale, pivot and offset of the small state; TurnSmallProc blends toward them and
	/// TurnSmallProcReverse blends back.
	/// </summary>
	[SerializeField] Vector2 TurnSmallScale = new Vector2( 0.8f  , 0.8f );
	[SerializeField] Vector2 TurnSmallAddPosition = new Vector2( 27 , -50 );

	/// <summary>
	/// World position recorded when the portrait is reparented, and the destination for
	/// RequestMoveUIToInit.
	/// </summary>
	Vector3 InitPosition = Vector3.zero;	// Playerを操作する際の初期座標
	Vector3 PrevPotision = Vector3.zero;	// 前の座標

	/// <summary>
	/// Offset from the HUD to the portrait at reparent time; it stays zero until
	/// RequestCharaImageChangeParent runs.
	/// </summary>
	Vector3 CharaImageDistance = Vector3.zero;	// キャライメージの距離を求める
	/// <summary>
	/// Anchored rest position of the portrait that ShakeCharaImage returns to; the turn-small
	/// methods refresh it.
	/// </summary>
	Vector2 InitCharaPosition = Vector2.zero;	// 初期座標

	float ScaleTimeRate = 1.0f;					// ScaleChangeProcの待機時間を調整するレート
	/// <summary>
	/// Kept so that a new scale request can stop the running animation before starting another.
	/// </summary>
	Coroutine ScaleChangeCoroutine = null;		// 実行中のScaleChangeProc

	Vector2 ExtendScale = Vector2.zero;			// 拡大のScale
	Color DarkColor = Color.white;				// 暗転のColor

	Vector2 InitScale = Vector2.zero;
	Color DefaultColor = Color.white;

	// ターンが小さくなる時に前回の大きさ・位置・・・等を保持
	Vector2 PrevTurnSmallPivot = Vector2.zero;
	Vector2 PrevTurnSmallScale = Vector2.zero;
	Vector2 PrevTurnSmallPosition = Vector2.zero;
	/// <summary>
	/// Portrait position right after the pivot switch, the base from which the small-state offset
	/// is applied.
	/// </summary>
	Vector2 InitTurnSmallPosition = Vector2.zero;

	bool ExtendOn = false;
	bool ScaleChange = false;	// exptendOnのフラグから拡大処理することを決めているのでAbilityの中でしか使わない
	bool GrayScaleOn = false;
	bool FlashOn = false;
	bool DarkOn = false;
	bool IsNowSmall = false;	// ターンが小さくなっている状態か

	/// <summary>
	/// The bar's fillAmount is the SP ratio times this value. For example, 50 of 100 SP fills
	/// 0.375.
	/// </summary>
	const float SP_BAR_MAX_RATE = 0.75f;       	// gaugeの最大幅はspMaxRateだけ使う
	const float HP_MIN_W = 3;					// 体力ゲージの最低幅
	/// <summary>
	/// Used as a margin from the right edge: a gauge below 100% is kept at least this far short of
	/// full.
	/// </summary>
	const float HP_MAX_W = 3;					// 体力ゲージの最大幅
	const string SP_SPACE = "DataSpace/SP_Space";//プレイヤーの数値HUDのオブジェクトの子オブジェクト名

	// --------- unity --------- //
	void OnDestroy() {
		FlashManager flash = SingletonMonoBehaviour<FlashManager>.Instance;
		// The null check skips removal when no FlashManager instance exists.
		if( flash != null) {
			flash.RemoveImage( PlayerImage );
		}
	}

	//---------- ペット機能用の追加や修正 ここから ----------
	[SerializeField]GameObject m_hpSpace = null;		//プレイヤーのステータスのHP表示のGameObject

	[SerializeField]Text   m_hpText	= null;				//プレイヤーのHPの数値を表示するテキスト

	int                    m_hp_now_value;				//プレイヤーの現在のHP
	int                    m_hp_max_value;				//プレイヤーのHPの最大値

	[SerializeField] Image m_hpGauge = null;			//プレイヤーのHPゲージの表示
	[SerializeField] Image m_hpGaugeDmg = null;			//残りHPに与えるダメージの視覚表現の画像

	[SerializeField] Image m_spGaugeBar;				//プレイヤーのSPゲージのゲージ画像
	[SerializeField] Text  m_spText = null;				//プレイヤーのSPの数値
	//---------- ペット機能用の追加や修正 ここまで ----------
	// --------- unity --------- //

	// 初期化
	public void Initialize( BattleScene _scene , Sprite _player , BattleScene.PlayerData _player_data , int _index ) {
		// Cache
		CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;

		// プレイヤーデータの初期化
		m_self_player = true;
		m_self_index = _index;

		// コンポーネントの取得
		SelfCursol.SetActive( false );

		// ボタンの設定
		SetPlayerButtonActive( false );

		// ボタンの識別の状態を更新
		ButtonController button_controller = SelfButton.gameObject.GetComponent<ButtonController>();
		// The index is added to the button's existing UniqueType, so Initialize should run once
		// per instance.
		button_controller.UniqueType += _index;

		// プレイヤーの画像
		// 画像の設定
		PlayerImage.sprite = _player;
		// Moves the pivot's X to the centre while keeping the current pivot Y.
		PlayerImage.rectTransform.SetPivotFixPosition( new Vector2( 0.5f , PlayerImage.rectTransform.pivot.y ) );

		// 初期カラーを保持しておく
		DefaultColor = PlayerImage.color;

		// 名前
		NameSpace.text = _player_data.GetName();

		// 属性
		Element_UpdateIcon( _player_data.Status_GetElement() );

		// 行動残りターン数ウィンドウの初期化
		ActionWindowHide();

		// The starting scale that RequestSelectOff returns to and RequestSelectOn measures its
		// enlargement from.
		InitScale = (Vector2)PlayerImage.rectTransform.localScale;
		ExtendScale = InitScale;

		//---------- ペット機能用の追加や修正 ここから ----------
		//プレイヤーのHPの初期化
		Hp_Initialize( _player_data );

		// SP
		Sp_Initialize( _scene , _player_data );
		//---------- ペット機能用の追加や修正 ここまで ----------

		// バフ初期化
		Buff_Initialize();
	}

	// プレイヤーキャラのUIのカーソルを表示・非表示
	public void SetCursolActive( bool _active ) {
		SelfCursol.SetActive( _active );
	}

	// プレイヤーのボタンの有効かどうか
	public void SetPlayerButtonActive( bool _active ) {
		SelfButton.interactable = _active;
		SelfButton.image.raycastTarget = _active;
	}

	// ボタンの押した状態にする
	public void RequestButtonPush( bool _anim_cancel = false ) {
		SelfButton.gameObject.GetComponent<ButtonItemList_NonList>().RequestStatePush( _anim_cancel );
	}

	// ButtonをGetする
	public GameObject GetBtn() {
		return SelfButton.gameObject;
	}

	// ターンが小さい場合に大きさ・位置等を設定
	public void SetTurnSmallData() {
		IsNowSmall = true;
		// Saves pivot, scale and position so TurnSmallProcReverse can restore them exactly.
		PrevTurnSmallPivot = PlayerImage.rectTransform.pivot;
		PrevTurnSmallScale = (Vector2)PlayerImage.rectTransform.localScale;
		PrevTurnSmallPosition = PlayerImage.rectTransform.anchoredPosition;

		PlayerImage.rectTransform.SetPivotFixPosition( TurnSmallPivot );
		InitTurnSmallPosition = PlayerImage.rectTransform.anchoredPosition;
	}

	// ターンが小さい状態
	public void TurnSmallProc( float _rate ) {
		// Example: with a previous scale of 1 and rate 0.5, the scale is 0.9 and the position
		// moves by half of (27, -50). The pivot is restored once rate reaches 1.
		Vector2 sub_scale = TurnSmallScale - PrevTurnSmallScale;
		PlayerImage.rectTransform.localScale = PrevTurnSmallScale + sub_scale * _rate;
		PlayerImage.rectTransform.anchoredPosition  = InitTurnSmallPosition + TurnSmallAddPosition * _rate;
		if( _rate >= 1.0f ) {
			PlayerImage.rectTransform.SetPivotFixPosition( PrevTurnSmallPivot );
		}
		// Keeps the shake rest position in step with the moving portrait.
		InitCharaPosition = PlayerImage.rectTransform.anchoredPosition;
	}

	// ターンが小さい場合に大きさ・位置等を設定（反転して戻していく際の設定）
	public void SetTurnSmallReverseData() {
		PlayerImage.rectTransform.SetPivotFixPosition( TurnSmallPivot );
	}

	// ターンが小さい状態を戻していく処理
	public void TurnSmallProcReverse( float _rate ) {
		Vector2 sub_scale = PrevTurnSmallScale - TurnSmallScale;
		PlayerImage.rectTransform.localScale = TurnSmallScale + sub_scale * _rate;

		// This works out to the negated TurnSmallAddPosition, so the position moves from the
		// offset spot back to InitTurnSmallPosition as the rate goes from 0 to 1.
		Vector2 turn_sub_positoin = InitTurnSmallPosition - ( InitTurnSmallPosition + TurnSmallAddPosition );
		PlayerImage.rectTransform.anchoredPosition = InitTurnSmallPosition + TurnSmallAddPosition + turn_sub_positoin * _rate;

		if( _rate >= 1.0f ) {
			// 値を保持して終了
			PlayerImage.rectTransform.SetPivotFixPosition( PrevTurnSmallPivot );
			// At the end the exact saved values are written back, so rounding in the blend leaves
			// no drift.
			PlayerImage.rectTransform.localScale = PrevTurnSmallScale;
			PlayerImage.rectTransform.anchoredPosition = PrevTurnSmallPosition;

			IsNowSmall = false;
		}
		InitCharaPosition = PlayerImage.rectTransform.anchoredPosition;
	}

	// ---------- ActionWindow ---------- //
	// 表示
	public void ActionWindowShow( string _text ) {
		ActionWindow.gameObject.SetActive( true );
		ActionWindowText.text = _text;

		float width = ActionWindowText.preferredWidth;
		// Example: text with a preferred width of 40 and padding of 25 gives a window 65 wide.
		ActionWindow.sizeDelta = new Vector2( width + ActionWindowAddWidth , ActionWindow.sizeDelta.y );
	}
	// 非表示
	public void ActionWindowHide() {
		ActionWindowText.text = string.Empty;
		ActionWindow.gameObject.SetActive( false );
	}
	// ---------- ActionWindow ---------- //

	// キャラクタの画像の親を入れ替える
	public void RequestCharaImageChangeParent() {
		// The second argument keeps the world position during reparenting, so the portrait does
		// not jump.
		PlayerImage.gameObject.transform.SetParent( GameObject.FindGameObjectWithTag( "Battle/Player/CharaImages" ).transform , true );

		// 初期ポジションの保持
		InitPosition = gameObject.transform.position;
		// PrevPotision is the starting point for RequestMoveUIToTarget until a completed move
		// updates it.
		PrevPotision = InitPosition;

		// 初期座標の保持
		InitCharaPosition = PlayerImage.rectTransform.anchoredPosition;

		// 親子関係になった際にイメージとの距離を保持しておく
		CharaImageDistance = gameObject.transform.position - PlayerImage.gameObject.transform.position;
	}

	// プレイヤーキャラの画像のSpriteを獲得
	public Sprite GetCharaImageSprite() {
		return PlayerImage.sprite;
	}

	// プレイヤーキャラのUIのポジション設定
	public void SetPosition( Vector3 _pos ) {
		// The portrait is no longer a child, so it is placed by hand at the HUD position minus the
		// stored offset.
		gameObject.transform.position = _pos;
		// プレイヤーキャラの画像は親子関係にならないので同じにする必要がある
		PlayerImage.gameObject.transform.position = gameObject.transform.position - CharaImageDistance;
	}

	// プレイヤーキャラのUIのポジション獲得
	public Vector3 GetPosition() {
		return gameObject.transform.position;
	}

	// プレイヤーキャラのUIの初期値ポジション獲得
	public Vector3 GetInitPosition() {
		return InitPosition;
	}

	// InitPositionからの補間でMoveする
	public void RequestMoveUIToInit( Vector3 _pos , float _rate , bool _y_cancel , bool _update_position ) {
		// Init座標まで移動させる
		Vector3 sub_pos = InitPosition - _pos;
		if( _y_cancel ) {			// Y座標を無効化
			_pos.y = InitPosition.y;
			sub_pos.y = 0;
		}

		// Example: _pos (0,0,0), InitPosition (100,50,0) and rate 0.5 give (50,25,0). With
		// _y_cancel set the result is (50,50,0).
		SetPosition( _pos + sub_pos * _rate );
		if( _update_position && _rate >= 1.0f ) {
			// 座標を更新する
			PrevPotision = gameObject.transform.position;
		}
	}

	// targetまでのMove
	public void RequestMoveUIToTarget( Vector3 _pos , float _rate , bool _y_cancel , bool _update_position ) {
		// Moves from the last stored position toward _pos. With _y_cancel the Y stays at
		// PrevPotision's Y. PrevPotision is updated only at rate 1 or more when requested.
		Vector3 sub_pos = _pos - PrevPotision;
		if( _y_cancel ) {			// Y座標を無効化
			sub_pos.y = 0;
		}

		SetPosition( PrevPotision + ( sub_pos * _rate ) );
		if( _update_position == true && _rate >= 1.0f ) {
			// 座標を更新する
			PrevPotision = gameObject.transform.position;
		}
	}

	// キャラ画像をシェイクさせる初期ポジションにして反映させる
	public void ShakeCharaImage( bool _end , Vector2 _add_pos ) {
		// まずは初期の座標へ戻す、終了の場合はここで初期座標に戻した状態で終了
		PlayerImage.rectTransform.anchoredPosition = InitCharaPosition;
		// 終了の場合は戻して終了
		if( _end ) {
			return;
		}

		// シェイクする値を反映させる
		PlayerImage.rectTransform.anchoredPosition += _add_pos;
	}

	// キャラクタの画像を一番上に描画する
	public void RequestCharaImageDrawOrderFirst() {
		// SetAsFirstSibling draws the portrait before its siblings, so they render over it.
		PlayerImage.gameObject.transform.SetAsFirstSibling();
	}

	// キャラクタの画像を一番下に描画する
	public void RequestCharaImageDrawOrderLast() {
		PlayerImage.gameObject.transform.SetAsLastSibling();
	}

	// UIエフェクトのリクエスト
	// 拡大処理のリクエスト(色はFlashの設定を使用する)
	public void RequestSelectOn( Vector2 _extend_scale , float _time_scale ) {
		// TurnSmall用の調整
		if( IsNowSmall ) {
			// Keeps the same enlargement on top of the small scale. For example, small 0.8,
			// initial 1 and requested 1.2 give 1.0.
			ExtendScale = TurnSmallScale + ( _extend_scale - InitScale );
		}
		else {
			ExtendScale = _extend_scale;
		}
		ExtendOn = true;
		ScaleChange = true;			// 大きさを変化させるのは大きくするときだけ
		ScaleTimeRate = _time_scale;

		// 点滅開始
		FlashOn = true;

		// 暗転をキャンセル
		DarkOn = false;

		RequestUIEffectUpdate();
	}
	// 拡大処理のリクエスト(色はFlashの設定を使用する)
	public void RequestSelectOff( bool _dark_off_cancel , float _time_scale ) {
		// TurnSmall用の調整
		if( IsNowSmall ) {
			// Deselecting returns to the small scale while small, and otherwise to the initial
			// scale.
			ExtendScale = TurnSmallScale;
		}
		else {
			ExtendScale = InitScale;
		}
		ExtendOn = false;
		ScaleChange = true;			// 大きさを変化させるのは大きくするときだけ
		ScaleTimeRate = _time_scale;

		// 点滅をキャンセル
		FlashOn = false;

		if( _dark_off_cancel == false ) {
			DarkOn = false;			// 暗転をキャンセル(キャンセルしない場合のみ実行)
		}

		RequestUIEffectUpdate();
	}

	// 暗転処理のリクエスト
	public void RequestDark( Color _color ) {
		// 暗転色を変更する
		DarkColor = _color;

		// 暗転を有効
		DarkOn = true;

		RequestUIEffectUpdate();
	}

	// 暗転を無効化するリクエスト
	public void RequestDarkCancel() {
		// 暗転を無効
		DarkOn = false;

		RequestUIEffectUpdate();
	}

	// グレースケール処理のリクエスト
	public void RequestGrayScaleOn() {
		// グレースケールを有効
		GrayScaleOn = true;

		RequestUIEffectUpdate();
	}

	// グレースケール処理のリクエスト(無効化)
	public void RequestGrayScaleOff() {
		// グレースケールを無効
		GrayScaleOn = false;

		RequestUIEffectUpdate();
	}

	// リクエストされたUIエフェクトを更新する
	void RequestUIEffectUpdate() {
		// 大きさの開閉
		if( ScaleChange ) {
			// Base duration is 0.05 s, scaled by ScaleTimeRate. A new request stops the running
			// coroutine before starting another.
			if( ScaleChangeCoroutine != null ) {
				StopCoroutine( ScaleChangeCoroutine );
			}
			ScaleChangeCoroutine = StartCoroutine( ScaleChangeProc( 0.05f * ScaleTimeRate , ExtendScale ) );
			ScaleChange = false;
		}

		// 拡大時には写真を最後に描画する
		if( ExtendOn ) {
			// An enlarged portrait is moved to last sibling so it renders over the other
			// portraits.
			RequestCharaImageDrawOrderLast();
		}

		// グレイスケール
		if( GrayScaleOn ) {
			// The material index is chosen only by the grayscale flag: 1 when it is on, 0 when it
			// is off.
			PlayerImage.material = SingletonMonoBehaviour<MaterialManager>.Instance.GerMaterial( 1 );
		}
		else {
			PlayerImage.material = SingletonMonoBehaviour<MaterialManager>.Instance.GerMaterial( 0 );
		}

		// 色を通常へ戻す
		if( DarkOn ) {
			// Dark colour takes priority. The default colour is restored only when neither dark
			// nor flash is on, and while flashing the colour is left as it is.
			PlayerImage.color = DarkColor;
		}
		else if( FlashOn == false ) {
			PlayerImage.color = DefaultColor;
		}

		// 点滅状態切り替え
		if( FlashOn ) {
			// Registering or removing the portrait with FlashManager follows FlashOn on every
			// update.
			SingletonMonoBehaviour<FlashManager>.Instance.AddImage( PlayerImage , 1 );
		}
		else {
			SingletonMonoBehaviour<FlashManager>.Instance.RemoveImage( PlayerImage );
		}
	}

	// 大きさを変化させる
	IEnumerator ScaleChangeProc( float _time , Vector2 _target_scale ) {
		// Init
		float m_end_time = _time + Time.time;
		Vector2 m_init_scale = (Vector2)PlayerImage.rectTransform.localScale;
		Vector2 m_sub_scale = _target_scale - m_init_scale;

		// Update
		while( true ) {
			// This is the remaining fraction, flipped below into progress. For example, with a
			// 0.05 s duration and 0.02 s elapsed, remaining is 0.6 and progress is 0.4.
			float m_rate = Mathf.Clamp01( ( m_end_time - Time.time ) / _time );		// 1 ~ 0 に減算される
			if( m_rate <= 0 ) {		// 0 ~ 1 に値を補正する
				break;
			}
			m_rate = 1.0f - m_rate;

			PlayerImage.rectTransform.localScale = m_init_scale + m_sub_scale * m_rate;

			yield return null;
		}

		// 終了の際に値がズレないようにする
		PlayerImage.rectTransform.localScale = _target_scale;
	}

	// SpのNumberを表示させる位置を獲得（in : ワールド座標系）
	public Vector3 GetSpNumberCreatePosition( bool _get_random = false ) {
		// 値をここでは変化させないので保持をしておく
		Vector3 m_position = m_spGaugeBar.transform.position;

		// ゲージの求めるのは上の方
		m_spGaugeBar.rectTransform.anchoredPosition = new Vector2( m_spGaugeBar.rectTransform.anchoredPosition.x , m_spGaugeBar.rectTransform.anchoredPosition.y + m_spGaugeBar.rectTransform.sizeDelta.y / 2 );

		// ランダム
		if( _get_random ) {
			float rand_max = 150;
			// Adds a random shift of up to 75 units either way on each axis to the point at the
			// top edge of the bar.
			m_spGaugeBar.rectTransform.anchoredPosition = new Vector2( m_spGaugeBar.rectTransform.anchoredPosition.x + ( Random.Range( 0,rand_max ) - rand_max / 2 ) , m_spGaugeBar.rectTransform.anchoredPosition.y + ( Random.Range( 0,rand_max ) - rand_max / 2 ) );
		}
		Vector3 result = m_spGaugeBar.transform.position;
		// The bar's original world position is restored, so the probe leaves no visible move.
		m_spGaugeBar.transform.position = m_position;

		return result;
	}

	//---------- ペット機能用の追加や修正 ここから ----------
	// ---------- HP・ここから ---------- //
	// 体力をセットする
	void Hp_Initialize(BattleScene.PlayerData _data) {
		m_hp_now_value = _data.Status_GetHP();
		m_hp_max_value = _data.Status_GetHPMax();

		// UI設定
		Hp_SetUI( m_hp_now_value , m_hp_max_value );

		// テキストの幅に合わせて右上寄せで表示
		m_hpText.rectTransform.sizeDelta = new Vector2( m_hpText.preferredWidth , m_hpText.rectTransform.sizeDelta.y );
		// The text rect is shrunk to fit the text and right-aligned, so the number stays anchored
		// at its right edge.
		m_hpText.alignment = TextAnchor.UpperRight;
	}

	// プレイヤーのHPのUIの設定
	void Hp_SetUI( int _start_value , int _end_value ) {
		Hp_SetText();
		Hp_SetGauge( _start_value , _end_value );
	}

	// プレイヤーのHPのテキストを表示
	void Hp_SetText() {
		m_hpText.text = m_hp_now_value + "/" + m_hp_max_value;
	}

	// プレイヤーのHPのゲージを表示
	void Hp_SetGauge( int _start_value , int _end_value ) {
		RectTransform parent = (RectTransform)m_hpGauge.transform.parent;

		// 体力のゲージ量が上がるか下がるか
		if( _start_value > _end_value ) {
			// 値を減少させる場合はダメージ量のゲージが下がっていくのに合わせて徐々に減少していく、そして最後の時だけ表示させるようにする
			float rate;
			float width;

			// 現在の体力のゲージ
			rate= Mathf.Clamp01( (float)_end_value / m_hp_max_value );
			// The parent's width is the full-gauge width.
			width = rate * parent.sizeDelta.x;
			// 最低値を超えない
			if( rate > 0 && width < HP_MIN_W ) {
				width = HP_MIN_W;
			}
			if( rate < 1.0f ) {
				// 最大値を超えない
				if( width > parent.sizeDelta.x - HP_MAX_W ) {
					// Example: parent width 100 and 99 of 100 HP give 99, which is capped to 97 so
					// a nearly full bar still shows a gap.
					width = parent.sizeDelta.x - HP_MAX_W;
				}
			}
			m_hpGauge.rectTransform.sizeDelta = new Vector2( width , m_hpGauge.rectTransform.sizeDelta.y );

			// 体力の被ダメージゲージ
			rate = Mathf.Clamp01( (float)( m_hp_now_value - _end_value ) / m_hp_max_value );
			// The damage bar spans stored HP minus the end value and has no minimum or maximum
			// width.
			width = rate * parent.sizeDelta.x;
			m_hpGaugeDmg.rectTransform.sizeDelta = new Vector2( width , m_hpGaugeDmg.rectTransform.sizeDelta.y );
		}
		else {
			// 値を増加させる場合は徐々に増加していき最後の時だけ表示させるようにする
			m_hpGaugeDmg.rectTransform.sizeDelta = new Vector2( 0 , m_hpGaugeDmg.rectTransform.sizeDelta.y );

			// Rising or equal values ignore start and end, clear the damage bar and draw from
			// stored HP.
			float rate = Mathf.Clamp01( (float)m_hp_now_value / m_hp_max_value );
			float width = rate * parent.sizeDelta.x;

			// 最低値を超えない
			if( rate > 0 && width < HP_MIN_W ) {
				width = HP_MIN_W;
			}
			if( rate < 1.0f ) {
				// 最大値を超えない
				if( width > parent.sizeDelta.x - HP_MAX_W ) {
					width = parent.sizeDelta.x - HP_MAX_W;
				}
			}
			m_hpGauge.rectTransform.sizeDelta = new Vector2( width , m_hpGauge.rectTransform.sizeDelta.y );
		}
	}

	// HPのイメージを設定する
	public void Hp_SetNowImage( int _value , int _start_value , int _end_value ) {
		m_hp_now_value = _value;

		Hp_SetUI( _start_value , _end_value );
	}

	// HPのイメージを設定する
	public void Hp_SetMaxImage( int _value ) {
		m_hp_max_value = _value;

		// Equal start and end take the non-decreasing branch, redrawing text and gauge from
		// current HP against the new max.
		Hp_SetUI( _value , _value );
	}

	// プレイヤーのHPのGameObjectのアクティブ化をするかしないか
	public void Hp_SetActive( bool _active ) {
		m_hpSpace.SetActive( _active );
	}

	// 現在の残りHP値を返す
	public int Hp_GetNowValue() {
		return m_hp_now_value;
	}
	// ---------- HP・ここまで ---------- //

	// ---------- SP・ここから ---------- //
	// SPの初期化
	void Sp_Initialize( BattleScene _scene , BattleScene.PlayerData _data ) {
		Sp_SetBar( _data.Status_GetSP() , _data.Status_GetSPMax() );
		m_spText.text = _data.Status_GetSP().ToString();
	}

	// SPのBar
	void Sp_SetBar( int _now , int _max ) {
		// Example: 30 of 60 SP gives 0.75 × 0.5 = 0.375.
		m_spGaugeBar.fillAmount = SP_BAR_MAX_RATE * ( (float)_now / _max );
	}

	// プレイヤーのSPのUIの設定
	public void Sp_SetUI( BattleScene _scene , int _sp , int _sp_max ) {
		Sp_SetBar( _sp , _sp_max );
		m_spText.text = _sp.ToString();
	}

	// SPのUIのオブジェクトを獲得
	public GameObject Sp_GetUI() {
		// Looks up the SP display by its child path under this HUD object on each call.
		return gameObject.transform.Find( SP_SPACE ).gameObject;
	}
	// ---------- SP・ここまで ---------- //
	//---------- ペット機能用の追加や修正 ここまで ----------
}
