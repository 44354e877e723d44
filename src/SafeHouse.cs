/*
 * Holds a depot's seven item counts and each frame tints its sibling BaseClient unless that client
 * is selected: green when pOwner has no photonView or owns its view locally, then magenta when
 * pOwner carries an AIScript, which wins because that call runs last.
 */
using UnityEngine;

public class SafeHouse : MonoBehaviour
{
    public GameItem[] Items;
    public Manager Owner;
    public BaseDriver Driver;
    public int Team;
    public BasePlayer pOwner;
    public int[] itemQuant;
    // Start is called before the first frame update
    void Start()
    {
        // Seven slots, each starting at 100; SafeHouseCanvas pairs these by slot number with a
        // driver's carried items.
        itemQuant = new int[7];
        for (int i = 0; i < itemQuant.Length; i++)
        {
            itemQuant[i] = 100;
        }
    }
    // Update is called once per frame
    void Update()
    {
        
        if(pOwner)
        {
            if (pOwner.photonView)
            {
                if (pOwner.photonView.IsMine)
                {
                    if (GetComponent<BaseClient>() && !GetComponent<BaseClient>().Selected)
                    GetComponent<BaseClient>().HighLighted(Color.green);
                }
            }
            else
            {
                if (GetComponent<BaseClient>() && !GetComponent<BaseClient>().Selected)
                    GetComponent<BaseClient>().HighLighted(Color.green);
            }

            if(pOwner.GetComponent<AIScript>())
            {
                if(GetComponent<BaseClient>() && !GetComponent<BaseClient>().Selected)
                {
                    {
                        GetComponent<BaseClient>().HighLighted(Color.magenta);
                    }
                }
            }
        }
    }
}
