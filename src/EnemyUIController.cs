/*
 * Drives one enemy's battle HUD: the selection cursor and button, name, element icon,
 * creation-guide anchor, HP and damage gauges, a blinking quest icon and an auto-target icon.
 * Initialize runs first. It sets the inherited player flag and index, hides the overlays, shifts
 * the creation guide by a per-enemy table value and stores the starting HP and max HP.
 * Hp_SetNowImage and Hp_SetMaxImage update those stored values and redraw both gauges through
 * Hp_SetImage. SetHitPoint and SetHitPointDamage instead size the gauges directly from values
 * passed in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EnemyUIController : CharacterUIController {

	[SerializeField] GameObject SelfCursol;			// 選択時のカーソル
	[SerializeField] Text NameSpace;		// 名前欄
	[SerializeField] GameObject m_enemyCreateGuide; // エネミー生成ガイド
	[SerializeField] Button SelfButton;				// 選択用のボタン
	[SerializeField] CanvasGroup SelfCanvasGroup;	// UIのキャンバスグループ

	[SerializeField] RectTransform HitPointMask;
	[SerializeField] Image HitPointGauge;
	[SerializeField] Image DamageGauge;
	/// <summary>
	/// Applied only when the HP rate is above zero, so an empty gauge still collapses to zero
	/// width.
	/// </summary>
	[SerializeField] float HitPointGaugeMinWidth;   // ゲージの最低幅

	[SerializeField] Image m_autoTargetIcon;	// オートターゲット時のアイコン

	const string QUEST_ICON = "quest_icon";	// クエストのアイコン

	const float QUEST_EFF_ALPHA_SPEED = 1.9f;	// クエストアイコンのエフェクトのアルファ値加算スピード

	/// <summary>
	/// Seeded by HP_Initialize and replaced by Hp_SetNowImage and Hp_SetMaxImage; Hp_SetImage
	/// divides by the max value to get gauge rates.
	/// </summary>
	private int m_hp_now_value;
	private int m_hp_max_value;

	// 初期化
	public void Initialize(BattleScene.EnemyData _enemy_data , int _index) {
		// Cache
		CacheManager cache = SingletonMonoBehaviour<CacheManager>.Instance;
		LoadDataManager loadData = SingletonMonoBehaviour<LoadDataManager>.Instance;
		int enemy_number = _enemy_data.GetSelfID();

		// 敵データの初期化
		m_self_player = false;
		m_self_index = _index;

		// コンポーネントの取得
		SelfCursol.SetActive(false);
		// The quest icon is found by child name and stays hidden until RequestStartQuestEff shows
		// it.
		gameObject.transform.Find(QUEST_ICON).gameObject.SetActive(false);
		SetAutoTargetIconActive( false );

		// 名前
		NameSpace.text = _enemy_data.GetName();

		// 属性
		Element_UpdateIcon( _enemy_data.Status_GetElement() );

		// ボタンの設定
		SetEnemyButtonActive(false);

		// ボタンの識別の状態を更新
		ButtonController button_controller = SelfButton.gameObject.GetComponent<ButtonController>();
		// The index is added to whatever UniqueType the button already holds, so calling
		// Initialize twice on one instance would add it twice.
		button_controller.UniqueType += _index;

		// 生成ガイドの位置调整
		RectTransform enemy_create_guid_rect = (RectTransform)m_enemyCreateGuide.transform;
		// The table value is divided by 100 and added to the guide's current Y, so the shift is
		// relative to its serialized position.
		enemy_create_guid_rect.anchoredPosition = new Vector2(enemy_create_guid_rect.anchoredPosition.x , enemy_create_guid_rect.anchoredPosition.y + loadData.m_enemy_i[enemy_number, 20] / 100f);

		// バフ初期化
		Buff_Initialize();

		// HP初期化
		HP_Initialize(_enemy_data);
	}

	// エネミー生成ガイドのポジションを獲得
	public Vector3 GetEnemyCreatePosition() {
		return m_enemyCreateGuide.transform.position;
	}

	// UIのアルファ値の設定
	public void SetUIAlpha(float _alpha) {
		SelfCanvasGroup.alpha = _alpha;
	}

	// エネミーのボタンの有効かどうか
	public void SetEnemyButtonActive(bool _active) {
		SelfButton.interactable = _active;
		// Turning off raycastTarget as well as interactable stops the disabled button's image from
		// catching pointer hits.
		SelfButton.image.raycastTarget = _active;
	}

	// ボタンの押した状態にする
	public void RequestButtonPush(bool _anim_cancel = false) {
		SelfButton.gameObject.GetComponent<ButtonItemList_NonList>().RequestStatePush(_anim_cancel);
	}

	// カーソルのアクティブ化
	public void SetCursolActive(bool _active) {
		SelfCursol.SetActive(_active);
	}

	// ButtonをGetする
	public GameObject GetBtn() {
		return SelfButton.gameObject;
	}

	// 体力をセットする
	public void SetHitPoint( int _hp , BattleScene.EnemyData _enemy_data ) {
		// The damage gauge is cleared first, so only the HP bar shows after this call.
		DamageGauge.rectTransform.sizeDelta = new Vector2( 0 , DamageGauge.rectTransform.sizeDelta.y );

		float rate = Mathf.Clamp01( (float)_hp / _enemy_data.Status_GetHPMax() );
		float width = rate * HitPointMask.sizeDelta.x;

		// 最低幅を設定
		if( rate > 0 &&  width < HitPointGaugeMinWidth ) {
			width = HitPointGaugeMinWidth;
		}
		HitPointGauge.rectTransform.sizeDelta = new Vector2( width , HitPointGauge.rectTransform.sizeDelta.y );
	}

	// 被ダメージをセットする
	public void SetHitPointDamage( int _damage , BattleScene.EnemyData _enemy_data ) {
		// No minimum width here. For example, 250 damage against 1000 max HP on a 200-wide mask
		// gives 50.
		float rate = Mathf.Clamp01( (float)_damage / _enemy_data.Status_GetHPMax() );
		float width = rate * HitPointMask.sizeDelta.x;

		DamageGauge.rectTransform.sizeDelta = new Vector2( width , DamageGauge.rectTransform.sizeDelta.y );
	}

	// ---------- HP・ここから ---------- //
	// 体力の初期化
	void HP_Initialize(BattleScene.EnemyData _data) {
		m_hp_now_value = _data.Status_GetHP();
		m_hp_max_value = _data.Status_GetHPMax();
	}

	// HPのイメージを設定する
	public void Hp_SetMaxImage( int _value ) {
		m_hp_max_value = _value;

		// Passing the current value as both start and end takes the non-decreasing branch, so the
		// HP bar is redrawn from the current HP against the new max.
		Hp_SetImage( m_hp_now_value , m_hp_now_value );
	}

	// HPのイメージを設定する
	public void Hp_SetNowImage( int _value , int _start_value , int _end_value ) {
		m_hp_now_value = _value;

		Hp_SetImage( _start_value , _end_value );
	}

	// HPのイメージの設定
	void Hp_SetImage( int _start_value , int _end_value ) {
		// 体力のゲージ量が上がるか下がるか
		if( _start_value > _end_value ) {
			// 値を減少させる場合はダメージ量のゲージが下がっていくのに合わせて徐々に減少していく、そして最後の時だけ表示させるようにする
			float rate;
			float width;

			// 現在の体力のゲージ
			rate= Mathf.Clamp01( (float)_end_value / m_hp_max_value );
			// Decreasing case with max 100, a 200-wide mask, stored HP 80 and end value 50: the HP
			// bar is 100 wide and the damage bar is (80-50)/100*200 = 60.
			width = rate * HitPointMask.sizeDelta.x;
			// 最低幅を設定
			if( rate > 0 && width < HitPointGaugeMinWidth ) {
				width = HitPointGaugeMinWidth;
			}
			HitPointGauge.rectTransform.sizeDelta = new Vector2( width , HitPointGauge.rectTransform.sizeDelta.y );

			// 体力の被ダメージゲージ
			rate = Mathf.Clamp01( (float)( m_hp_now_value - _end_value ) / m_hp_max_value );
			width = rate * HitPointMask.sizeDelta.x;
			DamageGauge.rectTransform.sizeDelta = new Vector2( width , DamageGauge.rectTransform.sizeDelta.y );
		}
		else {
			// 値を増加させる場合は徐々に増加していき最後の時だけ表示させるようにする
			DamageGauge.rectTransform.sizeDelta = new Vector2( 0 , DamageGauge.rectTransform.sizeDelta.y );

			// Rising or equal values ignore the start and end numbers and draw from the stored
			// current HP with no damage bar.
			float rate = Mathf.Clamp01( (float)m_hp_now_value / m_hp_max_value );
			float width = rate * HitPointMask.sizeDelta.x;

			// 最低幅を設定
			if( rate > 0 &&  width < HitPointGaugeMinWidth ) {
				width = HitPointGaugeMinWidth;
			}
			HitPointGauge.rectTransform.sizeDelta = new Vector2( width , HitPointGauge.rectTransform.sizeDelta.y );
		}
	}

	// 現在の残りHP値を返す
	public int Hp_GetNowValue() {
		return m_hp_now_value;
	}
	// ---------- HP・ここまで ---------- //

	// ---------- クエスト・ここから ---------- //
	// クエストのエフェクト開始リクエスト
	public void RequestStartQuestEff(float _time) {
		// Each call starts its own coroutine, and earlier ones keep running, so overlapping calls
		// all drive the same icon.
		StartCoroutine( QuestEffProc( _time ) );
	}


	// クエストエフェクト
	IEnumerator QuestEffProc(float _time) {
		// XOR with true toggles the fade direction in the loop below.
		bool DUMMY_VALUE = true;		// ガベコレ用

		// Cache
		Image icon = gameObject.transform.Find( QUEST_ICON ).gameObject.GetComponent<Image>();

		icon.gameObject.SetActive( true );
		icon.SetAlpha( 0.0f );

		// A zero or negative duration exits on the first check, leaving the icon hidden at alpha
		// 0.
		float end_time = Time.time + _time;

		bool sign = true;
		while( true ) {
			// 時間が経過したら終了
			if( Time.time > end_time ) {
				break;
			}

			// 色を点滅させる
			float add_alpha = Time.deltaTime * QUEST_EFF_ALPHA_SPEED;
			float temp = icon.color.a;

			// Any overshoot past 1 or 0 is reflected back. For example, alpha 0.9 rising by 0.2
			// reaches 1.1, flips direction with 0.1 left over, then drops to 0.9.
			do{
				if( sign ) {
					// 増加させる
					temp += add_alpha;

					// 最大値を超えたら反対の符号に変更
					if( temp >= 1.0f ) {
						sign ^= DUMMY_VALUE;

						add_alpha = temp - 1.0f;
						temp = 1.0f;
					}
					else {
						break;
					}
				}
				else {
					// 減少させる
					temp -= add_alpha;

					// 最小値を超えたら反対の符号に変更
					if( temp <= 0.0f ) {
						sign ^= DUMMY_VALUE;

						add_alpha = 0.0f - temp;
						temp = 0.0f;
					}
					else {
						break;
					}
				}
			}while( true );	// 超えた分を反対の符号で反映し終わるまで繰り返す

			icon.SetAlpha( temp );
			yield return null;
		}

		// On exit the icon is reset to transparent and hidden so it does not stay half-faded.
		icon.SetAlpha( 0.0f );
		icon.gameObject.SetActive( false );
	}
	// ---------- クエスト・ここまで ---------- //


	// ---------- AutoTarget・ここから ---------- //

	// オートターゲット時のアイコンのアクティブ
	public void SetAutoTargetIconActive( bool _active ) {
		m_autoTargetIcon.gameObject.SetActive( _active );

		if( _active ) {
			// Showing the icon also restores full alpha after any earlier
			// SetAutoTargetIconSetAlpha fade.
			m_autoTargetIcon.SetAlpha( 1.0f );
		}
	}

	// オートターゲット時のアイコンのアルファ値設定
	public void SetAutoTargetIconSetAlpha( float _alpha ) {
		m_autoTargetIcon.SetAlpha( _alpha );
	}

	// オートターゲット時のアイコンのアルファ値獲得
	public float GetAutoTargetIconGetAlpha() {
		return m_autoTargetIcon.color.a;
	}

	// オートターゲット時のアイコンのPosYを取得
	public float GetAutoTargetIconPosY() {
		return m_autoTargetIcon.rectTransform.anchoredPosition.y;
	}

	// オートターゲット時のアイコンのPosYの設定
	public void SetAutoTargetIconPosY( float _value ) {
		m_autoTargetIcon.rectTransform.anchoredPosition = new Vector2( m_autoTargetIcon.rectTransform.anchoredPosition.x , _value );
	}
	// ---------- AutoTarget・ここまで ---------- //
}
