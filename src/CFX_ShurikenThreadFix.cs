/*
 * On enable, turns off emission on every ParticleSystem in the hierarchy, waits one frame, then
 * turns emission back on and calls Play on each one.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{

    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var system in systems)
        {
            var emission = system.emission;
            emission.enabled = false;
        }

        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;
        // Reuses the array cached in OnEnable, so systems added during the wait are not restarted.
        foreach (var system in systems)
        {
            var emission = system.emission;
            emission.enabled = true;
            system.Play();
        }
    }

}
