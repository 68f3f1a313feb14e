/*
 * On the next Update after NeedUpdate is set, applies index to both UV rectangle indices of the
 * projector once, then clears the flag.
 */
using UnityEngine;

public class DecalTest : MonoBehaviour
{
    public DS_SkinnedDecalProjector Pj;
    public int index;
    public bool NeedUpdate;

    public void Update()
    {
        if (NeedUpdate)
        {
            Pj.uv1RectangleIndex = index;
            Pj.uv2RectangleIndex = index;
            NeedUpdate = false;
        }
    }
}
