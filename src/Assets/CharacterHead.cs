/*
 * Forwards collisions on this object to CharacterCtrl.OnHeadCollisionEnter, joining the shared
 * damage path.
 */
using UnityEngine;

public class CharacterHead : MonoBehaviour
{
    public CharacterCtrl Ctrl;

    void OnCollisionEnter(Collision collision)
    {
        Ctrl.OnHeadCollisionEnter(collision);
    }
}
