/*
 * Draws DebugManager's immediate-mode debug screens for the inventory and for other settings,
 * using UseScrollView, UseHorizontalScope and UseButton. Button callbacks mostly change state
 * fields such as m_item_proc, m_item_kind and m_other_proc, and those fields pick which screen is
 * drawn on later passes. The item screens read master tables from the LoadDataManager singleton
 * and change the inventory through the SaveDataManager singleton (Item_NewAdd, Item_Release,
 * Item_CheckNowEquipUser). DebugOther_GUI handles the back button and then dispatches m_other_proc
 * to the gold, play-time, purchase-flag and effect-list sub-screens.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public partial class DebugManager : MonoBehaviour
{
	//debug用
	private void DebugItem_Top()
	{
		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			this.UseHorizontalScope( null, () =>
			{
				this.UseButton( "武器", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					this.m_item_proc = 1;
					this.m_item_kind = 0;
				}, Util.eColorList.Gray );
				this.UseButton( "防具", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					this.m_item_proc = 1;
					this.m_item_kind = 1;
				}, Util.eColorList.Gray );
			} );

			this.UseHorizontalScope( null, () =>
			{
				this.UseButton( "指輪", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					this.m_item_proc = 1;
					this.m_item_kind = 2;
				}, Util.eColorList.Gray );
				this.UseButton( "パッシブスキル", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					this.m_item_proc = 1;
					this.m_item_kind = 3;
				}, Util.eColorList.Gray );
			} );

			this.UseHorizontalScope( null, () =>
			{
				this.UseButton( "素材", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					this.m_item_proc = 1;
					this.m_item_kind = 4;
				}, Util.eColorList.Gray );
			} );

		} );
	}

	/// <summary>
	/// Kinds 0 to 3 offer single add (m_item_proc 3), add all, single discard (m_item_proc 2) and
	/// discard all, and passives also get a visibility toggle. Kind 4 only records whether the
	/// material screen should add or discard.
	/// </summary>
	private void DebugItem_ActionSelect()
	{
		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			switch ( this.m_item_kind )
			{
			case 0:			//武器
			case 1:			//防具
			case 2:			//指輪
			case 3:			//パッシブスキル
				{
					this.UseHorizontalScope( null, () =>
					{
						this.UseButton( "獲得", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
						{
							this.m_item_proc = 3;
						}, Util.eColorList.Gray );
						this.UseButton( "全て１つずつ獲得", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
						{
							var equip_data = SingletonMonoBehaviour<LoadDataManager>.Instance;
							var save_base = SingletonMonoBehaviour<SaveDataManager>.Instance;

							int max;
							// For passives the id is just the row index of m_passive_i. For
							// equipment, column 0 of a row holds the id, and a -1 in column 1
							// marks a row that is skipped, as in DebugItem_EquipAdd.
							if ( this.m_item_kind == 3 )                max = equip_data.m_passive_i.GetLength( 0 );
							else                                        max = equip_data.m_equip_i[ this.m_item_kind ].GetLength( 0 );

							for ( int i = 0; i < max; i++ )
							{
								int now_id;
								if ( this.m_item_kind == 3 )            now_id = i;
								else
								{
									if ( equip_data.m_equip_i[ this.m_item_kind ][ i ][ 1 ] == -1 )   continue;
									now_id = equip_data.m_equip_i[ this.m_item_kind ][ i ][ 0 ];
								}
								int res = save_base.Item_NewAdd( this.m_item_kind, now_id );
								// A -1 result from Item_NewAdd ends the whole loop, so no later
								// entries are tried once one add fails.
								if ( res == -1 )      break;
							}
						}, Util.eColorList.Gray );
					} );
					this.UseHorizontalScope( null, () =>
					{
						this.UseButton( "捨てる", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
						{
							this.m_item_proc = 2;
						}, Util.eColorList.Gray );
						this.UseButton( "全て捨てる（装備中以外）", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
						{
							var save_base = SingletonMonoBehaviour<SaveDataManager>.Instance;
							// Walks every inventory slot of the kind. Item_CheckNowEquipUser is
							// tested per slot, so only slots not equipped are passed to
							// Item_Release.
							int length = save_base.Item_GetArraySize( this.m_item_kind );
							for ( int i = 0; i < length; i++ )
							{
								if ( !save_base.Item_CheckNowEquipUser( this.m_item_kind, i ) ) save_base.Item_Release( this.m_item_kind, i );
							}
						}, Util.eColorList.Gray );
					} );
					
					// Only passives get this toggle. It rewrites column 0 of m_passive_sh directly
					// in the loaded master data.
					if ( this.m_item_kind == 3 )
					{
						this.UseHorizontalScope( null, () =>
						{
							string text = this.m_passive_all_show ? "敵専用のパッシブをリストに表示する" : "敵専用のパッシブをリストに表示しない";
							// The label and colour show the current state, green while
							// m_passive_all_show is true.
							Util.eColorList col = this.m_passive_all_show ? Util.eColorList.Green : Util.eColorList.LightGray;
							this.UseButton( text, 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
							{
							    this.m_passive_all_show = !this.m_passive_all_show;
							    var equip_data = SingletonMonoBehaviour<LoadDataManager>.Instance;
							    int max = equip_data.m_passive_i.GetLength( 0 );
							    for ( int i = 0; i < max; i++ )
							    {
							        // After the flip, rows holding -1 become 9999 when showing is
							        // on, and rows holding 99999 become -1 when it is off. Any
							        // other value is left as it is.
							        switch ( equip_data.m_passive_sh[ i, 0 ] )
							        {
							        //表示できないかフラグ電卓(表示する)
							        case -1:	if ( this.m_passive_all_show ) equip_data.m_passive_sh[ i, 0 ] = 9999;		break;
                                    //フラグ電卓のみの場合非表示
                                    case 99999: if ( !this.m_passive_all_show ) equip_data.m_passive_sh[ i, 0 ] = -1; break;
							        //エウンカウントの場合はパッシブ所持している場合のみ表示されて欲しいが
							        //ここからだと「所持しているか取得できない」ので放置
                                    //パッシブ自体は隠れるので許容
							        }
							    }
							}, col );
						} );
					}

				}
				break;

			//素材の場合は個別処理
			case 4:
				{
					this.UseHorizontalScope( null, () =>
					{
						this.UseButton( "獲得", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
						{
							// These buttons only store the add/discard mode in
							// m_item_material_add, which DebugItem_Material reads to choose
							// between Item_NewAdd and Item_Release.
							this.m_item_material_add = true;
							this.m_item_proc = 4;
						}, Util.eColorList.Gray );
						this.UseButton( "捨てる", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
						{
							this.m_item_material_add = false;
							this.m_item_proc = 4;
						}, Util.eColorList.Gray );
					} );
				}
				break;
			}
		} );
	}



	/// <summary>
	/// Lists owned items of the current kind, three per row, marking equipped ones in orange.
	/// Clicking an unequipped one releases it. The outer for has no increment: only the row lambda
	/// advances the shared i, so the loop ends only through that lambda.
	/// </summary>
	private void DebugItem_EquipDump()
	{
		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
			LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;

			int length = save.Item_GetArraySize( this.m_item_kind );

			bool back = false;
			//地味に三個一気に出しているのがポイント
			for ( int i = 0; i < length; )
			{
				// back is set by a release. If the callback runs during this pass, the remaining
				// rows, which read the inventory that just changed, are not drawn.
				if ( back )       return;

				this.UseHorizontalScope( null, () =>
				{
					//三重ｆｏｒ地獄
					for ( int count = 0; count < 3 && i < length; count++, i++ )
					{
						if ( back )     return;
						
						int id = save.Item_GetID( this.m_item_kind, i );
						// An empty slot (id -1) is skipped but still uses one of the three places,
						// so a row can show fewer than three buttons.
						if ( id == -1 )     continue;
						string info_text;
						if ( this.m_item_kind == 3 )
						{
							info_text = data.m_passive_s[ id, 0 ];
						}
						else
						{
							// Equipment ids are turned back into a table row through
							// Equip_GetIndex, while a passive id is its row directly.
							info_text = data.m_equip_s[ this.m_item_kind ][ data.Equip_GetIndex( this.m_item_kind, id ) ][ 0 ];
						}

						bool flg = save.Item_CheckNowEquipUser( this.m_item_kind, i );
						// temp holds this slot's index, because the shared i keeps advancing after
						// the lambda is created.
						int temp = i;
						this.UseButton( id + "_" + info_text + ( flg ? "（装備中）" : string.Empty ),
						32, this.GetOptionsRect( DebugManager.BTN_MAIN_W * 0.55f, DebugManager.BTN_MAIN_H * ( 9f / 10f ) ),
						() =>
						{
							// Equip state is checked again at click time, so an item equipped
							// after the list was drawn is not released.
							if ( save.Item_CheckNowEquipUser( this.m_item_kind, temp ) )       return;
							back = true;
							save.Item_Release( this.m_item_kind, temp );
						}, flg ? Util.eColorList.Orange : Util.eColorList.LightGray );
					}
				} );
			}
		});
	}

	/// <summary>
	/// Lists every master entry of the kind, three per row, and adds one copy per click through
	/// Item_NewAdd, ignoring its result. The row lambda advances i, as in DebugItem_EquipDump.
	/// </summary>
	private void DebugItem_EquipAdd()
	{
		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
			LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;

			int length;
			if ( this.m_item_kind == 3 )        length = data.m_passive_s.GetLength( 0 );
			else                                length = data.m_equip_s[ this.m_item_kind ].GetLength( 0 );

			for ( int i = 0; i < length; )
			{
				this.UseHorizontalScope( null, () =>
				{
					for ( int count = 0; count < 3 && i < length; count++, i++ )
					{
						int id;
						string name;
						if ( this.m_item_kind == 3 )
						{
							id = i;
							name = data.m_passive_s[ id, 0 ];
						}
						else
						{
							//ここで単に　i　で良い（hidden書きたくないんじゃ）
							if ( data.m_equip_i[ this.m_item_kind ][ i ][ 1 ] == -1 )       continue;
							id = data.m_equip_i[ this.m_item_kind ][ i ][ 0 ];
							// Id and name come from the same row i here, so no Equip_GetIndex
							// lookup is needed.
							name = data.m_equip_s[ this.m_item_kind ][ i ][ 0 ];
						}
						
						this.UseButton( id + "_" + name,
						32, this.GetOptionsRect( DebugManager.BTN_MAIN_W * 0.55f, DebugManager.BTN_MAIN_H * ( 9f / 10f ) ),
						() =>
						{
							// id is declared inside the loop body, so each button's lambda keeps
							// its own value.
							save.Item_NewAdd( this.m_item_kind, id );
						}, Util.eColorList.Gray );
					}
				} );
			}
		} );
	}

	//素材は他の装備などと流れが違うので個別（理不尽）
	private void DebugItem_Material()
	{
		// The slider range is 1 to 100. The value is truncated to int both from the return value
		// and in the change callback, and it sets the quantity every material button uses.
		this.m_item_material_count = (int)this.UseSlider( "個数設定　　　×" + this.m_item_material_count,
			32, this.m_item_material_count, 1, 100, SCROLL_W * 0.9f, 117,
			( float _a ) => { this.m_item_material_count = (int)_a; } );

		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			SaveDataManager save = SingletonMonoBehaviour<SaveDataManager>.Instance;
			LoadDataManager data = SingletonMonoBehaviour<LoadDataManager>.Instance;

			int length = data.m_material_i.GetLength( 0 );

			//ある特定の要素の場合、全ての要素を扱う（とか書くと冗長）
			for ( int i = -1; i < length; )
			{
				// i starts at -1, so the first button is the all-materials entry. For example, a
				// length of 5 gives indexes -1 to 4, which is six buttons in two rows.
				this.UseHorizontalScope( null, () =>
				{
					for ( int count = 0; count < 3 && i < length; count++, i++ )
					{
						//i == -1は捻くれた特殊ボタン
						string name;
						if ( i == -1 )
						{
							name = "全ての素材";
						}
						else
						{
							// Rows with -1 in column 1 get no button but still use up one of the
							// three places in the row.
							if ( data.m_material_i[ i, 1 ] == -1 )      continue;
							// The label shows the index, the name and the current count from
							// column 0 of the save's m_material_sh.
							name = i + " : " + data.m_material_s[ i, 0 ] + " ×" + save.m_material_sh[ i, 0 ];
						}

						int temp = i;
						this.UseButton( name,
						32, this.GetOptionsRect( DebugManager.BTN_MAIN_W * 0.55f, DebugManager.BTN_MAIN_H * ( 9f / 10f ) ), () =>
						{
							if ( temp == -1 )
							{
								// When adding, the all button skips rows marked -1 in column 1.
								// When discarding, it calls Item_Release for every row. The kind
								// is m_item_kind, which the material button set to 4.
								for ( int j = 0; j < length; j++ )
								{
									if ( this.m_item_material_add )     
									{
										//流石に全ての素材をIndex^157とかで指定して欲しくないのでフォルスの素材は省く
										if ( data.m_material_i[ j, 1 ] == -1 )      continue;
										save.Item_NewAdd( this.m_item_kind, j, this.m_item_material_count );
									}
									else                                save.Item_Release( this.m_item_kind, j, this.m_item_material_count );
								}
							}
							else
							{
								// A single button click refuses rows marked -1, even though such
								// rows are never drawn.
								if ( data.m_material_i[ temp, 1 ] == -1 )           return;
								if ( this.m_item_material_add )     save.Item_NewAdd( this.m_item_kind, temp, this.m_item_material_count );
								else                                save.Item_Release( this.m_item_kind, temp, this.m_item_material_count );
							}

						}, Util.eColorList.Gray );
					}
				} );
			}
		} );
	}


	//将来的には0を初期と考えれるオプションを追加するので差し替え部屋のスクロールは作っておく
	private bool DebugOther_Init()
	{
		// Every call resets to the top sub-screen and returns true.
		this.m_other_proc = 0;
		return true;
	}
	private void DebugOther_GUI()
	{
		this.UseArea( 10, 10, DebugManager.FRAME_MAIN_W, 1060, true, () =>
		{
			//戻るボタンが押された場合は以降の処理を飛ばす
			bool flg = this.UtilBackBtn( () =>
			{
				// On the top screen (0), back leaves the Other screen by setting TurnState to 2.
				// For 1, 2, 3, 5, 6 and 9, it returns to the top, clears effects with
				// DataClear(99) and restores the box skin that entering the effect list removed.
				// For 7 and 8 it delegates to each screen's own back handler. For 4 it goes up one
				// level to the effect list.
				switch ( this.m_other_proc )
				{
				//基礎画面では後ろの画面に戻る
				case 0:
					this.TurnState = 2;
					break;
				//サブメニューだった場合は基礎画面に戻る
				case 1:
				case 2:
				case 3:
				case 5:
				case 6:     //ボタンのアニメーション調整
				case 9:		//課金でゲットするもの調整
					this.m_other_proc = 0;
					SingletonMonoBehaviour<SS6_EffectManager>.Instance.DataClear( 99 );
					this.AreaSkinSetBox();
					break;
                case 7:
					this.TalkEff_BackProc();
					break;
				case 8:
					this.MenuEff_BackProc();
					break;
				//その他の項目で１段層の下になるのはエフェクトの個別だけ
				//個別画面ではエフェクトリストのページ部屋に戻る
				case 4:
					this.m_other_proc = 3;
					break;
				}
			} );
			if ( flg )      return;

			//本格的なスクロール部屋
			this.UseArea( 10, 10, DebugManager.SCROLL_W, SCROLL_H, true, () =>
			{
				// Values 0 to 9 each select one sub-screen. Any other value draws nothing inside
				// the area.
				switch ( this.m_other_proc )
				{
				//デバッグひと通り表示
				case 0:
					DebugOther_Top();
					break;
				//お金
				case 1:
					this.DebugOther_Gold();
					break;
				case 2:
					this.DebugOther_PlayTime();
					break;
				case 3:
					this.DebugOther_EffectList();
					break;
				//エフェクト個別
				case 4:
					this.DebugOther_EffectPlay();
					break;
				case 5:
					this.Other_Notification();
					break;
				case 6:
					this.BtnAnim_GUI();
					break;
                case 7:
					this.TalkEff_GUI();
					break;
				case 8:
					this.MenuEff_GUI();
					break;
				//仮
				case 9:
					this.Other_Bill_Proc();
					break;
				}
			} );
		} );
	}

	/// <summary>
	/// Most buttons set m_other_proc directly. The button-animation, portrait and menu-effect
	/// buttons call an initializer instead. The toggles read their state at draw time to choose
	/// label and colour.
	/// </summary>
	private void DebugOther_Top()
	{
	    this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
	    {
	        this.UseHorizontalScope( null, () =>
	        {
	            this.UseButton( "お金", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
	            {
	                this.m_other_proc = 1;
	            }, Util.eColorList.Gray );
	            this.UseButton( "プレイ時間", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
	            {
	                this.m_other_proc = 2;
	            }, Util.eColorList.Gray );
	        } );
	        this.UseHorizontalScope( null, () =>
	        {
	            this.UseButton( "エフェクトリスト確認", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
	            {
	                this.m_other_proc = 3;
					// Entering the effect list drops the area skin with AreaSkinSetNone, and the
					// back handler for 3 restores it with AreaSkinSetBox.
					this.AreaSkinSetNone();
	            }, Util.eColorList.Gray );

				string text = PriritecLicence.m_licence_crack ? "クラック判定：有効" : "クラック判定：無効";
				Util.eColorList color = PriritecLicence.m_licence_crack ? Util.eColorList.Green : Util.eColorList.LightGray;
	            this.UseButton( text, 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
	            {
					// Flips a static flag on the licence class. The label and colour read that
					// flag on the next draw.
					PriritecLicence.m_licence_crack = !PriritecLicence.m_licence_crack;
	            }, color );
	        } );
	        this.UseHorizontalScope( null, () =>
	        {
	            this.UseButton( "ボタンアニメーション調整", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
	            {
	                this.BtnAnim_Initialize();
	            }, Util.eColorList.Gray );
	        } );
	        this.UseHorizontalScope( null, () =>
	        {
	            this.UseButton( "立ち絵調整" , 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () => {
	                this.TalkEff_Initialize();
	            }, Util.eColorList.Gray );
	            this.UseButton( "メニューエフェクト調整" , 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () => {
	                this.MenuEff_Initialize();
	            }, Util.eColorList.Gray );
	        } );
	        this.UseHorizontalScope (null, () => {
	            this.UseButton( "課金アイテム判定", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () => {
	                this.m_other_proc = 9;
	            }, Util.eColorList.Gray );
	            var saveBase = SingletonMonoBehaviour<SaveDataManager>.Instance;
	            string text = saveBase.Sys_GetReviewUsed() ? "レビューイベント実行済み" : "レビューイベント未実行";
	            Util.eColorList color = saveBase.Sys_GetReviewUsed () ? Util.eColorList.Green : Util.eColorList.LightGray;
	            this.UseButton ( text, 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () => {
	                // Toggles a system flag in the save data, which is read twice per draw for the
	                // label and the colour.
	                saveBase.Sys_SetReviewUsed ( !saveBase.Sys_GetReviewUsed() );
	            }, color);

	        });
	    } );
	}

	private void DebugOther_Gold()
	{
		var save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		// Clicking the header sets m_other_proc to 1, which it already is on this screen, so the
		// click only redraws.
		this.UseButton("　現在の所持金：" + save.User_GetGoldString(), 32, this.GetOptionsRect(DebugManager.BTN_MAIN_W * ( 3f / 2f ), 91), () =>
		{
			this.m_other_proc = 1;
		}, Util.eColorList.Gray, TextAnchor.MiddleLeft);

		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			// "9999999" has 7 digits, so length is 5. Steps start at FLAG_DRAW_MAX_COUNT and grow
			// tenfold, so the last button is 10,000 times the first.
			int length = 9999999.ToString().Length - 2;

			this.UseHorizontalScope( null, () =>
			{
				int value = FLAG_DRAW_MAX_COUNT;
				for ( int n = 0; n < length; ++n )
				{
					// value is multiplied after each button, so each lambda keeps its own copy, the
					// step on its label. The gold is added in the lambda, as a pad press runs it
					// in the next Update.
					int temp = value;
					this.UseButton( "+" + value, 32, this.GetOptionsRect( DebugManager.BTN_MAIN_W * 0.275f, BTN_MAIN_H ), () =>
					{
						save.User_AddGold( temp );
					}, Util.eColorList.Gray );
					value *= 10;
				}
			} );

			this.UseHorizontalScope( null, () =>
			{
				int value = FLAG_DRAW_MAX_COUNT;
				for ( int n = 0; n < length; ++n )
				{
					int temp = value;
					this.UseButton( "-" + value, 32, this.GetOptionsRect( DebugManager.BTN_MAIN_W * 0.275f, BTN_MAIN_H ), () =>
					{
						// Subtracting passes a negative amount to the same User_AddGold call.
						save.User_AddGold( temp * -1 );
					}, Util.eColorList.Gray );
					value *= 10;
				}
			} );

		} );
	}
	private void DebugOther_PlayTime()
	{
		var save = SingletonMonoBehaviour<SaveDataManager>.Instance;
		this.UseButton("　現在のプレイタイム：" + save.User_GetPlayTimeString(), 32, this.GetOptionsRect(DebugManager.BTN_MAIN_W * (3f / 2f), 91), () =>
		{
			this.m_other_proc = 2;
		}, Util.eColorList.Gray, TextAnchor.MiddleLeft);

		this.UseScrollView(0, this.GetOptionsRect(DebugManager.SCROLL_W, SCROLL_H), () =>
		{
			int value;
			// 3,600,000 minus 10 is 3,599,990, which has 7 digits, so length is 7 + 1 − 2 = 6. The
			// buttons are 10, 100, … up to 1,000,000.
			int length = ( (60 * 60 * 1000) - 10 ).ToString().Length + 1 - 2;

			this.UseHorizontalScope(null, () =>
			{
				// value is reset to 10 before each row and shared by both rows, so each lambda
				// keeps its own copy, the step on its label, and adds it itself (a pad press runs
				// it in the next Update).
				value = 10;
				for (int n = 0; n < length; ++n)
				{
					int temp = value;
					this.UseButton("+" + value, 32, this.GetOptionsRect(DebugManager.BTN_MAIN_W * 0.275f, BTN_MAIN_H), () =>
					{
						save.User_AddPlayTime(temp);
					}, Util.eColorList.Gray);
					value *= 10;
				}
			});

			this.UseHorizontalScope(null, () =>
			{
				value = 10;
				for (int n = 0; n < length; ++n)
				{
					int temp = value;
					this.UseButton("-" + value, 32, this.GetOptionsRect(DebugManager.BTN_MAIN_W * 0.275f, BTN_MAIN_H), () =>
					{
						// Subtracting reuses User_AddPlayTime with a negated step.
						save.User_AddPlayTime(temp * -1);
					}, Util.eColorList.Gray);
					value *= 10;
				}
			});

		});
	}

	//IAPで購入した場合に得られる効果をデバッグ画面で切り替えるためだけ
	private void Other_Bill_Proc()
	{
		// Four toggles, each reading Sys_GetBill with a DebugManager constant as its key and
		// flipping it with Sys_SetBill under the same key. A button is green while its flag is
		// set.
		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			var save_base = SingletonMonoBehaviour<SaveDataManager>.Instance;
			
			this.UseHorizontalScope( null, () =>
			{
				Util.eColorList col;
				col = save_base.Sys_GetBill( DebugManager.TURN_DEBUG_FLAG ) ? Util.eColorList.Green : Util.eColorList.LightGray;
				this.UseButton( "経験値２倍", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					save_base.Sys_SetBill( !save_base.Sys_GetBill( DebugManager.TURN_DEBUG_FLAG ), DebugManager.TURN_DEBUG_FLAG );
				}, col );
				col = save_base.Sys_GetBill( DebugManager.TURN_DEBUG_SAVE ) ? Util.eColorList.Green : Util.eColorList.LightGray;
				this.UseButton( "お金２倍", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					save_base.Sys_SetBill( !save_base.Sys_GetBill( DebugManager.TURN_DEBUG_SAVE ), DebugManager.TURN_DEBUG_SAVE );
				}, col );
			} );
			this.UseHorizontalScope( null, () =>
			{
				Util.eColorList col;
				col = save_base.Sys_GetBill( DebugManager.TURN_DEBUG_VIEW ) ? Util.eColorList.Green : Util.eColorList.LightGray;
				this.UseButton( "エウンカウント無効", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					save_base.Sys_SetBill( !save_base.Sys_GetBill( DebugManager.TURN_DEBUG_VIEW ), DebugManager.TURN_DEBUG_VIEW );
				}, col );
				col = save_base.Sys_GetBill( DebugManager.TURN_DEBUG_PARTY ) ? Util.eColorList.Green : Util.eColorList.LightGray;
				this.UseButton( "ダメージ２倍", 32, this.GetOptionsRect( BTN_MAIN_W, BTN_MAIN_H ), () =>
				{
					save_base.Sys_SetBill( !save_base.Sys_GetBill( DebugManager.TURN_DEBUG_PARTY ), DebugManager.TURN_DEBUG_PARTY );
				}, col );
			} );
			

		} );
	}

	
	private void Other_Notification()
	{
	}



	/// <summary>
	/// Shows effect indexes in pages of 20, ten per row. Choosing one moves to the single-effect
	/// screen (m_other_proc 4).
	/// </summary>
	private void DebugOther_EffectList()
	{
		var data = SingletonMonoBehaviour<LoadDataManager>.Instance;
		bool back = false;

		int length = data.m_effect_s.GetLength( 0 );
		// Integer division gives the last page number. For example, 45 effects give pages 0, 1 and
		// 2, and page 2 shows 40 to 44.
		int page_max_length = length / 20;
		this.UseHorizontalScope( null, () =>
		{
			this.UseButton( "前のページ", 32, this.GetOptionsRect( DebugManager.BTN_MAIN_W * ( 9f / 10f ), 91 ), () =>
			{
				back = true;
				--this.m_other_effect_page_count;
				// Paging wraps around: going before page 0 jumps to the last page, and going past
				// the last page returns to 0.
				if ( this.m_other_effect_page_count < 0 )       this.m_other_effect_page_count = page_max_length;
				
			}, Util.eColorList.Gray );
			this.UseButton( "次のページ", 32, this.GetOptionsRect( DebugManager.BTN_MAIN_W * ( 9f / 10f ), 91 ), () =>
			{
				back = true;
				++this.m_other_effect_page_count;
				if ( this.m_other_effect_page_count > page_max_length )     this.m_other_effect_page_count = 0;
				
			}, Util.eColorList.Gray );
		} );

		// If a page button set back during this pass, the list is not drawn with the old page.
		if ( back )     return;

		this.UseScrollView( 0, this.GetOptionsRect( DebugManager.SCROLL_W, SCROLL_H ), () =>
		{
			for ( int i = 0; i < 20; )
			{
				if ( back )     return;

				this.UseHorizontalScope( null, () =>
				{
					for ( int count = 0; count < 10 && i < 20; ++count, ++i )
					{
						int index = i + this.m_other_effect_page_count * 20;

						// Past the last effect, back ends both the row loop and the outer loop.
						if ( index >= length ) { back = true;   return; }

						this.UseButton( index.ToString(), 32, this.GetOptionsRect( DebugManager.SCROLL_W / 10 * ( 9f / 10f ), 91 ), () =>
						{
							back = true;
							this.m_other_proc = 4;
							this.m_other_effect_index = index;
							this.m_other_effect_ctrl_show = false;
							this.m_other_effect_play_index = -1;
							// Columns 0, 1 and 2 of m_effect_f give the play, map and battle
							// scales. The play index is reset to -1 and the control panel is
							// hidden before DebugOther_EffectPlayOnly runs.
							this.m_other_effect_play_scale = data.m_effect_f[ index, 0 ];
							this.m_other_effect_show_map_scale = data.m_effect_f[ index, 1 ];
							this.m_other_effect_show_battle_scale = data.m_effect_f[ index, 2 ];
							this .DebugOther_EffectPlayOnly();
						}, Util.eColorList.Gray );
					}
				} );
			}

		} );
	}
}
