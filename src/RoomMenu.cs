using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;

public class RoomMenu : MonoBehaviourPunCallbacks
{
    private List<RoomListing> _Roomlist = new List<RoomListing>();
    [SerializeField]
    private Transform r_content ;
    [SerializeField]
    private RoomListing _Room;
   
    /// <summary>
    /// Photon passes only changed rooms here, so the list is patched per entry rather than rebuilt.
    /// </summary>
    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        foreach (RoomInfo R_info in roomList)
        {
            if(R_info.RemovedFromList)
            {
                // Rows are matched by room name; a removed room with no row gives -1 and is
                // skipped.
                int index = _Roomlist.FindIndex(x => x.Roominfo.Name == R_info.Name);
                if (index != -1)
                {
                    Destroy(_Roomlist[index].gameObject);
                    _Roomlist.RemoveAt(index);
                }
            }
            else
            {
                // A room reported again while still listed keeps its row, which takes the new info.
                int index = _Roomlist.FindIndex(x => x.Roominfo.Name == R_info.Name);
                if (index != -1)
                {
                    _Roomlist[index].SetRoom(R_info);
                    continue;
                }
                RoomListing _listing = Instantiate(_Room, r_content);
                if(_listing != null)
                {
                    _listing.SetRoom(R_info);
                    _Roomlist.Add(_listing);
                }
            }
        }
    }
}
