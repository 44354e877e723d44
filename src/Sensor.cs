/*
 * Reacts when another collider enters this trigger, according to the kind of driver found on this
 * object or its parents: a resource driver picks a client that wants an item it carries, while
 * attack, defense and good-cop drivers mark a target in range and, when on Auto, take it as
 * Target. Each driver check is separate, so an object with several driver components runs every
 * matching block.
 */
using UnityEngine;

public class Sensor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }


    private void OnTriggerEnter(Collider other)
    {
        if(GetComponentInParent<ResourceDriver>())
        {
            ResourceDriver driver = GetComponentInParent<ResourceDriver>();
            // Only automatic drivers with no client yet look for one; the inRoute check below
            // keeps a routed driver on its course.
            if (driver.Auto && !driver.Client)
            {
                if (other.GetComponent<ClientTrigger>())
                {
                    int cID = other.GetComponent<ClientTrigger>().ClientID;
                    BaseClient master = other.GetComponent<ClientTrigger>().Owner;
                    if (!driver.inRoute)
                    {
                        for (int i = 0; i < driver.itemCarrying.Length; i++)
                        {
                            // A slot matches when its item's name equals the name the client asks
                            // for at this trigger's ClientID; the loop keeps running after a
                            // match, and later matches set the same three values again.
                            if (master.ItemNAME[cID] == driver.itemCarrying[i].name)
                            {


                                driver.Client = master;
                                driver.cIDs = cID;
                                driver.inRoute = true;
                            }
                        }
                    }
                }
            }
        }
        if(GetComponentInParent<AttackDriver>())
        {
            AttackDriver driver = GetComponentInParent<AttackDriver>();
            // A driver that already has a Target ignores new arrivals, so inRange is only set
            // while it has no target.
            if (!driver.Target)
            {
                if (other.GetComponent<ResourceDriver>())
                {
                    ResourceDriver target = other.GetComponent<ResourceDriver>();
                    // Teammates are skipped by comparing TEAM values.
                    if (target.TEAM != driver.TEAM)
                    {
                        driver.inRange = true;
                        if (driver.Auto)
                        {
                            driver.Target = target;
                        }
                    }
                }           
            }
        }
        if (GetComponentInParent<DefenseDriver>())
        {
            DefenseDriver driver = GetComponentInParent<DefenseDriver>();
            if (!driver.Target)
            {
                // Defense drivers react only to attack drivers of another team.
                if (other.GetComponent<AttackDriver>())
                {
                    AttackDriver target = other.GetComponent<AttackDriver>();
                    if (target.TEAM != driver.TEAM)
                    {
                        driver.inRange = true;
                        if (driver.Auto)
                        {
                            driver.Target = target;
                        }
                    }
                }
            }
        }
        if(GetComponentInParent<GoodCopDriver>())
        {
            GoodCopDriver driver = GetComponentInParent<GoodCopDriver>();
            if (!driver.Target)
            {
                // Good-cop drivers do no team check, and because of the else-if order a collider
                // carrying several driver types is treated first as an attack driver, then as a
                // defense driver, then as a resource driver.
                if (other.GetComponent<AttackDriver>())
                {
                    AttackDriver target = other.GetComponent<AttackDriver>();
                        driver.inRange = true;
                        if (driver.Auto)
                        {
                            driver.Target = target;
                        }                       
                }
                else if (other.GetComponent<DefenseDriver>())
                {
                    DefenseDriver target = other.GetComponent<DefenseDriver>();               
                        driver.inRange = true;
                        if (driver.Auto)
                        {
                            driver.Target = target;
                        }
                    
                }
                else if (other.GetComponent<ResourceDriver>())
                {
                    ResourceDriver target = other.GetComponent<ResourceDriver>();
                        driver.inRange = true;
                        if (driver.Auto)
                        {
                            driver.Target = target;
                        }
                    }

            }
        }
    }

}
