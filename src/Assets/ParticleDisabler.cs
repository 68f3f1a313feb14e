/*
 * Once Delay seconds have passed since Start, stops the particle system on this object and those
 * in its children. The child list is collected at Start. Stop is called again every frame after
 * the deadline, and the object itself stays.
 */
using UnityEngine;

public class ParticleDisabler : MonoBehaviour
{
    public float Delay;
    private float _disableTime;
    private ParticleSystem[] _systems; 

    public void Start()
    {
        _disableTime = Time.time+Delay;
        _systems = GetComponentsInChildren<ParticleSystem>();
    }

    public void Update()
    {
        if (_disableTime < Time.time)
        {
            var s = GetComponent<ParticleSystem>();
            if (s != null)
                s.Stop();
            if (_systems != null)
                foreach (var ss in _systems)
                    ss.Stop();
        }
        
    }
}
