// Stand-in for Photon Realtime (Photon.Realtime): players, rooms and room options, the lobby type,
// disconnect causes and the app settings, as kept by the in-process server in PhotonNetwork.
using System.Collections.Generic;

namespace Photon.Realtime
{
    /// <summary>
    /// App ids of the Photon services; only the chat id is used (read from PhotonServerSettings.json).
    /// </summary>
    public class AppSettings
    {
        public string AppIdChat { get; set; } = "";
    }

    /// <summary>
    /// Why the client got disconnected.
    /// </summary>
    public enum DisconnectCause
    {
        None,
        DisconnectByClientLogic
    }

    /// <summary>
    /// The lobby a room is listed in; this server has just the default one.
    /// </summary>
    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();
    }

    /// <summary>
    /// A player of a room. ActorNumber is -1 while the player is in no room.
    /// </summary>
    public class Player
    {
        internal Player(bool isLocal)
        {
            IsLocal = isLocal;
        }

        public string NickName { get; set; } = "";

        public int ActorNumber { get; internal set; } = -1;

        public bool IsLocal { get; }

        public override string ToString()
        {
            return "#" + ActorNumber + " '" + NickName + "'";
        }
    }

    /// <summary>
    /// Options for a new room. MaxPlayers 0 means no limit.
    /// </summary>
    public class RoomOptions
    {
        public byte MaxPlayers { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsOpen { get; set; } = true;
    }

    /// <summary>
    /// A room as the lobby lists it: a snapshot taken when the list was sent.
    /// RemovedFromList marks a room that is gone from the list.
    /// </summary>
    public class RoomInfo
    {
        protected int playerCount;

        public RoomInfo(string name, int playerCount, byte maxPlayers, bool isOpen = true, bool isVisible = true,
            bool removedFromList = false)
        {
            Name = name;
            this.playerCount = playerCount;
            MaxPlayers = maxPlayers;
            IsOpen = isOpen;
            IsVisible = isVisible;
            RemovedFromList = removedFromList;
        }

        public string Name { get; }

        public int PlayerCount
        {
            get { return playerCount; }
        }

        public byte MaxPlayers { get; }

        public bool IsOpen { get; }

        public bool IsVisible { get; }

        public bool RemovedFromList { get; }

        public override string ToString()
        {
            return "Room '" + Name + "' " + PlayerCount + "/" + MaxPlayers + (IsOpen ? "" : " closed")
                + (RemovedFromList ? " removed" : "");
        }
    }

    /// <summary>
    /// A room of the server's room table (or the client's offline room), with its players.
    /// The master client is the player with the lowest actor number.
    /// </summary>
    public class Room : RoomInfo
    {
        private readonly List<Player> players = new List<Player>();
        private int nextActorNumber = 1;

        internal Room(string name, RoomOptions options, string version)
            : base(name, 0, options.MaxPlayers, options.IsOpen, options.IsVisible)
        {
            Version = version;
        }

        /// <summary>
        /// The game version of the clients that may see and join this room.
        /// </summary>
        internal string Version { get; }

        internal int MasterClientId { get; private set; }

        internal bool IsFull
        {
            get { return MaxPlayers > 0 && PlayerCount >= MaxPlayers; }
        }

        internal int AddPlayer(Player player)
        {
            player.ActorNumber = nextActorNumber++;
            players.Add(player);
            playerCount = players.Count;
            if (MasterClientId == 0)
            {
                MasterClientId = player.ActorNumber;
            }
            return player.ActorNumber;
        }

        internal void RemovePlayer(Player player)
        {
            players.Remove(player);
            playerCount = players.Count;
            player.ActorNumber = -1;
            MasterClientId = 0;
            foreach (Player other in players)
            {
                if (MasterClientId == 0 || other.ActorNumber < MasterClientId)
                {
                    MasterClientId = other.ActorNumber;
                }
            }
        }

        internal RoomInfo Snapshot(bool removed)
        {
            return new RoomInfo(Name, PlayerCount, MaxPlayers, IsOpen, IsVisible, removed);
        }
    }
}
