/*
 * Component base that records application quit and then notifies ApplicationQuitEvent subscribers,
 * passing itself.
 */
using System;
using UnityEngine;

public class BaseBehaviour : MonoBehaviour
{
    // Is Applcation Quit
    private bool _isApplicationQuited;

    public bool IsApplicationQuited
    {
        get { return _isApplicationQuited; }
    }

    public Action<BaseBehaviour> ApplicationQuitEvent;

    void OnApplicationQuit()
    {
        _isApplicationQuited = true;
        if (ApplicationQuitEvent != null)
            ApplicationQuitEvent(this);
    }
}
