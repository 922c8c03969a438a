/*
 * Every 0.5 s after being enabled, checks whether the ParticleSystem and its children have
 * finished, then deactivates the GameObject or destroys it, depending on OnlyDeactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                    this.gameObject.SetActive(false);
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }

    void OnEnable()
    {
        // Started on every enable, so a deactivated effect resumes its check when it is
        // re-enabled.
        StartCoroutine("CheckIfAlive");
    }
}
