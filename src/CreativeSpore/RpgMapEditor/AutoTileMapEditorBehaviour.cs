/*
 * A component marked to also run in edit mode, holding a private AutoTileMap reference.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace CreativeSpore.RpgMapEditor
{
    [ExecuteInEditMode]
    public class AutoTileMapEditorBehaviour : MonoBehaviour
    {
        AutoTileMap MyAutoTileMap;
    }
}
