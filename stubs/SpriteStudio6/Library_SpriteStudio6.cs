// Stand-in for the SpriteStudio6 player's library types (SS6PlayerForUnity): blend kinds, call-back shapes, additional colour and user data.
using UnityEngine;

namespace Library_SpriteStudio6
{
	/// <summary>How a colour is laid over the parts (only MIX is used by the game).</summary>
	public enum KindOperationBlend
	{
		NON = -1,
		MIX = 0,
		ADD,
		SUB,
		MUL,
	}

	/// <summary>
	/// Called when an animation has played its TimesPlay loops. Returning false asks the player to
	/// destroy the animation object; true keeps it.
	/// </summary>
	public delegate bool FunctionCallBackPlayEnd(Script_SpriteStudio6_Root scriptRoot, GameObject objectControl);

	/// <summary>Called for each user-data key met while an animation plays.</summary>
	public delegate void FunctionCallBackUserData(Script_SpriteStudio6_Root scriptRoot, string nameParts, int indexParts, int indexAnimation, int frameDecode, int frameKeyData, ref Library_SpriteStudio6.Data.Animation.Attribute.UserData userData, bool flagWayBack);
}

namespace Library_SpriteStudio6.Control
{
	/// <summary>A colour laid over every part of an animation (kept, not drawn).</summary>
	public class AdditionalColor
	{
		public KindOperationBlend Operation = KindOperationBlend.NON;
		public Color ColorOverall = Color.clear;

		public bool SetOverall(KindOperationBlend operation, Color color)
		{
			Operation = operation;
			ColorOverall = color;
			return true;
		}
	}
}

namespace Library_SpriteStudio6.Data.Animation.Attribute
{
	/// <summary>One user-data key: any of a number, a coordinate and a text.</summary>
	[System.Serializable]
	public struct UserData
	{
		public bool IsNumber;
		public bool IsCoordinate;
		public bool IsText;
		public int Number;
		public Vector2 Coordinate;
		public string Text;
	}
}

namespace SS6PlayerForUnity
{
	// The game imports this namespace (BattleScene.ViewData.cs) but uses none of its types; this one
	// type only makes the namespace exist for the referencing assembly.
	public static class NamespaceMarker
	{
	}
}
