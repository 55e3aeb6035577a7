/*
 * Shows a brief image where the screen is touched. Each frame it asks MultiTouchManager about
 * every slot, without the UI filter. It spawns a tap image on Click or a swipe image on Touch_Move
 * at that slot's position. Images come from a pool of at most 64 prefab instances, reused once
 * their timer runs out. UpdateEffect fades each live image over 0.27 s of unscaled time, shrinking
 * swipes and growing taps, then hides it. m_entry skips the pass when nothing is live.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchEffect : MonoBehaviour {

	public class cTouchEff
	{
		public Image	m_img;
		public float	m_timer;
		public int		m_kind;
		public float	m_alpha;

		public cTouchEff( Image _img )
		{
			m_img = _img;
		}
	}

	private	const	int	MAX_LENGTH	= 64;
	private	const	int	KIND_SWIPE	= 0;
	private	const	int	KIND_TAP	= 1;

	private	const	float	TIMER_SWIPE	= 0.27f;
	private	const	float	TIMER_TAP	= 0.27f;

	private	const	float	SCALE_SWIPE	= 1.2f;
	private	const	float	SCALE_TAP	= 1.5f;

	[ SerializeField ]	private	GameObject		m_prefab;

	[ SerializeField ]	private	Sprite			m_swipe_img;
	[ SerializeField ]	private	Sprite			m_tap_img;

						private	bool			m_entry;

						private	List< cTouchEff >		m_datas = new List<cTouchEff>( MAX_LENGTH );

	void Awake()
	{
		//基準縦横サイズを設定
		CanvasScaler cs = this.gameObject.GetComponent<CanvasScaler>();
		// Needs a CanvasScaler on this same object.
		cs.referenceResolution = new Vector2( Util.GetPlayDisplaySizeW() ,Util.GetPlayDisplaySizeH() );
	}

	void Update () {
		EntryEffect();
		UpdateEffect();
	}

	/// <summary>
	/// エフェクトの登録をする
	/// </summary>
	void EntryEffect()
	{
		MultiTouchManager instance = SingletonMonoBehaviour<MultiTouchManager>.Instance;
		if( instance == null ) {
			return;
		}

		for( int i = 0 ; i < MultiTouchManager.MULTI_MAX_LENGTH ; i ++ ) {
			// Click is checked first, so a slot with both flags gives a tap rather than a swipe.
			if( instance.CheckTouch( eTouch.Click ,i ,false ) ) {
				Entry( KIND_TAP ,instance.GetPositon(i));
			}
			else if( instance.CheckTouch( eTouch.Touch_Move ,i ,false )) {
				Entry( KIND_SWIPE ,instance.GetPositon(i));
			}
		}
	}

	/// <summary>
	/// 配列にエフェクトを登録
	/// </summary>
	void Entry( int _type ,Vector2 _pos )
	{
		// The first idle effect, one whose timer is zero or below, is reused before a new one is
		// made.
		foreach( var eff in m_datas ) {
			//再生中は飛ばす
			if( 0f < eff.m_timer ) {
				continue;
			}

			//再生できるものがあったらそこに登録して終了
			Entry( eff ,_type ,_pos );
			return;
		}

		//最大数だったら処理しない
		int big_pro_length = m_datas.Count;
		// With 64 effects playing, further requests are dropped.
		if( big_pro_length == MAX_LENGTH ) {
			return;
		}

		//インスタンス生成
		cTouchEff data = new cTouchEff(Instantiate(m_prefab ,this.gameObject.transform).GetComponent<Image>());
		m_datas.Add( data );

		//登録する
		Entry( data ,_type ,_pos );
	}

	void Entry( cTouchEff _e ,int _type ,Vector2 _pos )
	{
		m_entry = true;
		if( _type == KIND_SWIPE ) {
			_e.m_timer = TIMER_SWIPE;
			_e.m_alpha = 1f;
			_e.m_img.sprite = m_swipe_img;
			_e.m_img.rectTransform.localScale = new Vector3(SCALE_SWIPE ,SCALE_SWIPE ,1f);
		}
		else {
			_e.m_timer = TIMER_TAP;
			_e.m_alpha = 1f;
			_e.m_img.sprite = m_tap_img;
			_e.m_img.rectTransform.localScale = new Vector3(SCALE_TAP ,SCALE_TAP ,1f);
		}
		_e.m_kind = _type;

		_e.m_img.gameObject.SetActive( true );
		_e.m_img.rectTransform.anchoredPosition = _pos;
		_e.m_img.SetAlpha( _e.m_alpha );
		// Native size is applied after the sprite is set, so the rect takes the new sprite's size.
		_e.m_img.SetNativeSize();
	}

	/// <summary>
	/// 配列の中身を更新して表示
	/// </summary>
	void UpdateEffect()
	{
		if( m_entry == false ) {
			return;
		}

		bool any = false;

		float time;
		foreach( var eff in m_datas ) {
			if( eff.m_timer <= 0f ) {
				continue;
			}

			any = true;

			if( eff.m_kind == KIND_SWIPE ) {
				// A swipe fades and shrinks together: at 0.135 s left, alpha is 0.5 and scale is
				// 0.6, falling from 1.2 toward 0.
				time = eff.m_timer / TIMER_SWIPE;
				eff.m_img.SetAlpha( time );
				time = SCALE_SWIPE * time;
				eff.m_img.rectTransform.localScale = new Vector3(time ,time ,1f);
			}
			else {
				time = eff.m_timer / TIMER_TAP;
				eff.m_img.SetAlpha( time );

				// A tap fades while it grows from 1.5 toward 2.5: at 0.135 s left, alpha is 0.5
				// and scale is 2.0.
				time = 1f - time;
				time = SCALE_TAP + time;
				eff.m_img.rectTransform.localScale = new Vector3(time ,time ,1f);
			}

			//タイマー更新
			eff.m_timer -= Time.unscaledDeltaTime;
			if( eff.m_timer <= 0f ) {
				eff.m_img.gameObject.SetActive( false );
			}
		}

		// When no effect is live, later frames skip this loop until Entry sets the flag again.
		m_entry = any;
	}
}
