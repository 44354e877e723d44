/*
 * One row of the room list: SetRoom stores the RoomInfo it is given and shows that room's name in
 * the row's Text.
 */
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;

public class RoomListing : MonoBehaviour
{
    [SerializeField]
    private Text r_Text;
    
    public RoomInfo Roominfo { get; private set; }

    public void SetRoom(RoomInfo info)
    {
        Roominfo = info;
        r_Text.text = info.Name;
    }

}
