/*
 * Holds an item's type, cost and weight, with ChooseItem pricing a given quantity of one item
 * kind.
 */
using UnityEngine;

public class GameItem : MonoBehaviour
{
    public int cost;
    public Items type;
    public float weight;
    public void ChooseItem(Items i, int q)
    {
        // Cost is a per-unit price times q and weight is 2 per unit for each listed kind; e.g. 3
        // OATMEAL gives cost 270 and weight 6. A kind not listed leaves both values unchanged, and
        // type is not set here but through SetItemType.
        switch (i)   
        {
           
            case (Items.CHOCOLATECHIP):
                cost = q * 70;
                weight = q * 2 ;
                break;
            case (Items.OATMEAL):
                cost = q * 90;
                weight = q * 2;
                break;
            case (Items.SUGAR):
                cost = q * 50;
                weight = q * 2;
                break;
            case (Items.PEANUTBUTTER):
                cost = q * 80;
                weight = q * 2;
                break;
            case (Items.SANDWICH):
                cost = q * 110;
                weight = q * 2;
                break;
            case (Items.CANDY):
                cost = q * 60;
                weight = q * 2;
                break;
            case (Items.BANANA):
                cost = q * 100;
                weight = q * 2;
                break;

        }
    }
    public int GetCost()
    {
        return cost;
    }
    public float GetWeight()
    {
        return weight;
    }
    public Items GetItemType()
    {
        return type;
    }
    public void SetItemType(Items v)
    {
        type = v;
    }
}
