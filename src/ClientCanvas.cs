/*
 * Drives the panel that shows one order slot of a client, picked by id. Update refreshes the texts
 * and the sprite every frame from the Owner's per-slot arrays, and Next cycles id through
 * Owner.spots slots. DelivertoMe hands the shown slot to the first of the player's resource
 * drivers that carries the requested item type. Close and SafeHouse also move the tutorial on at
 * steps 4 and 21.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClientCanvas : MonoBehaviour
{
    public TutorialUI T;
    public HUDManager hud;
    public HelpArrows Help;
    public BaseClient Owner;
    public Image Item;
    public Text Patience;
    public Text Quantity;
    public Text Housetype;
    public Text Priority;
    public Text ID;

    public PlayerScript playerInteracting;
    public GameObject NextButton;
    public GameObject SafehouseButton;
    /// <summary>
    /// Index of the shown order slot. It indexes Owner's parallel arrays (Ready, ItemNAME,
    /// quantity, patiencetimer and the rest), and DelivertoMe copies it into the chosen driver's
    /// cIDs.
    /// </summary>
    public int id = 0;

    public void Close()
    {
        // Clearing the player's selection and hiding the panel go with the deselect. At tutorial
        // step 4, Close also hides both hint arrows and advances the tutorial.
        Owner.Deselected();
        hud.player.SelectedClient = null;
        hud.ClientCanvas.SetActive(false);
        if (T.STEPS == 4)
        {
            Help.Arrows[1].SetActive(false);
            Help.Arrows[2].SetActive(false);
            T.NextButton();

        }

    }
    public void Next() {
        id++;
        // Wraps after the last slot. With spots = 3, id goes 0, 1, 2, then back to 0.
        if (id > Owner.spots -1) {
            id = 0;
        }
    }
    public void DelivertoMe()
    {
        // At tutorial step 4 the hint moves from arrow 1 to arrow 2, and Close later hides both.
        if (T && T.STEPS == 4)
        {

            Help.Arrows[1].SetActive(false);
            Help.Arrows[2].SetActive(true);

        }
        Debug.Log("Accepted Order");
        // Set once a match is found so the outer loop stops as well. Only the first matching item
        // of the first matching driver gets the order.
        bool ExactFound = false;
        if (playerInteracting)
        {
            for (int a = 0; a < playerInteracting.DriverCount; a++)
            {
                if (playerInteracting.Drivers[a].GetComponent<ResourceDriver>())
                {
                    ResourceDriver Driver = playerInteracting.Drivers[a].GetComponent<ResourceDriver>();
                    for (int b = 0; b < Driver.itemCarrying.Length; b++)
                    {
                        // The match compares the item type's name with the client's ItemNAME for
                        // this slot. Quantity isn't checked here; ClientDetection checks it when
                        // the driver arrives.
                        if (Driver.itemCarrying[b].GetItemType().ToString() == Owner.ItemNAME[id])
                        {
                            ExactFound = true;
                            Driver.cIDs = id;
                            Driver.Client = Owner;
                            // The bonus adds to the current speed, so a driver picked again gets
                            // faster again.
                            Driver.agent.speed += 1.5f;
                            playerInteracting.SelectMe(Driver);
                            Driver.HighLighted(Color.cyan);
                            break;
                        }

                    }
                }

                if(ExactFound)
                {
                    break;
                }
            }
        }
    }

    public void SafeHouse() {
        if (T.STEPS == 21) {
            T.Help.Arrows[19].SetActive(false);
            T.NextButton();
        }
        hud.ActivateSafeHousePanel();


    }
    void Update()
    {
        if (Owner)
        {
            // Ready slots show live data. Patience is rounded to whole seconds, so 12.6 shows as
            // "13s".
            if (Owner.Ready[id])
            {
                ID.text = id.ToString();
                // itemRequested[id] serves as an index into the Sprites list of the ButtonImage on
                // this object.
                Item.sprite = GetComponent<ButtonImage>().Sprites[Owner.itemRequested[id]];
                Quantity.text = Owner.quantity[id].ToString() + "/" + Owner.maxquantity[id].ToString();
                Patience.text = Mathf.Round(Owner.patiencetimer[id]).ToString() + "s";
                HouseTypes();
                // The label comes only from the owner's default color. Any color other than blue
                // or red leaves the previous text in place.
                if (Owner.defaultColor == Color.blue)
                {
                    Priority.text = "PLAYER 1";
                }
                else if (Owner.defaultColor == Color.red)
                {
                    Priority.text = "PLAYER 2";
                }
            }
            else
            {
                ID.text = id.ToString();
                Patience.text = "0";
                Quantity.text = "0/0";
                HouseTypes();
                 // A slot that isn't ready shows placeholder values and sprite 7.
                 Item.sprite = GetComponent<ButtonImage>().Sprites[7];
                Priority.text = "None";
            }
        }

    }
    void HouseTypes() {
        // A SafeHouse component on the owner overrides the per-slot label. It is the only case
        // that shows the safe-house button.
        if (Owner.GetComponent<SafeHouse>())
        {
            Housetype.text = "Safe House";
            SafehouseButton.SetActive(true);

        }
        else
        {
            SafehouseButton.SetActive(false);
            // Labels follow the slot index. For ids above 3 the label keeps whatever text it had
            // before.
            switch (id)
            {
                case 0:
                    Housetype.text = "Resident";
                    break;
                case 1:
                    Housetype.text = "Client";
                    break;
                case 2:
                    Housetype.text = "Client";
                    break;
                case 3:
                    Housetype.text = "Top Floor";
                    break;
            }

        }
    }
}
