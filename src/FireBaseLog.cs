/*
 * Logs one analytics event named by _Name when the object starts.
 */
using UnityEngine;

public class FireBaseLog : MonoBehaviour {

    public string _Name = string.Empty;

    void Start ()
    {
        FireBaseAnalytic.LogEvent(_Name);
    }
}
