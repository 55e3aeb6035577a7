/*
 * Holds, as a ScriptableObject asset with no methods, prefab references for map objects, a second
 * set of creation prefabs, and character movement settings; whatever reads the asset decides how
 * each field is used.
 */
using UnityEngine;

public class CharacterManagerObject:ScriptableObject
{
    [SerializeField]
    public GameObject WarpPrefab;
    [SerializeField]
    public GameObject EncountPrefab;
    [SerializeField]
    public GameObject TreasurePrefab;
    [SerializeField]
    public GameObject NpcSinglePrefab;
    [SerializeField]
    public GameObject NpcMultiPrefab;
    [SerializeField]
    public GameObject NpcEffectPrefab;
    [SerializeField]
    public GameObject EventPrefab;

    [SerializeField]
    public GameObject m_warpCreatePrefab;
    [SerializeField]
    public GameObject m_encountCreatePrefab;
    [SerializeField]
    public GameObject m_npcCreatePrefab;
    [SerializeField]
    public GameObject m_eventCreatePrefab;
    [SerializeField]
    public GameObject m_effectCreatePrefab;
    [SerializeField]
    public GameObject m_treasureCreatePrefab;
    /// <summary>
    /// Defaults: eight-direction movement on, dash at 2.0 times the base rate, and animation speed
    /// 6 walking and 12 dashing; values saved in the asset take the place of these.
    /// </summary>
    [SerializeField]
    public bool IsMoveDirectionEight = true;
    [SerializeField]
    public float DashSpeedRate = 2.0f;
    [SerializeField]
    public int NormalAnimSpeed = 6;
    [SerializeField]
    public int DashAnimSpeed = 12;
}
