/*
 * Extension methods that turn a MapDataObject.eMapType into fixed gameplay settings for the player
 * and camera: move speed limits, zoom, player scale and two on/off switches. Town and Dungeon
 * always share the same values. Field moves slower, uses a larger zoom value and a smaller player,
 * and turns the sub player and step sound off. A map type not named in a switch keeps the starting
 * value, 0 for the float settings and true for the two flags.
 */
using UnityEngine;


public static class eMapTypeExtension
{
    public static float GetPlayerMoveSpeedMax(this MapDataObject.eMapType _e)
    {
        // Any map type missing from the switch returns 0.
        float result = 0.0f;

        switch (_e)
        {
        case MapDataObject.eMapType.Town:     result = 0.9f; break;
        case MapDataObject.eMapType.Dungeon:  result = 0.9f; break;
        // Each type's maximum stays above its minimum: 0.9 against 0.5, and 0.5 against 0.3 for
        // Field.
        case MapDataObject.eMapType.Field:    result = 0.5f; break;
        }

        return result;
    }


    public static float GetPlayerMoveSpeedMin(this MapDataObject.eMapType _e)
    {
        float result = 0.0f;

        switch (_e)
        {
        case MapDataObject.eMapType.Town:     result = 0.5f; break;
        case MapDataObject.eMapType.Dungeon:  result = 0.5f; break;
        case MapDataObject.eMapType.Field:    result = 0.3f; break;
        }

        return result;
    }


    public static float GetCameraZoom(this MapDataObject.eMapType _e)
    {
        float result = 0.0f;

        switch (_e)
        {
        case MapDataObject.eMapType.Town:     result = 3.5f; break;
        case MapDataObject.eMapType.Dungeon:  result = 3.5f; break;
        case MapDataObject.eMapType.Field:    result = 4.0f; break;
        }

        return result;
    }


    public static float GetPlayerScale(this MapDataObject.eMapType _e)
    {
        float result = 0.0f;

        switch (_e)
        {
        case MapDataObject.eMapType.Town:     result = 1.0f; break;
        case MapDataObject.eMapType.Dungeon:  result = 1.0f; break;
        case MapDataObject.eMapType.Field:    result = 0.75f; break;
        }

        return result;
    }


    public static bool GetSubPlayerShow(this MapDataObject.eMapType _e)
    {
        // Unlisted map types default to showing the sub player.
        bool result = true;

        switch (_e)
        {
        case MapDataObject.eMapType.Town:     result = true; break;
        case MapDataObject.eMapType.Dungeon:  result = true; break;
        case MapDataObject.eMapType.Field:    result = false; break;
        }

        return result;
    }


    public static bool GetStepSeEnable(this MapDataObject.eMapType _e)
    {
        // Unlisted map types default to playing step sounds.
        bool result = true;

        switch (_e)
        {
        case MapDataObject.eMapType.Town:     result = true; break;
        case MapDataObject.eMapType.Dungeon:  result = true; break;
        case MapDataObject.eMapType.Field:    result = false; break;
        }

        return result;
    }
}
