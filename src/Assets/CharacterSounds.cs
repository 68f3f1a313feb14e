/*
 * Plays character audio on one AudioSource: a random scream clip, a single Bue clip, and a cry
 * clip that loops until Stop.
 */
using UnityEngine;

public class CharacterSounds : MonoBehaviour
{
    public AudioSource Source;
    public AudioClip[] Scream;
    public AudioClip Cry;
    public AudioClip Bue;

    public void ScreamPlay()
    {        
        Source.PlayOneShot(Scream[Random.Range(0, Scream.Length)]);
    }

    public void CryPlay()
    {
        Source.PlayOneShot(Cry);
        // Re-invokes itself after the clip's length; CancelInvoke in Stop ends the loop.
        Invoke("CryPlay", Cry.length);
    }

    public void BuePlay()
    {
        Source.PlayOneShot(Bue);
    }

    public void Stop()
    {
        CancelInvoke();
        Source.Stop();
    }
}
