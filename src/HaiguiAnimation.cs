using UnityEngine;
using DG.Tweening;

public class HaiguiAnimation : BaseAnimalAnimation
{
    void Start()
    {
        base.Start();
        // A random first delay of 0 to 2 s keeps turtles out of step; after that a blink is tried
        // every 2 s.
        InvokeRepeating("PlayZhayanAni", UnityEngine.Random.Range(0f, 2f), 2f);
    }

    public override void MoveAwayFromBoat()
    {
        
    }

    public override void MoveToBoat()
    {
        
    }

    public override void StartAnimation()
    {
        // The Transforms are read once here, so moving a waypoint later does not change this
        // tween.
        Vector3[] path3 = new Vector3[this.path.Length];
        for (int i = 0; i < this.path.Length; i++)
        {
            path3[i] = this.path[i].position;
        }
        // The duration is 40 ± 5, so between 35 and 45 seconds; the turtle is destroyed on
        // arrival.
        float disY = UnityEngine.Random.Range(-5f, 5f);
        transform.DOPath(path3, 40+ disY).SetEase(Ease.Linear).OnComplete(()=>{
            Destroy(gameObject);
        });
    }
    
    void PlayZhayanAni()
    {
        // This gives a 50% chance of a blink on each 2 s tick.
        if(UnityEngine.Random.value > 0.5f)
        {
            ani.SetTrigger("Zhayan");
        }
    }
}
