/*
 * Builds the debug menu pages for element, tribe, character, encounter, field and item settings
 * with immediate-mode GUI helpers (UseArea, UseScrollView, UseHorizontalScope, UseButton,
 * UseSlider). Each section has an init method that resets its page field and may return false when
 * the scene it needs is absent, a main GUI method that draws a back button and then switches on
 * that page field, and page methods whose button callbacks change the page field or edit game
 * data. Pressing back on a section's first page sets TurnState, which leaves the section. Other
 * back presses step to a parent page. Selections made on one page, such as a player flag, an index
 * or a cached camera or pad, are kept in fields and read by the next page.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// デバッグ用 の GUI を扱うパーシャルクラス
/// </summary>
public partial class DebugManager : MonoBehaviour
{
    #region Element

    /// <summary>
    /// Element のデータを変更
    /// </summary>
    private void DebugElement_SetElement( BattleScene _scene )
    {
        var load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;

        // The buttons cover enum values -1 through max-1, which is one button per member of
        // eElementKind. For example, 8 members give max = 7, so d runs -1..6 and the buttons form
        // a row of 5 and then a row of 3.
        int	max = Util.GetEnumLength<BattleScene.eElementKind>() - 1;
        // This loop has no increment of its own. d is shared with the lambda by closure and only
        // moves forward inside the inner loop, which draws up to 5 buttons per horizontal row.
        for( int d=-1; d<max; )
        {
            UseHorizontalScope( null , () => {
                for( int i=0; (5>i && d<max); ++i , ++d )
                {
                    // element is declared inside the loop, so each button's callback keeps its own
                    // value and not the final value of d.
                    BattleScene.eElementKind element = (BattleScene.eElementKind)d;
                    UseButton( element.GetName() , 32 ,
                        GetOptionsRect( 293.75998f , 117.0f ) , () =>
                    {
                        // Choosing an element returns the page state to 0 before the chosen
                        // character's data is written.
                        element_proc_kind = 0;

                        BattleScene.BaseData data;
                        // element_select_player and element_select_player_index were stored when a
                        // character was picked. They choose between the player list and the enemy
                        // list, and the index into that list.
                        if( element_select_player )
                        {
                            data = _scene.GetPlayerData( element_select_player_index );
                        }
                        else
                        {
                            data = _scene.GetEnemyData( element_select_player_index );
                        }
                        data.Status_SetElement( element );
                    } ,
                    Util.eColorList.Gray ,
                    TextAnchor.MiddleCenter );
                }
            } );
        }
    }

    #endregion

    #region Tribe

    /// <summary>
    /// Tribe 用の 初期化処理
    /// </summary>
    private bool DebugTribe_Init()
    {
        // The section only opens while a BattleScene is available. A false return lets the caller
        // refuse the switch.
        BattleScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
        if( scene == null )
        {
            return false;
        }
        else
        {
            // Each entry starts on the character selection page.
            tribe_proc_kind = 0;
            return true;
        }
    }
    
    /// <summary>
    /// Tribe 用の 描画処理
    /// </summary>
    private void DebugTribe_GUI()
    {
        // メインフレーム
        UseArea( 10 , 10 , FRAME_MAIN_W , SCROLL_H + 20.0f , true , () =>
        {
            // is_back is only set if the back callback runs during this pass. In that case the
            // content of the page just left is not drawn.
            bool is_back = false;
            UseArea( 1700 , 0 , BTN_MIN_W , BTN_MIN_H , false , () =>
            {
                UseButton( "戻る" , 32 ,
                    GetOptionsRect( BTN_MIN_W , BTN_MIN_H ) , () =>
                {
                    // On page 0, back leaves the section by setting TurnState to 12. On page 1
                    // (tribe choice), back returns to character selection.
                    switch( tribe_proc_kind )
                    {
                        case 0:
                            TurnState = 12;
                        break;
                        case 1:
                            tribe_proc_kind = 0;
                        break;
                    }
                    is_back = true;
                } ,
                Util.eColorList.Gray,
                TextAnchor.MiddleCenter );
            } );

            if( is_back )
            {
                return;
            }
            
            // The scene is looked up again on every pass. If the BattleScene is gone, only the
            // back button is drawn.
            var scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<BattleScene>();
            if( scene == null )
            {
                return;
            }
            
            // スクロールビュー
            UseArea( 10 , 10 , SCROLL_W , SCROLL_H , true , () =>
            {
                UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
                {
                    // Page 0 lists the characters and their tribe slots. Page 1 lists the tribes
                    // to assign to the chosen slot.
                    switch( tribe_proc_kind )
                    {
                        case 0:
                            DebugTribe_CharacterSelect( scene );
                        break;
                        case 1:
                            DebugTribe_SetTribe( scene );
                        break;
                    }
                } );
            } );
        } );
    }

    /// <summary>
    /// DebugTribe の キャラクター選択
    /// </summary>
    private void DebugTribe_CharacterSelect( BattleScene _scene )
    {
        int i;

        // 敵
        int	max = _scene.GetEnemyCount();
        // Only enemies are listed here. Drawing stops after the first row whose slot callback
        // reported a click during this pass.
        for( i=0; i<max; ++i )
        {
            if( DebugTribe_CharacterSelect(
                _scene , _scene.GetEnemyData( i ) , false , i ) )
            {
                return;
            }
        }
    }

    /// <summary>
    /// DebugTribe の キャラクター選択
    /// </summary>
    private bool DebugTribe_CharacterSelect(
        BattleScene _scene ,
        BattleScene.BaseData _player_data ,
        bool _self_player ,
        int _self_index )
    {
        // result becomes true only when a slot button's callback runs before this method returns.
        // The caller uses it to stop drawing further rows.
        bool result = false;
        UseHorizontalScope( null , () =>
        {
            // The name button has an empty action and is only a label. Blue marks a player and red
            // marks an enemy.
            UseButton( _player_data.GetName() , 32 ,
                GetOptionsRect( 367.19998f , 117.0f ) , () =>
            {
                
            } ,
            _self_player ? Util.eColorList.Blue : Util.eColorList.Red ,
            TextAnchor.MiddleCenter );
            
            // Each character shows two tribe slots, indices 0 and 1, with the current tribe name
            // on each.
            for( int i=0; i<2; ++i )
            {
                int temp = i;
                UseButton( _player_data.Status_GetTribe( i ).GetName() , 32 ,
                    GetOptionsRect( 257.03998f , 117.0f ) , () =>
                {
                    // These fields record which character and which slot to edit. Setting
                    // tribe_proc_kind to 1 switches the next pass to DebugTribe_SetTribe.
                    result = true;
                    tribe_proc_kind = 1;
                    tribe_select_player = _self_player;
                    tribe_select_player_index = _self_index;
                    // The copy of i, since a pad press runs this callback in the next Update.
                    tribe_select_array_index = temp;
                } ,
                Util.eColorList.Gray,
                TextAnchor.MiddleCenter );
            }
        } );
        // A false return means no slot button on this row was clicked during this pass.
        return result;
    }

    /// <summary>
    /// Tribe のデータを変更
    /// </summary>
    private void DebugTribe_SetTribe( BattleScene _scene )
    {
        var load_data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        
        // As with elements, d runs from -1 to max-1, one button per eTribeKind member, with five
        // per row. The outer loop only advances through the inner loop's shared d.
        int max = Util.GetEnumLength< BattleScene.eTribeKind >() - 1;
        for( int d=-1; d<max; )
        {
            UseHorizontalScope( null , () => {
                for( int i=0; (5>i && d<max); ++i , ++d )
                {
                    // tribe is declared per iteration, so each callback captures the tribe value
                    // of its own button.
                    BattleScene.eTribeKind tribe = (BattleScene.eTribeKind)d;
                    UseButton( tribe.GetName() , 32 ,
                        GetOptionsRect( 293.75998f , 117.0f ) , () =>
                    {
                        // Page state goes back to character selection as the tribe is applied.
                        tribe_proc_kind = 0;

                        BattleScene.BaseData data;
                        if( tribe_select_player )
                        {
                            data = _scene.GetPlayerData( tribe_select_player_index );
                        }
                        else
                        {
                            data = _scene.GetEnemyData( tribe_select_player_index );
                        }
                        // The tribe is written into the slot (0 or 1) chosen in
                        // DebugTribe_CharacterSelect, on a player or an enemy depending on
                        // tribe_select_player.
                        data.Status_SetTribe( tribe_select_array_index , tribe );
                    } ,
                    Util.eColorList.Gray ,
                    TextAnchor.MiddleCenter );
                }
            } );
        }
    }
    #endregion

    #region Chara

    /// <summary>
    /// Chara 用の 初期化処理
    /// </summary>
    private bool DebugChara_Init()
    {
        // This section needs no scene check, so it always opens on the top page.
        m_chara_proc	= 0;
        return true;
    }

    /// <summary>
    /// Chara 用の 描画処理
    /// </summary>
    private void DebugChara_GUI()
    {
        // メインフレーム
        UseArea( 10 , 10 , FRAME_MAIN_W , SCROLL_H + 20.0f , true , () =>
        {
            bool is_back = false;
            UseArea( 1700 , 0 , BTN_MIN_W , BTN_MIN_H , false , () =>
            {
                UseButton( "戻る" , 32 ,
                    GetOptionsRect( BTN_MIN_W , BTN_MIN_H ) , () =>
                {
                    // From the top page, back leaves the section through TurnState 2. From the
                    // action page, back returns to the top page.
                    is_back = true;
                    switch( m_chara_proc )
                    {
                        case 0:
                            TurnState = 2;
                        break;
                        case 1:
                            m_chara_proc = 0;
                        break;
                    }
                } ,
                Util.eColorList.Gray,
                TextAnchor.MiddleCenter );
            } );

            // When back was handled during this pass, the page content is skipped.
            if( is_back )
            {
                return;
            }

            // スクロールビュー
            UseArea( 10 , 10 , SCROLL_W , SCROLL_H , true , () =>
            {
                // Unlike the tribe section, no scroll view is opened here. Each page opens its own
                // scroll view.
                switch( m_chara_proc )
                {
                    case 0:
                    DebugChara_Top();
                break;
                    case 1:
                    DebugChara_ActionSelect();
                break;
                }
            } );
        } );
    }

    /// <summary>
    /// DebugChara の トップ
    /// </summary>
    private void DebugChara_Top( )
    {
        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
            var save = SingletonMonoBehaviour<SaveDataManager>.Instance;
            var data = SingletonMonoBehaviour<LoadDataManager>.Instance;

            bool is_back = false;

            // Ten character slots, 0 to 9, are drawn two per row, which gives five rows. d is
            // advanced only by the inner loop through the closure.
            for( int d=0; d<10; )
            {
                // Once a slot callback has run during this pass, the remaining rows are not drawn.
                if( is_back ) { return; }

                UseHorizontalScope( null , () => {
                    for( int i=0; ( 2 > i && d < 10 ); ++i , ++d )
                    {
                        if( is_back ) { return; }

                        // temp keeps this button's slot number, because d has moved on by the time
                        // a callback runs later.
                        int temp = d;

                        // The label joins a full-width space, the slot number and the name from
                        // column 0 of data.m_chara_s. The colour is blue when the slot has a save
                        // entry and aqua when it does not.
                        UseButton( string.Concat( "　" , d , " : " , data.m_chara_s[ d , 0 ] ) , 32 ,
                            GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                        {
                            // Choosing a slot switches the next pass to the action page and
                            // records the slot in m_chara_index.
                            is_back = true;
                            m_chara_proc = 1;
                            m_chara_index = temp;
                        } ,
                        save.Chara_CheckEntry( d ) ? Util.eColorList.Blue : Util.eColorList.Aqua ,
                        TextAnchor.MiddleLeft );
                    }
                } );
            }
        } );
    }

    /// <summary>
    /// DebugChara の アクション選択
    /// </summary>
    private void DebugChara_ActionSelect()
    {
        string		text;
        Util.eColorList	color;

        var save = SingletonMonoBehaviour<SaveDataManager>.Instance;
        var data = SingletonMonoBehaviour<LoadDataManager>.Instance;

        // The slot is read once per pass so that every callback below uses the same index.
        var id = m_chara_index;

        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
            // データの追加 / 削除
            UseHorizontalScope( null , () =>
            {
                // The first button either deletes or creates the entry, depending on whether it
                // exists. Deletion only happens when Chara_CheckCanDelete allows it. Otherwise the
                // click does nothing.
                if( save.Chara_CheckEntry( id ) )
                {
                    UseButton( "削除　※全てのデータがリセットされます" , 32 , 
                        GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                    {
                        if( save.Chara_CheckCanDelete( id ) )
                        {
                            save.Chara_Release( id );
                        }
                    } ,
                    Util.eColorList.Gray ,
                    TextAnchor.MiddleCenter );
                }
                else
                {
                    UseButton( "追加　※初期データが設定されます" , 32 , 
                        GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                    {
                        save.Chara_NewEntry( id );
                    } ,
                    Util.eColorList.Gray ,
                    TextAnchor.MiddleCenter );
                }

                // 生存キャラクター
                if( save.Chara_CheckActive( id ) )
                {
                    // text and color are declared outside the lambda and filled here from the
                    // active flag, red when active and gray when inactive, before the toggle
                    // button is drawn.
                    text	= "有効中";
                    color	= Util.eColorList.Red;
                }
                else
                {
                    text	= "無効中";
                    color	= Util.eColorList.Gray;
                }

                UseButton( text , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    // XOR with true inverts the current active flag: true becomes false, and false
                    // becomes true.
                    bool the_bool = true;
                    save.Chara_SetActive( id , save.Chara_CheckActive( id ) ^ the_bool );
                } ,
                color ,
                TextAnchor.MiddleCenter );
            } );

            // ステータスの変更
            UseHorizontalScope( null , () =>
            {
                // This button only shows the level from Chara_GetLevel and has no action. The four
                // buttons after it edit save.m_chara_sh[id, 0].
                UseButton( "Level : " + save.Chara_GetLevel( id ) , 32 , 
                    GetOptionsRect( 293.75998f , BTN_MAIN_H ) , () =>
                {
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                UseButton( "- 10" , 32 , 
                    GetOptionsRect( 146.87999f , BTN_MAIN_H ) , () =>
                {
                    // After a step down, the value is clamped to a minimum of 1. For example, 5 -
                    // 10 = -5, which is stored as 1.
                    save.m_chara_sh[ id , 0 ] -= 10;
                    if( save.m_chara_sh[ id , 0 ] < 1 )
                    {
                        save.m_chara_sh[ id , 0 ] = 1;
                    }
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                UseButton( "- 1" , 32 , 
                    GetOptionsRect( 146.87999f , BTN_MAIN_H ) , () =>
                {
                    save.m_chara_sh[ id , 0 ] -= 1;
                    if( save.m_chara_sh[ id , 0 ] < 1 )
                    {
                        save.m_chara_sh[ id , 0 ] = 1;
                    }
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                UseButton( "+ 1" , 32 , 
                    GetOptionsRect( 146.87999f , BTN_MAIN_H ) , () =>
                {
                    // After a step up, the value is clamped to a maximum of 99. For example, 95 +
                    // 10 = 105 with the +10 button, which is stored as 99.
                    save.m_chara_sh[ id , 0 ] += 1;
                    if( save.m_chara_sh[ id , 0 ] > 99)
                    {
                        save.m_chara_sh[ id , 0 ] = 99;
                    }
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                UseButton( "+ 10" , 32 , 
                    GetOptionsRect( 146.87999f , BTN_MAIN_H ) , () =>
                {
                    save.m_chara_sh[ id , 0 ] += 10;
                    if( save.m_chara_sh[ id , 0 ] > 99)
                    {
                        save.m_chara_sh[ id , 0 ] = 99;
                    }
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );
            } );
        } );
    }

    #endregion

    #region Encount

    /// <summary>
    /// Encount 用の 初期化処理
    /// </summary>
    private bool Encount_Initialize()
    {
        // The encounter section only opens while a MapScene is available.
        MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
        if( scene == null )
        {
            return false;
        }
        else
        {
            m_encount_proc = 0;
            return true;
        }
    }

    /// <summary>
    /// Encount 用の 描画処理
    /// </summary>
    private void Encount_GUI()
    {
        // メインフレーム
        UseArea( 10 , 10 , FRAME_MAIN_W , SCROLL_H + 20.0f , true , () =>
        {
            bool is_back = false;
            UseArea( 1700 , 0 , BTN_MIN_W , BTN_MIN_H , false , () =>
            {
                UseButton( "戻る" , 32 ,
                    GetOptionsRect( BTN_MIN_W , BTN_MIN_H ) , () =>
                {
                    is_back = true;

                    // Back from page 0 leaves the section. Page 1 uses Encount_SelectBack, page 2
                    // uses Encount_EditBack (which may only leave enemy selection), and page 3
                    // returns to the top.
                    switch( m_encount_proc )
                    {
                        case 0:
                        TurnState = 2;
                        break;
                        case 1:
                        Encount_SelectBack();
                        break;
                        case 2:
                        Encount_EditBack();
                        break;
                        case 3:
                        m_encount_proc = 0;
                        break;
                    }
                } ,
                Util.eColorList.Gray,
                TextAnchor.MiddleCenter );
            } );

            if( is_back )
            {
                return;
            }
            
            // スクロールビュー
            UseArea( 10 , 10 , SCROLL_W , SCROLL_H , true , () =>
            {
                // Pages: 0 is the top menu, 1 is table selection, 2 is editing and 3 is the rate
                // page.
                switch( m_encount_proc )
                {
                    case 0:
                    Encount_GUI_Top();
                    break;
                    case 1:
                    Encount_GUI_Select();
                    break;
                    case 2:
                    Encount_GUI_Edit();
                    break;
                    case 3:
                    Encount_GUI_Rate();
                    break;
                }
            } );
        } );
    }

    /// <summary>
    /// Encount の Top
    /// </summary>
    private void Encount_GUI_Top()
    {
        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
            UseHorizontalScope( null ,()=>
            {
                UseButton( "エンカウント選択" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    m_encount_proc = 1;
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                UseButton( "エンカウント編集" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    // Editing always starts outside enemy selection, so the first back press from
                    // page 2 returns to the top.
                    m_encount_proc			= 2;
                    m_encount_enemy_select	= false;
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );
            });
                                
            UseHorizontalScope( null ,()=>
            {
                UseButton( "エンカウント率調整" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    m_encount_proc = 3;
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );
            });
        } );
    }

    private void Encount_SelectBack()
    {
        // Table selection has no sub-state, so back from it and a table choice both go straight to
        // the top page.
        m_encount_proc = 0;
    }

    /// <summary>
    /// Encount の データ選択
    /// </summary>
    private void Encount_GUI_Select()
    {
        var save = SingletonMonoBehaviour<CharacterManager>.Instance;
        var data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        // The list of encounter controllers comes from CharacterManager. When it is empty, nothing
        // is drawn, not even the scroll view.
        List<EncountController> list	= save.Encount_GetList();
        int						list_length	= list.Count;
        if( list_length == 0 )
        {
            return;
        }

        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
            int		   list_index;
            int j;
            int     table_number;

            int			table_length;
            // encount_table_max is the row count of data.m_encount_i. Column 0 of each row holds a
            // table number and column 1 holds the text shown after it.
            int			encount_table_max	= data.m_encount_i.GetLength(0);
            List<int>	table_list			= new List<int>();

            // Each controller gets its own group of buttons. Two controllers with the same table
            // number each show the same rows.
            for( list_index=0; list_index<list_length; list_index++ )
            {
                // これからロードするテーブル番号
                table_number = list[ list_index ].GetTableNumber();

                // 同じテーブル番号をピックアップ
                table_list.Clear();
                // All rows whose column 0 matches the table number are collected. For example,
                // matches at rows 4, 5 and 9 give table_list [4, 5, 9].
                for( j=0; j<encount_table_max; ++j )
                {
                    if( data.m_encount_i[ j , 0 ] == table_number )
                    {
                        table_list.Add( j );
                    }
                }
                
                // 描画
                bool is_back = false;
                table_length = table_list.Count;
                // The rows are drawn two per horizontal row, with j shared with the lambda. For
                // [4, 5, 9] this gives rows 4 and 5, then row 9 alone.
                for( j=0; j<table_length; )
                {
                    // This return leaves the whole scroll-view lambda. Once a choice has been made
                    // during this pass, no later controller's rows are drawn either.
                    if( is_back ) { return; }

                    UseHorizontalScope( null , () =>
                    {
                        for( int i=0; (2>i && j<table_length); ++i , ++j )
                        {
                            if( is_back ) { return; }

                            string text = data.m_encount_i[ table_list[ j ] , 0 ] + " : " + data.m_encount_i[ table_list[ j ] , 1 ];
                            // The row is copied: j moves on and table_list is refilled for the next
                            // controller before a pad press runs the callback in the next Update.
                            int temp = table_list[ j ];
                            UseButton( text , 32 , 
                                GetOptionsRect( BTN_MAIN_W , 117.0f ) , () =>
                            {
                                is_back = true;
                                // The chosen row index of data.m_encount_i is stored in
                                // CacheManager, and the page returns to the top.
                                SingletonMonoBehaviour<CacheManager>.Instance.m_encountTableIndex = temp;
                                Encount_SelectBack();
                            } ,
                            Util.eColorList.Gray ,
                            TextAnchor.MiddleCenter );
                        }
                    } );
                }
            }
        } );
    }

    private void Encount_EditBack()
    {
        // With two levels, the first back press only leaves enemy selection, and the second
        // returns to the top page.
        if( m_encount_enemy_select )
        {
            m_encount_enemy_select = false;
        }
        else
        {
            m_encount_proc = 0;
        }
    }

    /// <summary>
    /// Encount の エディット
    /// </summary>
    private void Encount_GUI_Edit()
    {
    }

    /// <summary>
    /// Encount の エディットのモンスター設定
    /// </summary>
    private void Encount_GUI_Edit_EnemySelect()
    {
        var data = SingletonMonoBehaviour<LoadDataManager>.Instance;
        int enemy_max = data.m_enemy_s.GetLength(0);
        bool is_back = false;

        // The entries start at -1, which is shown as "設定なし", and continue through each row of
        // data.m_enemy_s, four to a horizontal row. d is advanced only by the inner loop.
        for( int d=-1; d<enemy_max; )
        {
            if( is_back )
            {
                return;
            }

            UseHorizontalScope( null , () =>
            {
                for( int i=0; (4>i && d<enemy_max); ++i , ++d )
                {
                    if( is_back )
                    {
                        return;
                    }
                    string text;
                    // Index -1 has no enemy row, so it gets fixed text. Other indices show the
                    // number and column 0 of that enemy row.
                    if( d < 0 )
                    {
                        text = "設定なし";
                    }
                    else
                    {
                        text = d + " : " + data.m_enemy_s[ d , 0 ];
                    }

                    UseButton( text , 32 , 
                        GetOptionsRect( 367.19998f , 117.0f ) , () =>
                    {
                        // Any choice stops drawing the rest of the list and goes back through
                        // Encount_EditBack.
                        is_back = true;
                        Encount_EditBack();
                    } ,
                    Util.eColorList.Gray ,
                    TextAnchor.MiddleCenter );
                }
            });
        }
    }

    private void Encount_GUI_Rate()
    {
        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
        } );
    }

    #endregion

    #region Field

    /// <summary>
    /// Field 用の 初期化処理
    /// </summary>
    private bool DebugField_Init()
    {
        // The field section needs a MapScene, and opens on its top page.
        MapScene scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
        if( scene == null )
        {
            return false;
        }
        else
        {
            m_field_proc = 0;
            return true;
        }
    }

    /// <summary>
    /// Field 用の 描画処理
    /// </summary>
    private void DebugField_GUI()
    {
        // メインフレーム
        UseArea( 10 , 10 , FRAME_MAIN_W , SCROLL_H + 20.0f , true , () =>
        {
            bool is_back = false;
            UseArea( 1700 , 0 , BTN_MIN_W , BTN_MIN_H , false , () =>
            {
                UseButton( "戻る" , 32 ,
                    GetOptionsRect( BTN_MIN_W , BTN_MIN_H ) , () =>
                {
                    is_back = true;

                    // When leaving the camera page or the pad page, the cached object is cleared.
                    // The next visit then finds it again with FindObjectOfType.
                    switch( m_field_proc )
                    {
                        case 0:
                        TurnState = 2;
                        break;
                        case 1:
                        m_field_proc = 0;
                        m_field_camera = null;
                        break;
                        case 2:
                        m_field_proc = 0;
                        m_field_pad = null;
                        break;
                    }
                } ,
                Util.eColorList.Gray,
                TextAnchor.MiddleCenter );
            } );

            if( is_back )
            {
                return;
            }

            // スクロールビュー
            UseArea( 10 , 10 , SCROLL_W , SCROLL_H , true , () =>
            {
                // Page 1 needs m_field_camera and page 2 needs m_field_pad. DebugField_Top only
                // switches to them once the object has been found.
                switch( m_field_proc )
                {
                    case 0:
                        DebugField_Top();
                    break;
                    case 1:
                        DebugField_Camera();
                    break;
                    case 2:
                        DebugField_Pad();
                    break;
                }
            } );
        } );
    }

    /// <summary>
    /// DebugField の トップ
    /// </summary>
    private void DebugField_Top( )
    {
        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
            UseHorizontalScope( null , () =>
            {
                UseButton( "カメラ設定" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    // The MoveCamera is searched for only when none is cached. If none exists in
                    // the scene, the page does not change.
                    if( m_field_camera == null )
                    {
                        m_field_camera = GameObject.FindObjectOfType<MoveCamera>();
                    }
                    if( m_field_camera != null )
                    {
                        m_field_proc = 1;
                    }
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                UseButton( "パッド設定" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    if( m_field_pad == null )
                    {
                        m_field_pad = GameObject.FindObjectOfType<PadController>();
                    }
                    if( m_field_pad != null )
                    {
                        m_field_proc = 2;
                    }
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );
            } );

            UseHorizontalScope( null , () =>
            {
                UseButton( "マップデバッグ" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    // Map debugging is entered through TurnState 8, and only when Map_Initialize
                    // reports success.
                    if( Map_Initialize() )
                    {
                        TurnState = 8;
                    }
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                UseButton( "宝箱を全て初期化" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    // This button resets every treasure chest through
                    // CharacterManager.Treasure_AllClose, with no confirmation step.
                    SingletonMonoBehaviour<CharacterManager>.Instance.Treasure_AllClose();
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );
            } );
        } );
    }

    /// <summary>
    /// DebugField の カメラ設定
    /// </summary>
    private void DebugField_Camera( )
    {
        bool toggle;
        // toggle is shared by the lambdas below. It is reassigned from the camera setting before
        // each toggle button, so label and colour match that setting.
        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
            UseHorizontalScope( null , () =>
            {
                UseButton( "マップ判定用矩形リセット" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    // This button calls CameraSetTrakingPosition on the cached camera.
                    m_field_camera.CameraSetTrakingPosition();
                } ,
                Util.eColorList.Gray ,
                TextAnchor.MiddleCenter );

                // The slider's return value is written to ZoomRate on every pass within 0.5 to
                // 5.0, and its callback is empty.
                m_field_camera.ZoomRate = UseSlider(
                    "ズーム値：" + m_field_camera.ZoomRate , 32 , m_field_camera.ZoomRate ,
                    0.5f , 5.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                } );
            } );

            UseHorizontalScope( null , () =>
            {
                toggle = m_field_camera.TrakingSetting.IsMove;
                UseButton( toggle ? "追尾 有効" : "追尾 無効" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    bool the_bool = true;
                    // XOR with true flips the tracking flag. Blue shows it enabled and aqua shows
                    // it disabled.
                    m_field_camera.TrakingSetting.IsMove ^= the_bool;
                } ,
                toggle ? Util.eColorList.Blue : Util.eColorList.Aqua ,
                TextAnchor.MiddleCenter );

                // The tracking lag speed is written back from the slider each pass, within 0.0 to
                // 1.5.
                m_field_camera.TrakingSetting.LateSpeed = UseSlider(
                    "追尾遅延速度：" + m_field_camera.TrakingSetting.LateSpeed , 32 , m_field_camera.TrakingSetting.LateSpeed ,
                    0.0f , 1.5f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                } );
            } );

            UseHorizontalScope( null , () =>
            {
                // Same flip pattern for keeping the camera inside the map.
                toggle = m_field_camera.TrakingSetting.IsKeepInside;
                UseButton( toggle ? "カメラをマップ内に収める" : "カメラをマップ内に収めない" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    bool the_bool = true;
                    m_field_camera.TrakingSetting.IsKeepInside ^= the_bool;
                } ,
                toggle ? Util.eColorList.Blue : Util.eColorList.Aqua ,
                TextAnchor.MiddleCenter );
            } );
        } );
    }

    /// <summary>
    /// DebugField の パッド設定
    /// </summary>
    private void DebugField_Pad( )
    {
        bool toggle;
        UseScrollView( 0 , GetOptionsRect( SCROLL_W , SCROLL_H ) , () =>
        {
            UseHorizontalScope( null , () =>
            {
                // toggle is reassigned before each button, so the callbacks read the setting again
                // (a pad press runs them in the next Update).
                toggle = m_field_pad.GetFiexdMode();
                UseButton( toggle ? "位置 固定" : "位置 非固定" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    bool the_bool = true;
                    m_field_pad.SetFiexdMode( m_field_pad.GetFiexdMode() ^ the_bool );
                } ,
                toggle ? Util.eColorList.Blue : Util.eColorList.Aqua ,
                TextAnchor.MiddleCenter );

                // The pad size ranges from 5 to 50 mm. The callback stores the value itself before
                // calling Initialize, because the outer assignment only happens after UseSlider
                // returns.
                m_field_pad.GetSelfData().TargetSize = UseSlider(
                    "サイズ：" + m_field_pad.GetSelfData().TargetSize + "mm" , 32 , m_field_pad.GetSelfData().TargetSize ,
                    5.0f , 50.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                    m_field_pad.GetSelfData().TargetSize = a;
                    m_field_pad.Initialize();
                } );
            } );

            UseHorizontalScope( null , () =>
            {
                // The fade-in and fade-out flags are toggled independently with XOR, each read
                // fresh for its label and colour.
                toggle = m_field_pad.GetSelfData().UseFadeIn;
                UseButton( toggle ? "フェードイン 有効" : "フェードイン 無効" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    bool the_bool = true;
                    m_field_pad.GetSelfData().UseFadeIn ^= the_bool;
                } ,
                toggle ? Util.eColorList.Blue : Util.eColorList.Aqua ,
                TextAnchor.MiddleCenter );

                toggle = m_field_pad.GetSelfData().UseFadeOut;
                UseButton( toggle ? "フェードアウト 有効" : "フェードアウト 無効" , 32 , 
                    GetOptionsRect( BTN_MAIN_W , BTN_MAIN_H ) , () =>
                {
                    bool the_bool = true;
                    m_field_pad.GetSelfData().UseFadeOut ^= the_bool;
                } ,
                toggle ? Util.eColorList.Blue : Util.eColorList.Aqua ,
                TextAnchor.MiddleCenter );
            } );

            UseHorizontalScope( null , () =>
            {
                // The fade times are written straight from the slider within 0 to 2.5 seconds,
                // with empty callbacks.
                m_field_pad.GetSelfData().FadeInTime = UseSlider(
                    "フェードイン速度：" + m_field_pad.GetSelfData().FadeInTime + "秒" , 32 , m_field_pad.GetSelfData().FadeInTime ,
                    0.0f , 2.5f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                } );

                m_field_pad.GetSelfData().FadeOutTime = UseSlider(
                    "フェードアウト速度：" + m_field_pad.GetSelfData().FadeOutTime + "秒" , 32 , m_field_pad.GetSelfData().FadeOutTime ,
                    0.0f , 2.5f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                } );
            } );

            UseHorizontalScope( null , () =>
            {
                // The maximum alpha slider's lower bound is the current MinAlpha, and the minimum
                // slider's upper bound is MaxAlpha, which keeps Min at or below Max.
                m_field_pad.GetSelfData().MaxAlpha = UseSlider(
                    "透明度最大値：" + m_field_pad.GetSelfData().MaxAlpha , 32 , m_field_pad.GetSelfData().MaxAlpha ,
                    m_field_pad.GetSelfData().MinAlpha , 1.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                    // When the maximum drops below the pad's current alpha, the alpha is pulled
                    // down to it. For example, alpha 0.8 with a new maximum of 0.6 calls
                    // SetAlpha(0.6).
                    if( m_field_pad.SelfGroup.alpha > a )
                    {
                        m_field_pad.SetAlpha( a );
                    }
                } );

                m_field_pad.GetSelfData().MinAlpha = UseSlider(
                    "透明度最小値：" + m_field_pad.GetSelfData().MinAlpha , 32 , m_field_pad.GetSelfData().MinAlpha ,
                    0.0f , m_field_pad.GetSelfData().MaxAlpha , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                    // When the minimum rises above the current alpha, the alpha is raised to it.
                    // For example, alpha 0.2 with a new minimum of 0.3 calls SetAlpha(0.3).
                    if( m_field_pad.SelfGroup.alpha < a )
                    {
                        m_field_pad.SetAlpha( a );
                    }
                } );
            } );

            UseHorizontalScope( null , () =>
            {
                m_field_pad.GetSelfData().LeverProcMinDistance = UseSlider(
                    "レバーを動かす最小値：" + m_field_pad.GetSelfData().LeverProcMinDistance + "mm" , 32 , m_field_pad.GetSelfData().LeverProcMinDistance ,
                    0.0f , 10.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                    // The lever distances (0 to 10 mm minimum, 0.5 to 30 mm maximum) are stored
                    // inside the callback before CalcLeverProcDistance, since UseSlider's result
                    // is only assigned after it returns.
                    m_field_pad.GetSelfData().LeverProcMinDistance = a;
                    m_field_pad.CalcLeverProcDistance();
                } );

                m_field_pad.GetSelfData().LeverProcMaxDistance = UseSlider(
                    "レバーを動かす最大値：" + m_field_pad.GetSelfData().LeverProcMaxDistance + "mm" , 32 , m_field_pad.GetSelfData().LeverProcMaxDistance ,
                    0.5f , 30.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                    m_field_pad.GetSelfData().LeverProcMaxDistance = a;
                    m_field_pad.CalcLeverProcDistance();
                } );
            } );
            
            UseHorizontalScope( null , () =>
            {
                m_field_pad.GetSelfData().FixedEdgeTargetDistanceW = UseSlider(
                    "パッドの画面左からの距離：" + m_field_pad.GetSelfData().FixedEdgeTargetDistanceW + "mm" , 32 , m_field_pad.GetSelfData().FixedEdgeTargetDistanceW ,
                    0.0f , 30.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                    // The edge distances from the left and bottom of the screen (0 to 30 mm) are
                    // stored before UpdatePadPosition is called, following the same order.
                    m_field_pad.GetSelfData().FixedEdgeTargetDistanceW = a;
                    m_field_pad.UpdatePadPosition();
                } );

                m_field_pad.GetSelfData().FixedEdgeTargetDistanceH = UseSlider(
                    "パッドの画面下からの距離：" + m_field_pad.GetSelfData().FixedEdgeTargetDistanceH + "mm" , 32 , m_field_pad.GetSelfData().FixedEdgeTargetDistanceH ,
                    0.0f , 30.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                    m_field_pad.GetSelfData().FixedEdgeTargetDistanceH = a;
                    m_field_pad.UpdatePadPosition();
                } );
            } );
            
            UseHorizontalScope( null , () =>
            {
                // The dash rate is a ratio from 0 to 1 and is written straight from the slider.
                m_field_pad.GetSelfData().DashDistanceRate = UseSlider(
                    "ダッシュ判定を行う比率：" + m_field_pad.GetSelfData().DashDistanceRate , 32 , m_field_pad.GetSelfData().DashDistanceRate ,
                    0.0f , 1.0f , BTN_MAIN_W , BTN_MAIN_H , (float a) =>
                {
                } );
            } );
        } );
    }

    #endregion

    #region Item

    /// <summary>
    /// Item 用の 初期化処理
    /// </summary>
    private bool DebugItem_Init()
    {
        // The item section needs no scene check and always opens on its top page.
        m_item_proc		= 0;
        return true;
    }

    /// <summary>
    /// Item 用の 描画処理
    /// </summary>
    private void DebugItem_GUI()
    {
        // メインフレーム
        UseArea( 10 , 10 , FRAME_MAIN_W , SCROLL_H + 20.0f , true , () =>
        {
            bool is_back = false;
            UseArea( 1700 , 0 , BTN_MIN_W , BTN_MIN_H , false , () =>
            {
                UseButton( "戻る" , 32 ,
                    GetOptionsRect( BTN_MIN_W , BTN_MIN_H ) , () =>
                {
                    is_back = true;
                    // Back from the top page leaves through TurnState 2. Back from the action page
                    // returns to the top page.
                    switch( m_item_proc )
                    {
                        case 0:
                            TurnState = 2;
                        break;
                        case 1:
                            m_item_proc = 0;
                        break;
                        // Pages 2, 3 and 4 are all reached from the action page, so back from any
                        // of them returns to page 1.
                        case 2:
                        case 3:
                        case 4:
                            m_item_proc = 1;
                        break;
                    }
                } ,
                Util.eColorList.Gray,
                TextAnchor.MiddleCenter );
            } );

            if( is_back )
            {
                return;
            }

            // スクロールビュー
            UseArea( 10 , 10 , SCROLL_W , SCROLL_H , true , () =>
            {
                // Pages: 0 is the top, 1 is action selection, 2 is the equipment dump, 3 is adding
                // equipment and 4 is materials.
                switch( m_item_proc )
                {
                    case 0:
                    DebugItem_Top();
                break;
                    case 1:
                    DebugItem_ActionSelect();
                break;
                    case 2:
                    DebugItem_EquipDump();
                break;
                    case 3:
                    DebugItem_EquipAdd();
                break;
                    case 4:
                    DebugItem_Material();
                break;
                }
            } );
        } );
    }

    #endregion
}
