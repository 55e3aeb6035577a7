/*
 * Represents one warp area. It registers with CharacterManager on Awake, unregisters when
 * destroyed, and keeps a MapDataWarp given through SetWrapData. It answers whether a rectangle
 * touches the warp's collision rect while any required event flag is set, and returns the target
 * map name and location number from that data.
 */
using System;
using UnityEngine;
using CreativeSpore.RpgMapEditor;

/// <summary>
/// ワープ機能ポータルをあつかうコントローラ
/// </summary>
public class WarpContlloer: MonoBehaviour
{
    /// <summary>
    /// Null until SetWrapData runs; the getters and Debug_DrawRect read it without a null check, so
    /// it must be set first.
    /// </summary>
    private MapDataWarp SelfData;


    /// <summary>
    /// ワープデータを設定する
    /// </summary>
    /// <param name="_data"></param>
    public void SetWrapData(MapDataWarp _data, bool _new_entry = false )
    {
        SelfData = null;
        SelfData = _data;

        // A true flag also calls Warp_Entry, in addition to the call made in Awake.
        if( _new_entry )
        {
            CharacterManager chara_man = SingletonMonoBehaviour<CharacterManager>.Instance;
            chara_man.Warp_Entry( this );
        }
    }


    /// <summary>
    /// 起動時に呼び出し
    /// </summary>
    private void Awake()
    {
        // 初期化処理
        CharacterManager chara_man = SingletonMonoBehaviour<CharacterManager>.Instance;
        chara_man.Warp_Entry( this );
    }


    /// <summary>
    /// 破棄時呼び出し
    /// </summary>
    private void OnDestroy()
    {
       CharacterManager chara_man = SingletonMonoBehaviour<CharacterManager>.Instance;
        if (chara_man == null)
        {
            return;
        }
        chara_man.Warp_Remove( this );
    }


    /// <summary>
    /// 自身と__rectを引数に、重なってるか判定する
    /// </summary>
    /// <param name="_other_rect">他入力の情報</param>
    /// <returns></returns>
    public bool CheckCollision(Rect _other_rect)
    {
        // クラックを認識してたら何もしない
        if( PriritecLicence.m_licence_crack )
        {
            return false;
        }

        // データがなければ何もしない
        if( SelfData == null )
        {
            return false;
        }
        // 条件が存在する場合
        if( SelfData.m_warpEnbaleFlag != 0 )
        {
            // フラグが満たしていなければ何もしない
            if( !SingletonMonoBehaviour<EventManager>.Instance.CheckFlag( SelfData.m_warpEnbaleFlag ) )
            {
                return false;
            }
        }

        // ワープ判定と当たっているか
        return SelfData.CollisionData.Overlaps( _other_rect );
    }


    /// <summary>
    /// ワープ先Mapの名前を返す
    /// </summary>
    public string GetChangeMapName()
    {
        return SelfData.GotoMapName;
    }


    /// <summary>
    /// ワープ先Mapの場所番号を返す
    /// </summary>
    public int GetChangeMapLocationNumber()
    {
        return SelfData.GotoLocationNumber;
    }


    /// <summary>
    /// rectを表示する
    /// </summary>
    public void Debug_DrawRect(Texture2D _tex)
    {
        // Passes the collision rect's minimum and maximum corners as world positions, drawn with
        // _tex.
        Util.WorldPositionToScreenDrawGUIRect(
            new Vector2( SelfData.CollisionData.xMin, SelfData.CollisionData.yMin ),
            new Vector2( SelfData.CollisionData.xMax, SelfData.CollisionData.yMax ),
            _tex );
    }
}
