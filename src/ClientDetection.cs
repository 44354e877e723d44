/*
 * Sits under a driver and reacts to two kinds of contact. When a resource driver enters a client's
 * trigger for a ready slot and carries enough of the requested item, the sale completes: cash is
 * credited, stock is reduced and the trigger is destroyed. While it touches another driver's
 * AttackDetection collider, it picks a robbery by pairing (attack drivers rob resource drivers,
 * defenders rob attack drivers, and both cop kinds rob any driver) and calls Attack. The once flag
 * and timer give each detector a two-second cooldown between robberies.
 */
using Photon.Pun;
using UnityEngine;

public class ClientDetection : MonoBehaviourPun
{
    /// <summary>
    /// The last client touched; each trigger entry overwrites it.
    /// </summary>
    BaseClient client;
    public BaseDriver ME;
    public PhotonView PV;
    /// <summary>
    /// Cooldown flag set by Attack. Update counts timer down and clears once when timer drops below
    /// zero.
    /// </summary>
    public bool once;
    public float timer;
    // Start is called before the first frame update
    void Start()
    {
        // Both are looked up on parent objects, so this component sits on a child of the driver.
        ME = GetComponentInParent<BaseDriver>();
        PV = GetComponentInParent<PhotonView>();

    }

    // Update is called once per frame
    void Update()
    {
        // timer only moves while once is set, so after the cooldown it stays just below zero until
        // Attack sets it back to 2.
        if (once) {
            timer -= Time.deltaTime;
        }
        if (timer < 0) {
            once = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only resource drivers make deliveries; other driver kinds ignore client triggers.
        if (GetComponentInParent<ResourceDriver>())
        {
            ResourceDriver Driver = GetComponentInParent<ResourceDriver>();

            if (other.GetComponent<ClientTrigger>())
            {
                // ClientID picks which slot of the client's parallel arrays this trigger stands
                // for.
                int id = other.GetComponent<ClientTrigger>().ClientID;

                client = other.GetComponent<ClientTrigger>().Owner;
                if (client.Ready[id])
                {
                    for (int a = 0; a < Driver.itemCarrying.Length; a++)
                    {
                        // Needs an item whose type name matches and whose carried quantity covers
                        // the order. For example, carrying 5 against an order of 3 passes and
                        // leaves 2.
                        if (client.ItemNAME[id] == Driver.itemCarrying[a].GetItemType().ToString() && client.quantity[id] <= Driver.itemQuantity[a])
                        {
                            // If this client was the driver's assigned target (set by
                            // ClientCanvas.DelivertoMe), the assignment is cleared because the
                            // order is being served now.
                            if (Driver.Client && Driver.Client == client)
                            {
                                Driver.Client = null;

                            }
                            Driver.ClientList.Add(client);

                        // Records the supplying team in the next free lastSupplier entry.
                        // SupplierCount grows with each sale and is the index into that array.
                        client.lastSupplier[client.SupplierCount] = ME.TEAM;
                        client.SupplierCount++;
                        Driver.Deliveries++;
                        ME.Arrived = true;
                        ME.Cash += client.Cash[id];
                        Driver.itemQuantity[a] -= client.quantity[id];
                            client.Purchased[id] = true;
                        // Destroying the trigger stops another delivery to this slot, and break
                        // stops after the first matching item.
                        Destroy(other.gameObject);
                        Driver.inRoute = false;
                        break;
                    }

                    }

                }


            }
        }


    }
    void Attack(BaseDriver victim, BaseDriver attacker)
    {

        // A robbery starts only when the victim's BAtimer is exactly zero, the victim isn't
        // already robbed, the teams differ and this detector's cooldown is off.
        if (victim.BAtimer == 0 && !victim.Robbed && victim.TEAM !=attacker.TEAM && !once)
        {
            attacker.Robbing();
            once = true;
            // Starts the two-second cooldown that Update counts down.
            timer = 2;

        }

       

    }


    private void OnTriggerStay(Collider other)
    {

        // Online, only the owning instance decides attacks. The checks below are not exclusive, so
        // a driver that has several of these components runs each matching one.
        if (PV && PV.IsMine) { 
        if (GetComponentInParent<AttackDriver>())
        {
            AttackDriver attacker = GetComponentInParent<AttackDriver>();
            // Resource
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<ResourceDriver>() )
                {
                    ResourceDriver victim = other.GetComponentInParent<ResourceDriver>();
                    Attack(victim, attacker);

                }
            }
            if (GetComponentInParent<DefenseDriver>())
            {
                DefenseDriver attacker = GetComponentInParent<DefenseDriver>();
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<AttackDriver>())
                {
                    AttackDriver victim = other.GetComponentInParent<AttackDriver>();
                    Attack(victim, attacker);

                }
            }
            // Cop drivers may target any BaseDriver, but the team check in Attack still applies.
            if (GetComponentInParent<BadCopDriver>())
            {
                BadCopDriver attacker = GetComponentInParent<BadCopDriver>();
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<BaseDriver>())
                {
                    BaseDriver victim = other.GetComponentInParent<BaseDriver>();
                    Attack(victim, attacker);

                }
                }
                if (GetComponentInParent<GoodCopDriver>())
            {
                GoodCopDriver attacker = GetComponentInParent<GoodCopDriver>();
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<BaseDriver>())
                {
                    BaseDriver victim = other.GetComponentInParent<BaseDriver>();
                    Attack(victim, attacker);

                }
            }

        }
        // Without a PhotonView the same four pairings run with no ownership check.
        if (!PV)
        {
            if (GetComponentInParent<AttackDriver>())
            {
                AttackDriver attacker = GetComponentInParent<AttackDriver>();
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<ResourceDriver>())
                {
                    ResourceDriver victim = other.GetComponentInParent<ResourceDriver>();
                    Attack(victim, attacker);

                }
            }
            if (GetComponentInParent<DefenseDriver>())
            {
                DefenseDriver attacker = GetComponentInParent<DefenseDriver>();
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<AttackDriver>())
                {
                    AttackDriver victim = other.GetComponentInParent<AttackDriver>();
                    Attack(victim, attacker);

                }
            }
            if (GetComponentInParent<BadCopDriver>())
            {
                BadCopDriver attacker = GetComponentInParent<BadCopDriver>();
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<BaseDriver>())
                {
                    BaseDriver victim = other.GetComponentInParent<BaseDriver>();
                    Attack(victim, attacker);

                }
            }
            if (GetComponentInParent<GoodCopDriver>())
            {
                GoodCopDriver attacker = GetComponentInParent<GoodCopDriver>();
                if (other.GetComponent<AttackDetection>() && other.GetComponentInParent<BaseDriver>())
                {
                    BaseDriver victim = other.GetComponentInParent<BaseDriver>();
                    Attack(victim, attacker);

                }
            }

        }
    }
}
