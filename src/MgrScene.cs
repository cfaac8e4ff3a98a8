/*
 * Holds the current scene's lock flag, which starts locked. Awake registers this component as
 * App.MgrScene, and subclasses may override Lock and Unlock.
 */
using UnityEngine;

public class MgrScene : MonoBehaviour
{
    public bool isLock = true;

    protected void Awake()
    {
        App.MgrScene = this;
    }

    public virtual void Lock()
    {
        isLock = true;
    }

    public virtual void Unlock()
    {
        isLock = false;
    }
}
