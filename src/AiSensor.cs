/*
 * Trigger volume that feeds AIScript's candidate list: a traffic car entering takes the first
 * empty slot of Owner.OptionstoChoose and raises optionsCount, and leaving frees that slot.
 */
using UnityEngine;

public class AiSensor : MonoBehaviour
{
    
    public AIScript Owner;
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<TrafficDriver>())
        {
            // Accepts a car while either the list has room or the AI is below its limit. With
            // every slot full, the loop finds no null and nothing changes.
            if (Owner.optionsCount != 10 || Owner.DriverCount != Owner.DriverLimit)
            {
                TrafficDriver driver = other.GetComponent<TrafficDriver>();
                // There is no duplicate check, so one car can take two slots while exit clears
                // only the first.
                for (int i = 0; i < Owner.OptionstoChoose.Length; i++)
                {
                    if (Owner.OptionstoChoose[i] == null)
                    {
                        Owner.OptionstoChoose[i] = driver;
                        Owner.optionsCount++;
                        return;
                    }

                }
            }
            
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<TrafficDriver>())
        {
            TrafficDriver driver = other.GetComponent<TrafficDriver>();

            for (int i = 0; i < Owner.OptionstoChoose.Length; i++)
            {
                if (Owner.OptionstoChoose[i] == driver)
                {
                    Owner.OptionstoChoose[i] = null;
                    Owner.optionsCount--;
                    return;
                }
            }
        }
    }
    
}
