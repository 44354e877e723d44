using UnityEngine;
using Photon.Pun;

/// <summary>
/// Per-slot order state for one shop; every array is indexed by the slot number v, which is also
/// the child index of the order marker's spawn point.
/// </summary>
public class BaseClient : MonoBehaviourPun
{
    public Manager Owner;
    public Material outline;


    // Client Orders
    public int[] itemRequested;
    public GameObject Trigger;

    public int[] quantity;
    public int[] maxquantity;
    public int[] Cash;
    public int[] itemNumber;
    public string[] ItemNAME;

    public float[] timer;           // Time waiting for next order
    public float[] patiencetimer;   // How long the client will wait for the driver to arrive

    public bool[] Ready;        // Does this client have an order ready for the driver
    public bool[] Purchased;    // Has the driver purchased the item
    public Color defaultColor;
    public Color currentColor;
    public Color readyColor; // When there is an order ready but no drivers

    public int[] lastSupplier;      // This is a log of the last X amount of suppliers that have delivery in  
    public int SupplierCount = 0;   // This counter is for the log 
    public int ColorNUM;          // This is the number that is associated with the supplier

    public bool Selected;
    public bool alive;
    bool once;
    int[] bandsCut;     // Patience bands already cut in each slot's current order

    public int spots;
    void Start()
    {
        Owner = Manager.Instance;

        defaultColor = GetComponent<MeshRenderer>().material.color; currentColor = defaultColor;
        outline = GetComponent<MeshRenderer>().material;
        readyColor = Color.cyan;
        Deselected();
    }

    /// <summary>
    /// Counts team 1 and team 2 entries in the supplier log; a tie or an empty log leaves the
    /// current colour unchanged.
    /// </summary>
    void TerritoryCheck()
    {
        int team1 = 0;
        int team2 = 0;
        for (int x = 0; x < lastSupplier.Length; x++)
        {
            if (lastSupplier[x] == 1)
            {
                team1++;
            }
            if (lastSupplier[x] == 2)
            {
                team2++;
            }
        }
        if (team1 > team2)
        {
            defaultColor = Color.blue;
        }
        else if (team2 > team1)
        {
            defaultColor = Color.red;
        }
    }
    public void BaseStart(int v)
    {
        if (!once)
        {
            GetComponent<Rigidbody>().isKinematic = true;
            // The supplier log is only allocated on the first BaseStart, so it holds 20 entries
            // and survives later restarts.
            once = true; lastSupplier = new int[20]; bandsCut = new int[patiencetimer.Length];
        }
        alive = true;
    }

    public void TimerStart(int v, int time)
    {
        // A time of zero picks a random delay of 3 to 9 seconds, since the int overload of
        // Random.Range excludes its upper bound.
        if (time == 0)
        {
            timer[v] = Random.Range(3, 10);
        }
        else
        {
            timer[v] = time;
        }
    }

    public void HighLighted(Color color)
    {
        outline.SetColor("_OutlineColor", color);
        outline.SetFloat("_Outline", 0.026f);
    }

    public void OnlyOneSelected()
    {
        outline.SetColor("_OutlineColor", Color.yellow);
        outline.SetFloat("_Outline", 0.026f);
    }
    public void Deselected()
    {
        Selected = false;
        outline.SetColor("_OutlineColor", Color.clear);
        outline.SetFloat("_Outline", 0f);
    }

    public void NewPurchase(int v)
    {
        timer[v] = Random.Range(3, 10);
        ClearItemWanted(v);
    }
    /// <summary>
    /// Each band cuts a quarter from quantity and pay once, e.g. 20 becomes 15, then 12, then 9;
    /// bandsCut counts the slot's bands already cut so a band cannot cut twice.
    /// </summary>
    void PatienceCheck(int v)
    {
        if (patiencetimer[v] < 22.5 && patiencetimer[v] > 15f)
        {
            if (bandsCut[v] < 1)
            {
                // Integer division means small values stop shrinking: with 3 left, 3/4 is 0 and
                // nothing is removed.
                quantity[v] -= quantity[v] / 4; Cash[v] -= Cash[v] / 4; bandsCut[v] = 1;
            }
        }
        else if (patiencetimer[v] < 15f && patiencetimer[v] > 7.5)
        {
            if (bandsCut[v] < 2)
            {
                quantity[v] -= quantity[v] / 4; Cash[v] -= Cash[v] / 4; bandsCut[v] = 2;
            }
        }
        else if (patiencetimer[v] < 7.5 && patiencetimer[v] > 0f)
        {
            if (bandsCut[v] < 3)
            {
                quantity[v] -= quantity[v] / 4; Cash[v] -= Cash[v] / 4; bandsCut[v] = 3;
            }
        }
    }

    /// <summary>
    /// The marker is spawned at child v's position, so the shop needs at least as many children as
    /// order slots.
    /// </summary>
    public void RandomItem(int v)
    {
        var marker = Instantiate(Trigger, transform.GetChild(v).position, Quaternion.identity);
        marker.AddComponent<ChangeItem>();
        marker.GetComponent<ChangeItem>().Owner = this;
        marker.GetComponent<ChangeItem>().clientID = v;

        marker.GetComponent<ClientTrigger>().Owner = this;
        marker.GetComponent<ClientTrigger>().ClientID = v;
    }

    /// <summary>
    /// Quantity is 15 to 34 and pay is 100 per unit, e.g. 20 units pay 2000 before any patience
    /// cuts.
    /// </summary>
    public void NewOrder(int v)
    {
        timer[v] = Random.Range(33, 40);
        Purchased[v] = false;
        maxquantity[v] = Random.Range(15,35);
        quantity[v] = maxquantity[v];
        // 30 seconds of patience; ChangeItem's 31.5 second lifetime outlasts it by 1.5 seconds.
        patiencetimer[v] = 30; bandsCut[v] = 0;
        Ready[v] = true;
        itemRequested[v] = Random.Range(0, 7);
        ItemNAME[v] = ((Items)itemRequested[v]).ToString();
        Cash[v] = (100 * quantity[v]);
        RandomItem(v);
    }
    
    void Timers(int v)
    {
        if (Ready[v] == false && timer[v] > 0)
        {
            timer[v] -= Time.deltaTime;
        }
        if (patiencetimer[v] > 0)
        {
            patiencetimer[v] -= Time.deltaTime;
        }
        // Clearing sets itemRequested to -1, which stops BaseUpdate from running PatienceCheck on
        // an empty slot.
        if (patiencetimer[v] < 0) // HE HAS WAITED TOO LONG AND HAS LEFT
        {
            ClearItemWanted(v);
        }
    }

    void ClearItemWanted(int v)
    {
        Ready[v] = false;
        itemRequested[v] = -1;
        ItemNAME[v] = null;
        Cash[v] = 0; quantity[v] = 0; maxquantity[v] = 0;
    }

    /// <summary>
    /// Per-slot tick; timers run first, so a slot that just timed out is already cleared before the
    /// patience check.
    /// </summary>
    public void BaseUpdate(int v)
    {
        Timers(v);
        TerritoryCheck();

        if (patiencetimer[v] > 0 && itemRequested[v] >= 0)
        {
            PatienceCheck(v);
        }

        if (Purchased[v] == true)
        {
            NewPurchase(v);
            Purchased[v] = false;
        }

    }

}
