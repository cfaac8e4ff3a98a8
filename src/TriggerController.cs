/*
 * Calls onTriggerEnter when a collider named "Boat" enters, in 3D or 2D. With onlyActiveOne set,
 * it fires once until ResetTriggerStatus clears triggerFlag.
 */
using UnityEngine;

public class TriggerController : MonoBehaviour
{
    public System.Action onTriggerEnter;

    public bool onlyActiveOne = false;

    bool triggerFlag = false;

    void OnTriggerEnter(Collider other)
    {
        // With no listener, the else branch runs even when onlyActiveOne is false.
        if(!onlyActiveOne&&onTriggerEnter!=null)
        {
            if (other.name == "Boat")
                onTriggerEnter();
        }
        else
        {
            if(other.name =="Boat" && !triggerFlag)
            {
                if (onTriggerEnter != null)
                    onTriggerEnter();
                // The flag is set even without a listener, so later Boat entries are ignored until
                // a reset.
                triggerFlag = true;
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!onlyActiveOne && onTriggerEnter != null)
        {
            if (collision.name == "Boat")
            onTriggerEnter();
        }
        else
        {
            if (collision.name == "Boat" && !triggerFlag)
            {
                if (onTriggerEnter != null)
                    onTriggerEnter();
                triggerFlag = true;
            }
        }
    }

    public void ResetTriggerStatus()
    {
        triggerFlag = false;
    }
}
