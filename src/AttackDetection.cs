/*
 * Marks the driver above this trigger as under attack while an opposing driver's ClientDetection
 * collider overlaps it, and clears that mark when the collider leaves. OnTriggerStay and
 * OnTriggerExit find the sensor's own driver kind among its parents and the intruder kinds that
 * can hit it, then handle each matching pair. UnderAttack sets the victim's flag on every
 * overlapping physics step. It writes a log entry only while Once is false, so Once and timer
 * limit logging to one entry per six seconds. Update counts that cooldown down, and OnTriggerExit
 * ends it early.
 */
using Photon.Pun;
using UnityEngine;

public class AttackDetection : MonoBehaviour
{
    /// <summary>
    /// Resolved once in Start as the nearest BaseDriver above the sensor. OnTriggerExit compares
    /// intruder teams against it rather than against the branch's own driver variable.
    /// </summary>
    public BaseDriver ME;
    /// <summary>
    /// May be null on objects without networking, and both trigger handlers branch on that. A
    /// PhotonView that exists but belongs to another client makes the sensor do nothing here.
    /// </summary>
    public PhotonView PV;
    /// <summary>
    /// True once a log entry has been written and the cooldown is running. UnderAttack sets it;
    /// Update clears it when timer drops below zero, and OnTriggerExit clears it when an enemy
    /// leaves.
    /// </summary>
    public bool Once;
    /// <summary>
    /// Seconds left in the log cooldown; Update only lowers it while Once is true.
    /// </summary>
    public float timer;
    /// <summary>
    /// Both lookups search this object and then its parents, so the sensor has to sit inside the
    /// driver's hierarchy.
    /// </summary>
    void Start()
    {
        ME = this.GetComponentInParent<BaseDriver>();
        PV = this.GetComponentInParent<PhotonView>();
    }

