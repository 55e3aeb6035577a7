/*
 * Extension method that turns an eAnimDir value into a 2D direction vector with y pointing up. It
 * gives the same results as DirectionalAnimationInterface.GetAnimDirection, but works on any
 * value.
 */
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
    public static class eAnimDirExtension
    {
        public static Vector2 GetVector(this eAnimDir _e)
        {
            switch(_e)
            {
                case eAnimDir.Down:    
                    return new Vector2(0.0f, -1.0f);
                case eAnimDir.Up:      
                    return new Vector2(0.0f, 1.0f);
                case eAnimDir.Right:   
                    return new Vector2(1.0f, 0.0f);
                case eAnimDir.Left:    
                    return new Vector2(-1.0f, 0.0f);
                case eAnimDir.Down_Left:
                    // Diagonals are normalized to about (±0.707, ±0.707) so every direction has
                    // length 1. Values outside the eight cases give the zero vector.
                    return new Vector2(-1.0f, -1.0f).normalized;
                case eAnimDir.Down_Right:
                    return new Vector2(1.0f, -1.0f).normalized;
                case eAnimDir.Up_Left:
                    return new Vector2(-1.0f, 1.0f).normalized;
                case eAnimDir.Up_Right:
                    return new Vector2(1.0f, 1.0f).normalized;
                default:
                    return Vector2.zero;
            }
        }
    }

}
