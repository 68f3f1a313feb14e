/*
 * Holds one serialized Color, white by default.
 */
using UnityEngine;

public class DecalColor : MonoBehaviour
{
    public Color Color = Color.white;
}
