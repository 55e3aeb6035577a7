/*
 * Asset of NPC templates: Datas holds the template NPCs, and UseDatas holds at the same index
 * which fields each template supplies. CopyTemplateData finds the template whose SelfID matches
 * the requested id and copies only the flagged fields onto an existing MapDataNPC, leaving the
 * rest as they were. Both arrays must stay aligned, with UseDatas at least as long as any matched
 * index in Datas.
 */
using UnityEngine;
using CreativeSpore.RpgMapEditor;

public class MapDataNPCTemplate : ScriptableObject
{

	//###############################################################################
	//	データ
	//###############################################################################

	[SerializeField]
	public	MapDataNPC[]			Datas			= null;
	/// <summary>
	/// UseDatas[i] governs Datas[i]; if UseDatas is shorter than the matched index, the flag reads
	/// throw IndexOutOfRangeException.
	/// </summary>
	[SerializeField]
	public	MapDataNpcUseData[]		UseDatas		= null;


	//###############################################################################
	//	メソッド
	//###############################################################################

	//--------------------------------------------------------------
	//	データをコピーして返却する
	//--------------------------------------------------------------
	public void CopyTemplateData(MapDataNPC _obj, int _use_id)
	{
		int l_count;
		int l_use_id = -1;
		// Linear search on SelfID, not on array position, and the first duplicate id wins; e.g.
		// SelfIDs {3, 7} with _use_id 7 give index 1, so UseDatas[1] picks the fields.
		int l_nums = Datas.Length;
		for(l_count = 0 ; l_count < l_nums ; ++l_count)
		{
			if(Datas[l_count].SelfID == _use_id)
			{
				l_use_id = l_count;
				break;
			}
		}
		// An unknown id returns without touching _obj.
		if(l_use_id == -1)
		{
			return;
		}

		// Single values are copied by plain assignment, one flag per field.
		if( UseDatas[l_use_id].Use_ViewKind )					_obj.ViewKind				= Datas[l_use_id].ViewKind;
		if( UseDatas[l_use_id].Use_Position )					_obj.Position				= Datas[l_use_id].Position;
		if( UseDatas[l_use_id].Use_Scale )						_obj.Scale					= Datas[l_use_id].Scale;
		if( UseDatas[l_use_id].Use_IdlePlaying )				_obj.IdlePlaying			= Datas[l_use_id].IdlePlaying;
		if( UseDatas[l_use_id].Use_CollisionPlayer )			_obj.IsCollisionPlayer		= Datas[l_use_id].IsCollisionPlayer;
		if( UseDatas[l_use_id].Use_CollisionMap )				_obj.IsCollisionMap			= Datas[l_use_id].IsCollisionMap;
		if( UseDatas[l_use_id].Use_CollisionRect )				_obj.CollisionRect			= Datas[l_use_id].CollisionRect;
		if( UseDatas[l_use_id].Use_LayerFixedZ )				_obj.LayerFixedZ			= Datas[l_use_id].LayerFixedZ;
		if( UseDatas[l_use_id].Use_LayerKind )					_obj.LayerKind				= Datas[l_use_id].LayerKind;
		if( UseDatas[l_use_id].Use_LayerPriorityLevel )			_obj.LayerPriorityLevel		= Datas[l_use_id].LayerPriorityLevel;
		if( UseDatas[l_use_id].Use_IsAutoMoving )				_obj.IsAutoMoving			= Datas[l_use_id].IsAutoMoving;
		if( UseDatas[l_use_id].Use_AutoMoveKind )				_obj.AutoMoveKind			= Datas[l_use_id].AutoMoveKind;
		if( UseDatas[l_use_id].Use_AutoMovingSpeed )			_obj.AutoMovingSpeed		= Datas[l_use_id].AutoMovingSpeed;
		// One flag covers both ends of the interval so min and max stay a pair; the distance pair
		// below works the same way.
		if( UseDatas[l_use_id].Use_AutoMovingInterval )
		{
			_obj.AutoMovingIntervalMin	= Datas[l_use_id].AutoMovingIntervalMin;
			_obj.AutoMovingIntervalMax	= Datas[l_use_id].AutoMovingIntervalMax;
		}
		if( UseDatas[l_use_id].Use_CanAutoMoveRects )
		{
			// A null template array also clears the target, so a flagged null replaces the NPC's
			// own array.
			if(Datas[l_use_id].CanAutoMoveRects == null)
			{
				_obj.CanAutoMoveRects = null;
			}
			else
			{
				l_nums = Datas[l_use_id].CanAutoMoveRects.Length;
				// The target array is reused only when its length matches exactly, so after the
				// copy it has the template's length; the movement lines below follow the same
				// rule.
				if(_obj.CanAutoMoveRects == null || _obj.CanAutoMoveRects.Length != l_nums)
				{
					_obj.CanAutoMoveRects = new Rect[l_nums];
				}
				for(l_count = 0 ; l_count < l_nums ; ++l_count)
				{
					// Rect is a struct, so each element becomes an independent copy of the
					// template's value.
					_obj.CanAutoMoveRects[l_count] = new Rect(Datas[l_use_id].CanAutoMoveRects[l_count]);
				}
			}
		}
		if( UseDatas[l_use_id].Use_AutoMovingDistance )
		{
			_obj.AutoMovingDistanceMin	= Datas[l_use_id].AutoMovingDistanceMin;
			_obj.AutoMovingDistanceMax	= Datas[l_use_id].AutoMovingDistanceMax;
		}
		if( UseDatas[l_use_id].Use_AutoMovingDirection )		_obj.AutoMovingDirection	= Datas[l_use_id].AutoMovingDirection;
		if( UseDatas[l_use_id].Use_AutoMovingLines )
		{
			if(Datas[l_use_id].AutoMovingLines == null)
			{
				_obj.AutoMovingLines = null;
			}
			else
			{
				l_nums = Datas[l_use_id].AutoMovingLines.Length;
				if(_obj.AutoMovingLines == null || _obj.AutoMovingLines.Length != l_nums)
				{
					_obj.AutoMovingLines = new Vector2[l_nums];
				}
				for(l_count = 0 ; l_count < l_nums ; ++l_count)
				{
					_obj.AutoMovingLines[l_count] = Datas[l_use_id].AutoMovingLines[l_count];
				}
			}
		}
		if( UseDatas[l_use_id].Use_AnimCtrlNames )
		{
			if(Datas[l_use_id].AnimCtrlNames == null)
			{
				_obj.AnimCtrlNames = null;
			}
			else
			{
				l_nums = Datas[l_use_id].AnimCtrlNames.Length;
				// Here the target is reused whenever it is at least as long, so a longer existing
				// array keeps its length and its entries past l_nums; AnimIndexs and AnimSpeeds
				// below follow the same rule.
				if(_obj.AnimCtrlNames == null || _obj.AnimCtrlNames.Length < l_nums)
				{
					_obj.AnimCtrlNames = new string[l_nums];
				}
				for(l_count = 0 ; l_count < l_nums ; ++l_count)
				{
					_obj.AnimCtrlNames[l_count] = Datas[l_use_id].AnimCtrlNames[l_count];
				}
			}
		}
		if( UseDatas[l_use_id].Use_AnimIndexs )
		{
			if(Datas[l_use_id].AnimIndexs == null)
			{
				_obj.AnimIndexs = null;
			}
			else
			{
				l_nums = Datas[l_use_id].AnimIndexs.Length;
				if(_obj.AnimIndexs == null || _obj.AnimIndexs.Length < l_nums)
				{
					_obj.AnimIndexs = new int[l_nums];
				}
				for(l_count = 0 ; l_count < l_nums ; ++l_count)
				{
					_obj.AnimIndexs[l_count] = Datas[l_use_id].AnimIndexs[l_count];
				}
			}
		}
		if( UseDatas[l_use_id].Use_AnimSpeeds )
		{
			if(Datas[l_use_id].AnimSpeeds == null)
			{
				_obj.AnimSpeeds = null;
			}
			else
			{
				l_nums = Datas[l_use_id].AnimSpeeds.Length;
				if(_obj.AnimSpeeds == null || _obj.AnimSpeeds.Length < l_nums)
				{
					_obj.AnimSpeeds = new float[l_nums];
				}
				for(l_count = 0 ; l_count < l_nums ; ++l_count)
				{
					_obj.AnimSpeeds[l_count] = Datas[l_use_id].AnimSpeeds[l_count];
				}
			}
		}
		// The remaining flags copy single values, and _obj is edited in place with nothing
		// returned.
		if( UseDatas[l_use_id].Use_AnimDirection )				_obj.AnimDirection			= Datas[l_use_id].AnimDirection;
		if( UseDatas[l_use_id].Use_AnimPlayMode )				_obj.AnimPlayMode			= Datas[l_use_id].AnimPlayMode;
		if( UseDatas[l_use_id].Use_AnimDirectionFixed )			_obj.AnimDirectionFixed		= Datas[l_use_id].AnimDirectionFixed;
		if( UseDatas[l_use_id].Use_IsAnimPlaying )				_obj.IsAnimPlaying			= Datas[l_use_id].IsAnimPlaying;
		if( UseDatas[l_use_id].Use_EffFileName )				_obj.EffFileName			= Datas[l_use_id].EffFileName;
		if( UseDatas[l_use_id].Use_EffActionIndex )				_obj.EffActionIndex			= Datas[l_use_id].EffActionIndex;
		if( UseDatas[l_use_id].Use_EffTimeScale )				_obj.EffTimeScale			= Datas[l_use_id].EffTimeScale;

		return;
	}

}
