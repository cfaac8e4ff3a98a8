/*
 * Once the component starts, it passes a deferred callback to the tool manager; that callback runs
 * an unlock check and logs when the check returns false.
 */
using System;
using UnityEngine;

public class PlayView : MonoBehaviour  {

      static Action  callHomeIner;
      static Action tipHomeIner;

    void Start () {

       App.MgrTool.YieldMethod(3,()=>
            {
               // The lambda passed here only writes a log line, and its return leaves that lambda,
               // not the surrounding callback.
               if( App.MgrUnlock.CheckUnlock(()=>
                {
                    Debug.Log(" rest control !");
                    return;
                })==false)
                {
                    Debug.Log(" lost control");
                   
                }

                 return;
            });
    }


}
