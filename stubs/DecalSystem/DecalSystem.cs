// Plain stand-in for the Edelweiss Decal System: meshes keep their projectors; no geometry is cut or rendered.
using System.Collections.Generic;
using Edelweiss.DecalSystem;
using UnityEngine;

/// <summary>
/// The decal components only hold what they are handed: UpdateDecalsMeshes stores the mesh, whose
/// projector list is a plain List edited by AddProjector, RemoveProjector and ClearAll. The
/// cutters, Initialize and Add do nothing, and ProjectorRotation ignores upwards.
/// </summary>
public class DS_Decals : MonoBehaviour
{
    public string[] CurrentUvRectangles = new string[1];
    public DecalsMesh DecalsMesh;
    public Transform CachedTransform => transform;
    public void UpdateDecalsMeshes(DecalsMesh decalsMesh) => DecalsMesh = decalsMesh;
}

public class DS_SkinnedDecals : MonoBehaviour
{
    public string MeshAssetFolder;
    public string[] CurrentUvRectangles = new string[1];
    public SkinnedDecalsMesh DecalsMesh;
    public void UpdateDecalsMeshes(SkinnedDecalsMesh decalsMesh) => DecalsMesh = decalsMesh;
}

public class DS_SkinnedDecalProjector : MonoBehaviour
{
    public int uv1RectangleIndex;
    public int uv2RectangleIndex;
}

namespace Edelweiss.DecalSystem
{
    public class GenericDecalsMesh<TProjector>
    {
        public readonly List<TProjector> Projectors = new List<TProjector>();
        public void AddProjector(TProjector projector) => Projectors.Add(projector);
        public void RemoveProjector(TProjector projector) => Projectors.Remove(projector);
        public void ClearAll() => Projectors.Clear();
        public void OffsetActiveProjectorVertices() { }
    }

    public class DecalsMesh : GenericDecalsMesh<DecalProjector>
    {
        public DecalsMesh(DS_Decals decals) { }
        public void Initialize(DS_Decals decals) { }
        public void Add(Mesh mesh, Matrix4x4 worldToRender, Matrix4x4 renderToWorld) { }
    }

    public class SkinnedDecalsMesh : GenericDecalsMesh<SkinnedDecalProjector>
    {
        public SkinnedDecalsMesh(DS_SkinnedDecals decals) { }
        public void Initialize(DS_SkinnedDecals decals) { }
        public void Add(Mesh mesh, Transform[] bones, SkinQuality quality, Matrix4x4 worldToRender, Matrix4x4 renderToWorld) { }
    }

    public class DecalsMeshCutter
    {
        public void CutDecalsPlanes(DecalsMesh decalsMesh) { }
    }

    public class SkinnedDecalsMeshCutter
    {
        public void CutDecalsPlanes(SkinnedDecalsMesh decalsMesh) { }
    }

    public class DecalProjector
    {
        public DecalProjector(Vector3 position, Quaternion rotation, Vector3 scale, float cullingAngle, float meshOffset, int uv1Index, int uv2Index) { }
    }

    public class SkinnedDecalProjector
    {
        public SkinnedDecalProjector(Vector3 position, Quaternion rotation, Vector3 scale, float cullingAngle, float meshOffset, int uv1Index, int uv2Index) { }
    }

    public static class ProjectorRotationUtility
    {
        public static Quaternion ProjectorRotation(Vector3 forward, Vector3 upwards) => Quaternion.LookRotation(forward);
    }
}
