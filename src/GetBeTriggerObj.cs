/*
 * Passes each object tagged LeftFoot that enters the trigger to the inherited SetReduceZom once,
 * listing it so that later entries by the same object are skipped.
 */
using System.Collections.Generic;
using UnityEngine;
public class GetBeTriggerObj : SmokeBomb
{
    List<GameObject> haveBeSlowDownZom = new List<GameObject>();
    private GameObject getObj;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "LeftFoot")
        {
            getObj = other.gameObject;
            if (!haveBeSlowDownZom.Find(e => e.gameObject == getObj))
            {
                haveBeSlowDownZom.Add(getObj);
                SetReduceZom(getObj);
            }
        }
    }
}
