// Stand-in for the engine's scene object lists (UnityEngine): root objects and DontDestroyOnLoad membership for SceneManagement.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SceneObjects
    {
        /// <summary>A snapshot of the live root GameObjects in scenes (inactive ones included, prefab assets not), in creation order.</summary>
        internal static List<GameObject> Roots()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in StandIn.SceneGameObjects())
                if ((object)g.m_transform.m_parent == null) list.Add(g);
            return list;
        }

        internal static bool IsDontDestroyOnLoad(GameObject go)
            => (object)go != null && !go.m_destroyed && go.SceneId == StandIn.DontDestroyOnLoadSceneId;
    }
}
