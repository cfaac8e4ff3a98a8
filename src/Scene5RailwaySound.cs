using UnityEngine;

public class Scene5RailwaySound : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.name == "Boat")
        {
            App.MgrAudio.MultPlay("car_crash_soft_" + UnityEngine.Random.Range(2, 5), 1, 1);
        }
    }
}
