/*
 * Groups six decal objects for one DecalTypes value, front and back at top, center and bottom
 * heights. DecalHelper enables one of them according to hit height and facing. Three editor
 * context-menu commands act on all six. ShowAll and HideAll toggle them together. SetNames passes
 * each object to SetType, which copies MeshAssetFolder into that object's DS_SkinnedDecals
 * component.
 */
using UnityEngine;

public class DecalContainer : MonoBehaviour
{
    public GameObject FrontTop;
    public GameObject FrontCenter;
    public GameObject FrontBottom;
    public GameObject BackTop;
    public GameObject BackCenter;
    public GameObject BackBottom;

    public DecalTypes Type;
    public string MeshAssetFolder ="Assets/Decals";

    [ContextMenu("SetNames")]
    public void SetNames()
    {
        var ns = Type.ToString();
        SetType(FrontTop, ns + "FrontTop");
        SetType(FrontCenter, ns + "FrontCenter");
        SetType(FrontBottom, ns + "FrontBottom");
        SetType(BackTop, ns + "BackTop");
        SetType(BackCenter, ns + "BackCenter");
        SetType(BackBottom, ns + "BackBottom");
    }

    /// <summary>
    /// obj must carry a DS_SkinnedDecals component.
    /// </summary>
    private void SetType(GameObject obj, string nm)
    {
        var d = obj.GetComponent<DS_SkinnedDecals>();
        d.MeshAssetFolder = MeshAssetFolder;
    }

    [ContextMenu("HideAll")]
    public void HideAll()
    {
        FrontTop.SetActive(false);
        FrontCenter.SetActive(false);
        FrontBottom.SetActive(false);
        BackTop.SetActive(false);
        BackCenter.SetActive(false);
        BackBottom.SetActive(false);
    }

    [ContextMenu("ShowAll")]
    public void ShowAll()
    {
        FrontTop.SetActive(true);
        FrontCenter.SetActive(true);
        FrontBottom.SetActive(true);
        BackTop.SetActive(true);
        BackCenter.SetActive(true);
        BackBottom.SetActive(true);
    }
}
