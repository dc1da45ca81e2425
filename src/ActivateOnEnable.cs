/*
 * Starts the assigned EasyTween's open/close animation once, at the end of the object's first
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnEnable : MonoBehaviour
{
    public EasyTween EasyTweenStart;

    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        EasyTweenStart.OpenCloseObjectAnimation();
    }
}
