using UnityEngine;

/// <summary>
/// Stop light that flips between red and green at random intervals.
/// </summary>
public class StopLight : MonoBehaviour
{
    public bool Stop;
    public float timer;
    public Light stoplight;
    public GameObject Master;
    public GameObject[] Minions;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a Light in its children; Update colours it every frame.
        stoplight = GetComponentInChildren<Light>();
    }
    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        // On expiry the state flips and a new duration of 4 to 7 whole seconds is drawn, because
        // the integer overload of Random.Range excludes the upper bound.
        if(timer < 0f)
        {
            Stop = !Stop;
            timer = Random.Range(4, 8);
        }
        if(Stop)
        {
            stoplight.color = Color.red;
        }
        else
        {
            stoplight.color = Color.green;
        }
    }
}
