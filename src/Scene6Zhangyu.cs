/*
 * Declares a component whose Start and Update are empty, so it does nothing.
 */
using UnityEngine;

public class Scene6Zhangyu : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
