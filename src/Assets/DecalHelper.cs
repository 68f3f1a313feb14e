/*
 * Singleton, registered in Awake, that places splat decals on the world and on characters. For the
 * world, the six-argument SetDecalWorld asks WorldDecals for a decal of random size and, when the
 * result lies above y = 0, also spawns a projector aimed at it. For characters, SetDecalCharacter
 * picks a slot from hit height and facing. SetDecal and Switch then show that slot's object from
 * the type's DecalContainer and hide the one shown before, so each slot shows one decal at a time.
 */
using Edelweiss.DecalSystem;
using UnityEngine;

public class DecalHelper : MonoBehaviour
{

    public static DecalHelper Instance;
    public GameObject DCPrefab;
    public GameObject PoopCharacterPrefab;

    public Transform TestDecal;
    public Transform DecalRoot;
    public DecalCtrl WorldDecals;
    public DecalContainer[] CharacterDecals;

    public GameObject CurrentFrontTopDecal;
    public GameObject CurrentFrontCenterDecal;
    public GameObject CurrentFrontBottomDecal;
    public GameObject CurrentBackTopDecal;
    public GameObject CurrentBackCenterDecal;
    public GameObject CurrentBackBottomDecal;

    public GameObject[] Projectors;

    public void Awake()
    {
        Instance = this;
    }

    public void SetDecalWorld(Vector3 pos, DecalTypes decalType, float decalSize, GameObject decalPrefab, float randomSizeX, float randomSizeY)
    {
        // Each size is twice decalSize plus a random fraction of decalSize. For example, decalSize
        // 1 and randomSizeX 0.5 give a width between 1.5 and 2.5.
        randomSizeX = decalSize*2f + decalSize * Random.Range(-randomSizeX, randomSizeX);
        randomSizeY = decalSize*2f + decalSize * Random.Range(-randomSizeY, randomSizeY);
        var r = WorldDecals.AddDecal(pos, (int)decalType, randomSizeX, randomSizeY);
        if (r.point.y > 0)
            SetDecalWorld(r.point, Projectors[(int)decalType], decalSize); 
    }

    public Transform SetDecalWorld(Vector3 pos, GameObject decalPrefab, float decalSize)
    {
        // The projector spawns at a fixed point (0, 5, -5) and is turned toward pos. Its
        // orthographic size sets the projected area.
        var obj = Instantiate(decalPrefab, new Vector3(0, 5, -5), Quaternion.identity) as GameObject;
        var decal = obj.transform;
        var projector = obj.GetComponent<Projector>();
        projector.orthographicSize = decalSize;
        decal.LookAt(pos);
        return decal;
    }

    public void SetDecalCharacter(Transform character, Vector3 pos, DecalTypes decalType, float decalSize)
    {
        var l = character.localEulerAngles;
        var back = false;
        // A character facing away gets the back slot in addition to the front.
        if (l.y > 100 || l.y < -100)
            back = true;
        // Hit height picks the slot: y ≥ 1 is top, 0.5 to 1 is center, below 0.5 is bottom. For
        // example, a hit at y 0.7 lands in the center slot.
        if (pos.y >= 1)
        {
            SetDecal(CharacterDecals[(int)decalType], 1, back);
            return;
        }
        if (pos.y >= 0.5f)
        {
            SetDecal(CharacterDecals[(int)decalType], 2, back);
            return;
        }
        SetDecal(CharacterDecals[(int)decalType], 3, back);
    }

    private void SetDecal(DecalContainer dc, int pos, bool andBack)
    {
        switch (pos)
        {
            case 1:
                Switch(ref CurrentFrontTopDecal, dc.FrontTop);
                if (andBack)
                    Switch(ref CurrentBackTopDecal, dc.BackTop);
                break;
            case 2:
                Switch(ref CurrentFrontCenterDecal, dc.FrontCenter);
                if (andBack)
                    Switch(ref CurrentBackCenterDecal, dc.BackCenter);
                break;
            case 3:
                Switch(ref CurrentFrontBottomDecal, dc.FrontBottom);
                if (andBack)
                    Switch(ref CurrentBackBottomDecal, dc.BackBottom);
                break;
        }
    }

    /// <summary>
    /// Hides the slot's current object, if any, then stores and shows the new one. d2 must not be
    /// null.
    /// </summary>
    static void Switch(ref GameObject d1, GameObject d2)
    {
        if (d1 != null)
            d1.SetActive(false);
        d1 = d2;
        d1.SetActive(true);
    }
}
