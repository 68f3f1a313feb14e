/*
 * Forwards trigger entries on this object to CharacterCtrl.OnTriggerEnter, the pickup handler.
 */
using UnityEngine;

public class CharacterFinder : MonoBehaviour
{
    public CharacterCtrl Ctrl;


    void OnTriggerEnter(Collider other)
    {
        Ctrl.OnTriggerEnter(other);
    }
}
