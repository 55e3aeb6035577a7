/*
 * Keeps a map's serialized data and its animated-tile speed as a Unity asset.
 */
using UnityEngine;

namespace CreativeSpore.RpgMapEditor
{
    public class AutoTileMapData : ScriptableObject
    {
        public AutoTileMapSerializeData Data;

        [SerializeField]
        public float m_AnimatedTileSpeed = 6f;
    }
}
