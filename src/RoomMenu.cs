/*
 * Keeps a UI list of rooms in step with Photon's lobby room-list updates, one RoomListing row per
 * room name, instantiated from a prefab under a content transform.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;

public class RoomMenu : MonoBehaviourPunCallbacks
{
    /// <summary>
    /// Rows currently shown; room names act as keys, so every lookup goes through Roominfo.Name.
    /// </summary>
    private List<RoomListing> _listings = new List<RoomListing>();
    [SerializeField]
    private Transform r_content ;
    [SerializeField]
    private RoomListing _Room;
   
    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        foreach (RoomInfo info in roomList)
        {
            if(info.RemovedFromList)
            {
                // Names not in the list are ignored; Destroy removes the object at the end of the
                // frame, but the entry leaves the list at once, so later lookups in this same
                // update skip it.
                int index = _listings.FindIndex(x => x.Roominfo.Name == info.Name);
                if (index != -1)
                {
                    Destroy(_listings[index].gameObject);
                    _listings.RemoveAt(index);
                }
            }
            else
            {
                // A room reported again while still listed keeps its row, which takes the new info.
                int index = _listings.FindIndex(x => x.Roominfo.Name == info.Name);
                if (index != -1)
                {
                    _listings[index].SetRoom(info);
                    continue;
                }
                RoomListing listing = Instantiate(_Room, r_content);
                if(listing != null)
                {
                    listing.SetRoom(info);
                    _listings.Add(listing);
                }
            }
        }
    }
}
