/*
 * Acts as a forward sensor for the BaseDriver it sits under, reacting to the waypoints, stop
 * lights and other drivers it touches. Reaching the driver's current waypoint advances it.
 * Entering a stop light copies the light's Stop state into IsStopped and remembers the light, so
 * that leaving another driver's collider can tell whether the car is still held at a red light.
 */
using UnityEngine;
using UnityEngine.AI;

public class FrontTrigger : MonoBehaviour
{
    private BaseDriver ME;
    private StopLight stopLight;    // The stop light whose trigger this sensor is in

    private void OnTriggerEnter(Collider other)
    {
        if (GetComponentInParent<BaseDriver>())
        {
            BaseDriver B = GetComponentInParent<BaseDriver>();
            if (other.GetComponent<WayPointScript>())
            {
                WayPointScript wayPoint = other.GetComponent<WayPointScript>();
                // Only the waypoint the driver is currently heading for counts; passing through
                // any other changes nothing.
                if (B.wayPoints == wayPoint)
                {
                    B.GotoNextPoint();
                }
            }
            if (other.GetComponent<StopLight>())
            {
                stopLight = other.GetComponent<StopLight>();
                // IsStopped takes the light's state at the moment of entry; a change of the light
                // while the sensor stays inside is not read here.
                if(other.GetComponent<StopLight>().Stop)
                {
                    B.IsStopped = true;
                }
                else
                {
                    B.IsStopped = false;
                }
               
            }

        }
    }
       
    private void OnTriggerStay(Collider other)
    {
        if (GetComponentInParent<BaseDriver>())
        {
            BaseDriver B = GetComponentInParent<BaseDriver>();
            if (other.GetComponent<BaseDriver>())
            {
            }
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (GetComponentInParent<BaseDriver>())
        {
            BaseDriver B = GetComponentInParent<BaseDriver>();
            // Leaving the remembered light forgets it, so a later exit from another driver no
            // longer treats the car as held at that light.
            if (other.GetComponent<StopLight>() == stopLight)
            {
                stopLight = null;
            }
            if (other.GetComponent<BaseDriver>())
            {

                // Leaving another driver's collider clears the stop, unless the sensor is at a red
                // light.
                if (!stopLight || !stopLight.Stop)
                {
                    B.IsStopped = false;
                }
            }
        }
    }


}