    /// <summary>
    /// Example: UnderAttack sets timer to 6. At 60 frames per second it falls by about 0.0167 a
    /// frame and goes negative after roughly 360 frames, which clears Once so the next overlap logs
    /// again. The below-zero test also runs while Once is false, but timer no longer moves then and
    /// only re-clears Once until UnderAttack resets it to 6.
    /// </summary>
    void Update()
    {
        if (Once)
        {
            timer -= Time.deltaTime;
        }
        if (timer < 0)
        {
            Once = false;
        }
    }
    /// <summary>
    /// Unity calls this on every physics step while a collider stays inside the trigger, so a
    /// lingering intruder reaches UnderAttack repeatedly. The intruder's driver kind may sit
    /// anywhere above the collider, but ClientDetection must be on the collider itself.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        // On a networked object only the owning client runs detection; other clients skip both
        // this branch and the unnetworked one below.
        if (PV && PV.IsMine)
        {
            // A resource driver's sensor reacts to attackers and to both cop kinds.
            if (this.GetComponentInParent<ResourceDriver>())
            {
                ResourceDriver driver = this.GetComponentInParent<ResourceDriver>();
                if (other.GetComponentInParent<AttackDriver>())
                {
                    AttackDriver attacker = other.GetComponentInParent<AttackDriver>();
                    // GetComponent here looks only at the touching collider, so other colliders on
                    // the intruder that lack ClientDetection do not count as a hit.
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
                // Each intruder kind is tested with its own if rather than else-if, so a hierarchy
                // matching more than one kind reaches UnderAttack once per match.
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
            }

            // An attack driver's sensor reacts to defense drivers and to both cop kinds, but not
            // to other attackers or to resource drivers.
            if (this.GetComponentInParent<AttackDriver>())
            {
                AttackDriver driver = this.GetComponentInParent<AttackDriver>();
                if (other.GetComponentInParent<DefenseDriver>())
                {
                    DefenseDriver attacker = other.GetComponentInParent<DefenseDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
            }
            // A defense driver's sensor reacts only to the two cop kinds.
            if (this.GetComponentInParent<DefenseDriver>())
            {
                DefenseDriver driver = this.GetComponentInParent<DefenseDriver>();
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
            }
        }

        // No PhotonView was found, so the same table of who can hit whom runs on every client
        // without any ownership test.
        if(!PV)
        {
            if (this.GetComponentInParent<ResourceDriver>())
            {
                ResourceDriver driver = this.GetComponentInParent<ResourceDriver>();
                if (other.GetComponentInParent<AttackDriver>())
                {
                    AttackDriver attacker = other.GetComponentInParent<AttackDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
            }

            if (this.GetComponentInParent<AttackDriver>())
            {
                AttackDriver driver = this.GetComponentInParent<AttackDriver>();
                if (other.GetComponentInParent<DefenseDriver>())
                {
                    DefenseDriver attacker = other.GetComponentInParent<DefenseDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
            }
            if (this.GetComponentInParent<DefenseDriver>())
            {
                DefenseDriver driver = this.GetComponentInParent<DefenseDriver>();
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>())
                    {
                        UnderAttack(attacker, driver);
                    }
                }
            }
        }
    }

    /// <summary>
    /// attacker is the intruding driver and victim the driver that owns this sensor; same-team
    /// overlaps are ignored.
    /// </summary>
    private void UnderAttack(BaseDriver attacker, BaseDriver victim)
    {
        if (attacker.TEAM != victim.TEAM)
        {
            // Reasserted on every overlapping step for as long as the enemy stays inside.
            victim.IsBeingAttacked(true);
            // Once is shared by the whole sensor, so several enemies overlapping together still
            // produce one entry per cooldown.
            if (!Once)
            {
                // Written locally through the notifications object rather than sent as an RPC,
                // unlike the raid entry in BadCopDriver.
                Manager.Instance.notifications.PermaLogAdd(attacker.Name, victim.Name, 1);
                Once = true;
                // A continuing overlap can log again only after these six seconds run out in
                // Update.
                timer = 6;
            }
        }
    }

    /// <summary>
    /// Uses the same table of sensor and intruder kinds as OnTriggerStay, but the team test is done
    /// inline against ME instead of through UnderAttack. Leaving clears the victim's flag and Once
    /// at once, so an enemy that exits and comes back is logged again without waiting for the
    /// cooldown. timer keeps its old value until the next log resets it.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (PV && PV.IsMine)
        {
            if (this.GetComponentInParent<ResourceDriver>())
            {
                ResourceDriver driver = this.GetComponentInParent<ResourceDriver>();
                if (other.GetComponentInParent<AttackDriver>())
                {
                    AttackDriver attacker = other.GetComponentInParent<AttackDriver>();
                    // ME is the nearest BaseDriver above the sensor. When the hierarchy holds a
                    // single driver, that is the same driver this branch found, so this matches
                    // UnderAttack's team test.
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        // The flag is cleared for each leaving enemy. If two enemies overlap and
                        // one leaves, the flag drops until the remaining one's next stay step sets
                        // it again.
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
            }

            // Attack driver sensor: exits by defense drivers and by both cop kinds clear the flag.
            if (this.GetComponentInParent<AttackDriver>())
            {
                AttackDriver driver = this.GetComponentInParent<AttackDriver>();
                if (other.GetComponentInParent<DefenseDriver>())
                {
                    DefenseDriver attacker = other.GetComponentInParent<DefenseDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
            }

            // Defense driver sensor: only exits by cop kinds clear the flag.
            if (this.GetComponentInParent<DefenseDriver>())
            {
                DefenseDriver driver = this.GetComponentInParent<DefenseDriver>();
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
            }
        }
        
        // The same exit handling, for objects without a PhotonView.
        if (!PV)
        {
            if (this.GetComponentInParent<ResourceDriver>())
            {
                ResourceDriver driver = this.GetComponentInParent<ResourceDriver>();
                if (other.GetComponentInParent<AttackDriver>())
                {
                    AttackDriver attacker = other.GetComponentInParent<AttackDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
            }

            if (this.GetComponentInParent<AttackDriver>())
            {
                AttackDriver driver = this.GetComponentInParent<AttackDriver>();
                if (other.GetComponentInParent<DefenseDriver>())
                {
                    DefenseDriver attacker = other.GetComponentInParent<DefenseDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
            }

            if (this.GetComponentInParent<DefenseDriver>())
            {
                DefenseDriver driver = this.GetComponentInParent<DefenseDriver>();
                if (other.GetComponentInParent<BadCopDriver>())
                {
                    BadCopDriver attacker = other.GetComponentInParent<BadCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }

                if (other.GetComponentInParent<GoodCopDriver>())
                {
                    GoodCopDriver attacker = other.GetComponentInParent<GoodCopDriver>();
                    if (other.GetComponent<ClientDetection>() && attacker.TEAM != ME.TEAM)
                    {
                        driver.IsBeingAttacked(false);
                        if (Once)
                        {
                            Once = false;
                        }
                    }
                }
            }
        }
    }
}
