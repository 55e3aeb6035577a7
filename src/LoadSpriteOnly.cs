/*
 * A MonoBehaviour component that holds one Sprite reference set in the Inspector.
 */
using UnityEngine;

public class LoadSpriteOnly : MonoBehaviour
{
    [SerializeField] public Sprite m_sprite;
}
