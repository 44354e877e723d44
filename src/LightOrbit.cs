/*
 * Turns the object each physics step, raising pitch x by spd/4 and yaw y by spd/2 degrees per
 * second until they pass 195 and 180.
 */
using UnityEngine;

public class LightOrbit : MonoBehaviour
{

    public float x = 0;
    public float y = 0;
    public float spd = 0;

    Quaternion EndRot;
    Quaternion StartRot;

    void Start()
    {
        EndRot = Quaternion.Euler(new Vector3(195.0f, 180.0f, 0.0f));

        StartRot = Quaternion.identity;
    }

    void FixedUpdate()
    {
        if (x < 195)
        {
            x += Time.deltaTime * spd/4;
        }
        if (y < 180)
        {
            y += Time.deltaTime * spd/2;
        }

        transform.localRotation = Quaternion.Euler(x, y, 0.0f);

    }
}
