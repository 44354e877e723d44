/*
 * Drives the depot panel: the collect button exchanges goods between the depot and the driver
 * assigned to it, the close button deselects the depot and releases that driver, and Update
 * mirrors the driver name, the player name and each item count into the labels. Depot slot i and
 * driver slot i are paired throughout, so both arrays are walked with one index. The tutorial
 * arrows are switched only when Hud.T.STEPS equals 22.
 */
using UnityEngine;
using UnityEngine.UI;

public class SafeHouseCanvas : MonoBehaviour
{
    public HUDManager Hud;
    public SafeHouse owner;
    public Text DriverName;
    /// <summary>
    /// The Owner label shows Hud.player's name, not a value taken from the depot.
    /// </summary>
    public Text Owner;

    public Text candy;
    public Text peanut;
    public Text chocolate;
    public Text banana;
    public Text sugar;
    public Text sandwich;
    public Text oats;

    public void CollectButton()
    {
        // At that step, collecting hides arrow 19 and shows arrow 20; CloseButton later hides
        // arrow 20.
        if (Hud.T.STEPS == 22)
        {
            Hud.T.Help.Arrows[19].SetActive(false);
            Hud.T.Help.Arrows[20].SetActive(true);
        }

        // Resource drivers take goods from the depot, and the later branch handles attack and
        // defense drivers; a driver with none of these components gets no exchange.
        if (owner.Driver && owner.Driver.GetComponent<ResourceDriver>())
        {
            int amount = 0;
            // The loop walks the driver's slots, so depot slots past the driver's length are
            // untouched.
            for (int i = 0; i < owner.Driver.itemCarrying.Length; i++)
            {
                // Every listed type takes the same steps, and a type outside these cases leaves
                // the slot unchanged.
                switch (owner.Driver.itemCarrying[i].type)
                {
                    case Items.CHOCOLATECHIP:
                        {
                            // amount is the depot count minus the driver count, so the driver ends
                            // with the depot's old count and the depot with the driver's old
                            // count: depot 100 and driver 30 give amount 70, leaving driver 100
                            // and depot 30; a negative amount moves goods the other way.
                            amount = owner.itemQuant[i] - owner.Driver.itemQuantity[i];
                            owner.itemQuant[i] -= amount;
                            owner.Driver.itemQuantity[i] += amount;

                        }
                        break;
                    case Items.OATMEAL:
                        {
                            amount = owner.itemQuant[i] - owner.Driver.itemQuantity[i];
                            owner.itemQuant[i] -= amount;
                            owner.Driver.itemQuantity[i] += amount;

                        }
                        break;
                    case Items.SUGAR:
                        {
                            amount = owner.itemQuant[i] - owner.Driver.itemQuantity[i];
                            owner.itemQuant[i] -= amount;
                            owner.Driver.itemQuantity[i] += amount;
                        }
                        break;
                    case Items.PEANUTBUTTER:
                        {
                            amount = owner.itemQuant[i] - owner.Driver.itemQuantity[i];
                            owner.itemQuant[i] -= amount;
                            owner.Driver.itemQuantity[i] += amount;
                        }
                        break;
                    case Items.SANDWICH:
                        {
                            amount = owner.itemQuant[i] - owner.Driver.itemQuantity[i];
                            owner.itemQuant[i] -= amount;
                            owner.Driver.itemQuantity[i] += amount;
                        }
                        break;
                    case Items.CANDY:
                        {
                            amount = owner.itemQuant[i] - owner.Driver.itemQuantity[i];
                            owner.itemQuant[i] -= amount;
                            owner.Driver.itemQuantity[i] += amount;
                        }
                        break;
                    case Items.BANANA:
                        {
                            amount = owner.itemQuant[i] - owner.Driver.itemQuantity[i];
                            owner.itemQuant[i] -= amount;
                            owner.Driver.itemQuantity[i] += amount;
                        }
                        break;
                }
            }
            // Flags the driver as resupplying after the exchange, whatever the slot contents.
            owner.Driver.Resupplying = true;

        }

        // Attack and defense drivers hand everything they carry to the depot instead.
        if (owner.Driver && (owner.Driver.GetComponent<AttackDriver>() || owner.Driver.GetComponent<DefenseDriver>()))
        {
            if (owner.Driver)
            {
                int offset = 0;
                for (int i = 0; i < owner.Driver.itemCarrying.Length; i++)
                {
                    // Empty slots are skipped; offset counts the slots that held an item.
                    if (owner.Driver.itemCarrying[i])
                    { 
                        switch (owner.Driver.itemCarrying[i].type)
                        {
                            case Items.CHOCOLATECHIP:
                                {
                                    // The driver's count is added to the depot's matching slot and
                                    // then zeroed: depot 100 and driver 20 give depot 120 and
                                    // driver 0.
                                    owner.itemQuant[i] += owner.Driver.itemQuantity[i];
                                    owner.Driver.itemQuantity[i] = 0;
                                }
                                break;
                            case Items.OATMEAL:
                                {
                                    owner.itemQuant[i] += owner.Driver.itemQuantity[i];
                                    owner.Driver.itemQuantity[i] = 0;
                                }
                                break;
                            case Items.SUGAR:
                                {
                                    owner.itemQuant[i] += owner.Driver.itemQuantity[i];
                                    owner.Driver.itemQuantity[i] = 0;
                                }
                                break;
                            case Items.PEANUTBUTTER:
                                {
                                    owner.itemQuant[i] += owner.Driver.itemQuantity[i];
                                    owner.Driver.itemQuantity[i] = 0;
                                }
                                break;
                            case Items.SANDWICH:
                                {
                                    owner.itemQuant[i] += owner.Driver.itemQuantity[i];
                                    owner.Driver.itemQuantity[i] = 0;
                                }
                                break;
                            case Items.CANDY:
                                {
                                    owner.itemQuant[i] += owner.Driver.itemQuantity[i];
                                    owner.Driver.itemQuantity[i] = 0;
                                }
                                break;
                            case Items.BANANA:
                                {
                                    owner.itemQuant[i] += owner.Driver.itemQuantity[i];
                                    owner.Driver.itemQuantity[i] = 0;
                                }
                                break; 
                        }
                        offset++;
                    }
                    // end of type of items for loop
                }
                // end of item carrying for loop
                if (offset > 0)
                {
                    // Once anything was handed over, the first three carried slots are emptied,
                    // whichever slots held items.
                    owner.Driver.itemCarrying[0] = null;
                    owner.Driver.itemCarrying[1] = null;
                    owner.Driver.itemCarrying[2] = null;
                }
                // Resupplying is set even when nothing was carried.
                owner.Driver.Resupplying = true;
            }
        }
    }

