/*
 * Runs one treasure chest on the map. After its row id is set, Initialize reads position,
 * animation controller and animation columns from the LoadDataManager tables, and the open state
 * from SaveDataManager. Collision checks against movement and search rectangles report hits and
 * show or hide a child EmotionController marker. Opening first checks that each bag the contents
 * go into has room, then flips the state, saves it, adds gold and items, shows a message and
 * removes the minimap icon; closing saves the closed state and recreates the icon. The chest
 * registers with CharacterManager in Awake and unregisters from it and ObjectLayerManager when
 * destroyed.
 */
using System;
using System.Text;
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class TreasureController: MonoBehaviour
{
    /// <summary>
    /// Row index into the LoadDataManager treasure tables; -1 makes Initialize, both collision
    /// checks and GetItem return early.
    /// </summary>
    private int m_self_id;
    /// <summary>
    /// True while the chest is closed; it picks the closed or open animation columns and gates
    /// search hits, opening and icon creation.
    /// </summary>
    private bool m_close;
    /// <summary>
    /// Set when no animation controller matches the chest's name column; such a chest never
    /// collides on movement and gets no animation values.
    /// </summary>
    private bool m_invisible;
    /// <summary>
    /// Reused hit box of 0.24 by 0.24; only its size is kept, since its center is moved to the
    /// chest before each overlap test.
    /// </summary>
    private Rect m_rect;
    /// <summary>
    /// Minimap icon handle; created only while closed and destroyed on the map when the chest
    /// opens.
    /// </summary>
    private RectTransform m_minimap_icon;
    private EmotionController m_emo_ctrl;


    /// <summary>
    /// 宝箱データを設定する
    /// </summary>
    /// <param name="_id"></param>
    public void SetTreasureData(int _id, bool _new_entry=false)
    {
        // Must run before Initialize, which reads every table row with this id.
        m_self_id = _id;

        // A true flag calls Treasure_Entry here in addition to the call made in Awake.
        if( _new_entry )
        {
            SingletonMonoBehaviour<CharacterManager>.Instance.Treasure_Entry(this);
        }
    }


    /// <summary>
    /// 起動時に呼び出し
    /// </summary>
    private void Awake()
    {
        // 初期化処理
        CharacterManager chara_man = SingletonMonoBehaviour<CharacterManager>.Instance;
        // Registers as soon as the component wakes, before SetTreasureData or Initialize have run.
        chara_man.Treasure_Entry(this);

        m_minimap_icon = null;
    }


    /// <summary>
    /// 破棄時呼び出し
    /// </summary>
    private void OnDestroy()
    {
        // 演出エフェクトを消しておく
        if( m_emo_ctrl != null )
        {
            // Hidden with true here, while the search check and opening pass false.
            m_emo_ctrl.RequestHideProc( true );
        }

        // CharacterManagerからデータを消す         
        CharacterManager chara_man = SingletonMonoBehaviour<CharacterManager>.Instance;
        // Each singleton is checked for null, so a manager that is already gone is simply skipped.
        if( chara_man != null )
        {
            chara_man.Treasure_Remove(this);
        }

        // ObjectLayerManagerから記録を消す         
        ObjectLayerManager layer_man = SingletonMonoBehaviour<ObjectLayerManager>.Instance;
        if( layer_man != null )
        {
            layer_man.RemoveList( gameObject.transform );
        }
    }


    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize(DirectionalAnimationController[] _ctrls, bool _new_entry=false, Sprite[] _emo_sprites = null)
    {
        if( m_self_id == -1 )
        {
            return;
        }
        // Only the size matters here; CheckCollAtMove and CheckCollAtSerach reset the center
        // before every test.
        m_rect = new Rect( 0.0f, 0.0f, 0.24f, 0.24f );

        // 管理データから宝箱の状態を確認
        SaveDataManager save_man = SingletonMonoBehaviour<SaveDataManager>.Instance;
        // The saved open flag decides the starting state, so a chest opened earlier starts open.
        m_close = !save_man.Treasure_CheckOpen( m_self_id );

        // 座標はCSVから取得
        LoadDataManager load_man = SingletonMonoBehaviour<LoadDataManager>.Instance;
        // Columns 2 and 3 are scaled by 0.24, x is shifted by half of 0.24, and y is negated and
        // lowered by 0.24; e.g. 3 and 2 give (0.84, -0.72, 0.5).
        gameObject.transform.position = new Vector3(
            load_man.m_treasure_i[ m_self_id, 2 ] * 0.24f + 0.12f,
            load_man.m_treasure_i[ m_self_id, 3 ] * 0.24f * -1.0f - 0.24f,
            0.5f
        );

        // New entries skip the ObjectLayerManager list; others are added with the Default kind and
        // value 0.
        if( !_new_entry )
        {
            ObjectLayerManager layer_man = SingletonMonoBehaviour<ObjectLayerManager>.Instance;
            layer_man.EntryList( gameObject.transform, new eObjectLayerData( eObjectLayerKind.Default, 0 ) );
        }

        // テクスチャを指定
        DirectionalAnimation anim = gameObject.GetComponent<DirectionalAnimation>();

        // Picks the first controller whose name equals string column 0 of this row; no match makes
        // the chest invisible.
        int hit = -1;
        int ctrl_num = _ctrls.Length;
        for( int i=0; i<ctrl_num; i++ )
        {
            if( _ctrls[ i ].name == load_man.m_treasure_s[ m_self_id, 0 ] )
            {
                hit = i;
                break;
            }
        }
        if( hit != -1 )
        {
            anim.DirectionalAnimController = _ctrls[ hit ];
            m_invisible = false;
        }
        else
        {
            if( anim != null )
            {
                anim.TargetSpriteRenderer.sprite = null;
            }
            anim.DirectionalAnimController = null;
            // With no controller the chest is flagged invisible, so SetAnimation and
            // CheckCollAtMove return early for it.
            m_invisible = true;
        }

        // アニメーションを指定
        SetAnimation();

        // 演出エフェクトセット
        SetEmotion( _emo_sprites );
    }


    /// <summary>
    /// 演出画像表示
    /// </summary>
    /// <param name="_emo_sprites"></param>
    private void SetEmotion(Sprite[] _emo_sprites = null )
    {
        // エフェクトコントローラーを探しておく
        if (m_emo_ctrl == null)
        {
            // Searched once and cached; later calls reuse the found child controller.
            m_emo_ctrl = gameObject.GetComponentInChildren<EmotionController>();
        }

        // 見つからなかったら何もしない
        if( m_emo_ctrl == null )
        {
            return;
        }

        //見えなくしておく
        m_emo_ctrl.RequestHideProc( true );

        // Only element 1 of the array is used, so a non-null array needs at least two sprites.
        if( _emo_sprites != null )
        {
            SpriteRenderer rend = m_emo_ctrl.GetComponent<SpriteRenderer>();
            rend.sprite = _emo_sprites[ 1 ];
        }

        // やじるしの座標調整だけしておく
        m_emo_ctrl.SetPosition( 1.0f, Vector3.zero );
    }
    /// <summary>
    /// 演出非表示
    /// </summary>
    public void RequestEmotionHide()
    {
        // 見えなくする
        if( m_emo_ctrl != null )
        {
            m_emo_ctrl.RequestHideProc( true );
        }
    }


    /// <summary>
    /// 時間経過でアニメーション更新
    /// </summary>
    /// <param name="_data"></param>
    public void SetAnimation()
    {
        // An invisible chest has no controller, so no animation values are set.
        if( m_invisible )
        {
            return;
        }

        DirectionalAnimation anim = gameObject.GetComponent<DirectionalAnimation>();
        LoadDataManager load_man = SingletonMonoBehaviour<LoadDataManager>.Instance;

        // Closed uses columns 4 and 6 for index and speed, open uses 5 and 7; SetOpen and SetClose
        // flip m_close before calling so the new state is shown.
        if( m_close )
        {
            anim.AnimIndex = load_man.m_treasure_i[ m_self_id, 4 ];
            anim.AnimSpeed = load_man.m_treasure_i[ m_self_id, 6 ];
        }
        else
        {
            anim.AnimIndex = load_man.m_treasure_i[ m_self_id, 5 ];
            anim.AnimSpeed = load_man.m_treasure_i[ m_self_id, 7 ];
        }
    }


    /// <summary>
    /// 当たり判定チェック
    /// </summary>
    /// <returns></returns>
    public bool CheckCollAtMove(Rect _rect, bool _disable_cancel=true)
    {
        // Id -1 or an invisible chest never blocks movement.
        if( m_self_id == -1 || m_invisible )
        {
            return false;
        }

        // 見えない場合は判定を無効
        bool is_enable = gameObject.activeInHierarchy;
        // With _disable_cancel false an inactive chest still collides; with the default true only
        // active ones do.
        if( !_disable_cancel )
        {
            is_enable = true;
        }
        if( !is_enable )
        {
            return false;
        }

        // The box is centered on the chest and raised by half its height, so its bottom edge sits
        // at the chest's y; e.g. position (0.84, -0.72) gives x 0.72 to 0.96 and y -0.72 to -0.48.
        m_rect.center = gameObject.transform.position;
        m_rect.center += new Vector2( 0.0f, m_rect.size.y * 0.5f );
        return m_rect.Overlaps( _rect );
    }


    /// <summary>
    /// 探索用の当たり判定チェック
    /// </summary>
    /// <returns></returns>
    public bool CheckCollAtSerach(Rect _rect, Rect _around_rect)
    {
        // Only closed chests with an id other than -1 can be found by search.
        if( m_self_id == -1 || !m_close )
        {
            return false;
        }

        // Inactive chests are never found; there is no override flag here.
        if( !gameObject.activeInHierarchy )
        {
            return false;
        }

        //当たり判定取得
        m_rect.center = gameObject.transform.position;
        m_rect.center += new Vector2( 0.0f, m_rect.size.y * 0.5f );
        bool hit =  m_rect.Overlaps( _rect );

        // The marker is driven even when the main rectangle misses: alpha 1.0 on a direct hit, 0.5
        // when only _around_rect overlaps, and hidden when neither does.
        if( m_emo_ctrl != null )
        {
            // 当たっていれば濃い目
            bool hit_around = hit;
            float alpha = 1.0f;
            if( !hit_around )
            {
                hit_around = m_rect.Overlaps( _around_rect );
                alpha = 0.5f;   // あたってなければ薄い目
            }
            
            // それ以外は薄い目を表示
            if( hit_around )
            {
                // イベント中などでなければ演出開始
                if( !SingletonMonoBehaviour<EventManager>.Instance.Chara_CheckCharaEventNowProc() &&
                    !SingletonMonoBehaviour<CacheManager>.Instance.m_now_encount_proc )
                {
                    // Shown only when no character event and no encounter is running; otherwise
                    // the marker is left as it was.
                    m_emo_ctrl.RequestShowProc( alpha );
                }
            }
            else
            {
                m_emo_ctrl.RequestHideProc( false );
            }
        }

        // Only a direct overlap with _rect returns true; the around rectangle affects the marker
        // alone.
        return hit;
    }


    /// <summary>
    /// 箱を開ける
    /// </summary>
    public void SetOpen()
    {
        // An already open chest does nothing, so repeated calls give no second reward.
        if( !m_close )
        {
            return;
        }

        // 下記が空いていなければだめ
        int nfull_bag = CheckCanOpen();
        if( nfull_bag != -1 )
        {
            // Codes 0 to 3 follow CheckCanOpen's bag order; any other value leaves the name empty.
            string bag_str = string.Empty;
            switch( nfull_bag )
            {
                case 0:
                    bag_str = LocaleTextNames.GetLocaleText( 18 ); // "アイテムバッグ"
                    break;
                case 1:
                    bag_str = LocaleTextNames.GetLocaleText( 19 ); // "調合素材バッグ"
                    break;
                case 2:
                    bag_str = LocaleTextNames.GetLocaleText( 20 ); // "秘宝バッグ"
                    break;
                case 3:
                    bag_str = LocaleTextNames.GetLocaleText( 21 ); // "装備バッグ"
                    break;
            }
            SingletonMonoBehaviour<UIManager>.Instance.SysMes_Show( false,
                LocaleTextNames.GetLocaleText( 477 ).Replace( "【アイテム】", bag_str ),    // "【アイテム】の空きがありません"
                1,
                LocaleTextNames.GetLocaleText( 478 ), string.Empty, null, null );   // "もどる"
            return;
        }

        // Flipped before SetAnimation so the open columns 5 and 7 are used.
        m_close = false;
        SetAnimation();

        // 管理データ更新
        SingletonMonoBehaviour<SaveDataManager>.Instance.Treasure_SetOpen( m_self_id );

        // 報酬獲得などの処理
        GetItem();
        
        // マップ上の箱消去
        if( m_minimap_icon != null )
        {
            MapScene map_scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
            if (map_scene != null)
            {
                map_scene.Minimap_OtherIconDestroy( m_minimap_icon );
            }
        }
        // 演出エフェクトなどをとめておく
        if( m_emo_ctrl != null )
        {
            m_emo_ctrl.RequestHideProc(false);
        }
    }


    /// <summary>
    /// 開けても大丈夫かどうか確認する
    /// </summary>
    private int CheckCanOpen()
    {
        SaveDataManager save_man = SingletonMonoBehaviour<SaveDataManager>.Instance;
        LoadDataManager load_man = SingletonMonoBehaviour<LoadDataManager>.Instance;

        int type;
        int itemnum;
        // 調査用変数
        int bag_num1 = 1;
        int bag_num2 = 1;
        int bag_num3 = 1;
        int bag_num4 = 1;

        // Each chest has two content slots; column 0 is the type and column 1 the item number.
        for( int i=0; i<2; i++ )
        {
            type = load_man.m_treasure_item[ m_self_id, i, 0 ];
            itemnum = load_man.m_treasure_item[ m_self_id, i, 1 ];

            // Returns 3 for equipment, 0 for item ids below 100, 1 for 100 to 199, 2 for 200 to
            // 299, and -1 when everything fits; ids of 300 or more, gold and other types need no
            // room. E.g. ids 50 and 150 check bag 0 with 1, then bag 1 with 1.
            switch( type )
            {
                // 装備類
                case 2:
                    if( !save_man.Item_CheckEquipFreeSpace( 3, bag_num4 ) )
                    {
                        return 3;
                    }
                    bag_num4++;
                    break;
                // 消費アイテム類
                case 1:
                    // キーアイテムは調べない
                    if( itemnum >= 300 )
                    {
                        break;
                    }
                    // アイテム
                    if( itemnum < 100 )
                    {
                        if( !save_man.Item_CheckEquipFreeSpace( 0, bag_num1 ) )
                        {
                            return 0;
                        }
                        bag_num1++;
                    }
                    // 調合素材
                    else if( itemnum < 200 )
                    {
                        if( !save_man.Item_CheckEquipFreeSpace( 1, bag_num2 ) )
                        {
                            return 1;
                        }
                        bag_num2++;
                    }
                    // 秘宝
                    else
                    {
                        if( !save_man.Item_CheckEquipFreeSpace( 2, bag_num3 ) )
                        {
                            return 2;
                        }
                        bag_num3++;
                    }
                    break;
                // ゴールド類
                case 0:
                    break;
                default:
                    continue;
            }
        }

        return -1;
    }
    /// <summary>
    /// 宝箱を開けて、入っているものを取る処理
    /// </summary>
    private void GetItem()
    {
        if( m_self_id == -1 )
        {
            return;
        }

        SaveDataManager save_man = SingletonMonoBehaviour<SaveDataManager>.Instance;
        LoadDataManager load_man = SingletonMonoBehaviour<LoadDataManager>.Instance;

        int type;
        int itemnum;
        // Stays true until a slot with a known type is handled; it puts a newline before every
        // line but the first and, if still true after both slots, adds the empty-chest text.
        bool is_full_space = true;
        // Set when equipment is received; the message callback then refreshes quests, map text and
        // menu text.
        bool get_passive = false;

        // Util.UtilFS is a shared builder, so it is cleared before being filled.
        StringBuilder string_builder = Util.UtilFS;
        string_builder.Clear();

        for( int i=0; i<2; i++ )
        {
            type = load_man.m_treasure_item[ m_self_id, i, 0 ];
            itemnum = load_man.m_treasure_item[ m_self_id, i, 1 ];
            // Column 2 is the amount: gold added, or the count passed to Item_NewAdd.
            int num = load_man.m_treasure_item[m_self_id, i, 2];
            switch( type )
            {
                // ゴールド類
                case 0:
                    save_man.User_AddGold( num );
                    if( !is_full_space )
                    {
                        string_builder.Append( "\n" );
                    }
                    // "1000colの中に【お金】があった！"
                    string_builder.Append( LocaleTextNames.GetLocaleText( 418 ).Replace( "【お金】", num.ToString() ) );
                    break;
                // 装備類
                case 2:
                    get_passive = true;
                    save_man.Item_NewAdd( 3, itemnum, num );
                    if( !is_full_space )
                    {
                        string_builder.Append( "\n" );
                    }
                    // "【種類】の中に【装備】があった！"
                    string_builder.Append( LocaleTextNames.GetLocaleText( 420 ).Replace( "【種類】",
                        LocaleTextNames.GetLocaleText( 21 ) ).Replace("【装備】",
                        Util.ConvertColorText( load_man.m_passive_s[itemnum, 0], ConstantName.GetTextColor_Red() ) ) );// 装備
                    break;
                // アイテム類
                case 1:
                    // Ids of 300 or more go to bag 4 renumbered from 0, e.g. 305 becomes 5, and
                    // the message uses text 419 with kind, name and count.
                    if( 299 < itemnum )
                    {//300番台　キーアイテム
                        save_man.Item_NewAdd( 4, itemnum - 300, num );
                        if (!is_full_space)
                        {
                            string_builder.Append("\n");
                        }
                        string_builder.Append(LocaleTextNames.GetLocaleText(419).Replace("【種類】",
                            LocaleTextNames.GetLocaleText(44)).Replace("【秘宝】",
                            Util.ConvertColorText(load_man.Item_GetName(itemnum), ConstantName.GetTextColor_Red())).Replace("【個数】", num.ToString()));// キーアイテム

                    }
                    else
                    {
                        string bag_str = string.Empty;
                        // Below 100 goes to bag 0, 100 to 199 to bag 1 and the rest to bag 2, the
                        // same thresholds CheckCanOpen checked.
                        if (itemnum < 100)                                                                // アイテム
                        {
                            save_man.Item_NewAdd( 0, itemnum, num );
                            bag_str = LocaleTextNames.GetLocaleText( 18 ); // アイテム
                        }
                        // 調合素材
                        else if( itemnum < 200 )
                        {
                            save_man.Item_NewAdd( 1, itemnum, num );
                            bag_str = LocaleTextNames.GetLocaleText( 19 ); // "調合素材"
                        }
                        // 秘宝
                        else
                        {
                            save_man.Item_NewAdd( 2, itemnum, num );
                            bag_str = LocaleTextNames.GetLocaleText( 20 ); // "秘宝"
                        }

                        // 説明文設定
                        if( !is_full_space )
                        {
                            string_builder.Append( "\n" );
                        }
                        string_builder.Append( LocaleTextNames.GetLocaleText( 420 ).Replace( "【種類】",
                            bag_str ).Replace( "【装備】",
                            Util.ConvertColorText( load_man.Item_GetName( itemnum ), ConstantName.GetTextColor_Red() ) ) );
                    }
                    break;
                default:
                    // Unknown types continue the loop without clearing is_full_space.
                    continue;
            }

            // もう1つ見るので記録
            is_full_space = false;
        }

        if( is_full_space )
        {
            // 空っぽのメッセージ表示
            string_builder.Append( LocaleTextNames.GetLocaleText( 421 ) );
        }

        // 取得
        MapScene map_scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
        // The contents are already added to the save data here, so without a MapScene they are
        // kept but no message or effect appears.
        if (map_scene != null)
        {
            SingletonMonoBehaviour<UIManager>.Instance.SysMes_Show( false, string_builder.ToString(),
                1, LocaleTextNames.GetLocaleText( 422 ), string.Empty, () =>
                {
                    map_scene.Reward_RequestEffHide();
                    // 装備の報酬だけ出た場合は再更新
                    if( get_passive )
                    {
                        SingletonMonoBehaviour<SaveDataManager>.Instance.Quest_AllUpdate();
                        map_scene.MapText_RequestProc(
                             SingletonMonoBehaviour<CacheManager>.Instance.m_mapDataIndex, true );
                        map_scene.MenuText_ProcCheck();
                    }
                }, null );
            // This reward effect is hidden again inside the message's callback.
            map_scene.Reward_RequestEffShow( 1 ); // 吹き出し
        }
    }


    /// <summary>
    /// 箱を閉じる処理
    /// </summary>
    public void SetClose()
    {
        // An already closed chest does nothing.
        if( m_close )
        {
            return;
        }
        m_close = true;
        // The closed state is saved, and a minimap icon is created only when none is held and a
        // MapScene exists.
        SetAnimation();

        // 管理データ更新
        SingletonMonoBehaviour<SaveDataManager>.Instance.Treasure_SetClose( m_self_id );

        // マップ上にアイコン生成しておく
        if( m_minimap_icon == null )
        {
            MapScene map_scene = SingletonMonoBehaviour<UserSceneManager>.Instance.GetScene<MapScene>();
            if( map_scene != null )
            {   
                CreateMinimapIcon( map_scene );
            }
        }
    }


    /// <summary>
    /// ミニマップにこれを追加する
    /// </summary>
    public void CreateMinimapIcon(MapScene _scene)
    { 
        // Only closed chests get an icon.
        if( !m_close )
        {
            return;
        }

        int icon_num = SingletonMonoBehaviour<LoadDataManager>.Instance.m_treasure_i[ m_self_id,
            8 ];

        // Column 8 holds the icon number; -1 means this chest has no minimap icon.
        if( icon_num == -1 )
        {
            return;
        }

        // Any held icon is destroyed first so the chest keeps a single icon.
        if( m_minimap_icon != null )
        {
            _scene.Minimap_OtherIconDestroy( m_minimap_icon );
        }

        m_minimap_icon = _scene.Minimap_OtherIconCreate( gameObject.transform.position,
            icon_num, "treasure", string.Empty, 0, 0 );
    }


    /// <summary>
    /// ミニマップアイコンを更新する。なければ作成する
    /// </summary>
    public void UpdateMinimapIcon(MapScene _scene)
    {
        // With no icon this goes through CreateMinimapIcon, which returns early for open chests;
        // otherwise the icon moves to the current position with column 8's number.
        if( m_minimap_icon == null )
        {
            CreateMinimapIcon( _scene );
        }
        else
        {
            _scene.Minimap_OtherIconUpdate( m_minimap_icon, gameObject.transform.position, SingletonMonoBehaviour<LoadDataManager>.Instance.m_treasure_i[ m_self_id,  8 ] );
        }
    }
}