    public void CloseButton()
    {
        if (Hud.T.STEPS == 22)
        {
            Hud.T.Help.Arrows[20].SetActive(false);
        }

        // Closing deselects the depot's BaseClient and clears Driver, so the panel stops naming
        // that driver and a later collect finds no driver.
        owner.GetComponent<BaseClient>().Deselected();
        owner.Driver = null;
        Hud.ActivateSafeHousePanel();
    }

    private void Update()
    {
        if(gameObject.activeInHierarchy)
        {
            // With no driver assigned, the name label is blanked instead of keeping the previous
            // driver's name.
            if(owner.Driver)
            {
                DriverName.text = owner.Driver.Name;
            }
            else
            {
                DriverName.text = "";
            }
            Owner.text = Hud.player.Name;
            // Each slot's amount goes to the label of the depot's item in that slot.
            for (int y = 0; y < owner.itemQuant.Length; y++)
            {
                // owner.Items must hold at least as many entries as itemQuant, since each slot
                // index is used in both.
                switch (owner.Items[y].type)
                {
                    case Items.CANDY: candy.text = owner.itemQuant[y].ToString(); break;
                    case Items.PEANUTBUTTER: peanut.text = owner.itemQuant[y].ToString(); break;
                    case Items.CHOCOLATECHIP: chocolate.text = owner.itemQuant[y].ToString(); break;
                    case Items.BANANA: banana.text = owner.itemQuant[y].ToString(); break;
                    case Items.SUGAR: sugar.text = owner.itemQuant[y].ToString(); break;
                    case Items.OATMEAL: oats.text = owner.itemQuant[y].ToString(); break;
                    case Items.SANDWICH: sandwich.text = owner.itemQuant[y].ToString(); break;
                }
            }


        }
    }
}
