// Stand-in for Photon PUN 2 (Photon.Pun): PhotonNetwork, its server settings and the hidden loop object,
// on an in-process server for one local client. Callbacks arrive on a later frame, from the loop object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Photon.Chat;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    /// <summary>
    /// The settings file that ships with the game (PhotonServerSettings.json next to the program).
    /// A missing file or entry leaves AppIdChat empty.
    /// </summary>
    public class ServerSettings
    {
        private const string FileName = "PhotonServerSettings.json";

        public AppSettings AppSettings { get; } = new AppSettings();

        /// <summary>
        /// Unlike PUN, where PhotonServerSettings is a ScriptableObject asset loaded from
        /// Resources, this stub reads only AppIdChat, from a JSON file beside the program; every
        /// other setting of the real asset is absent here.
        /// </summary>
        internal static ServerSettings Load()
        {
            var settings = new ServerSettings();
            string path = Path.Combine(AppContext.BaseDirectory, FileName);
            if (!File.Exists(path))
            {
                return settings;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = document.RootElement;
                    if (root.ValueKind == JsonValueKind.Object
                        && root.TryGetProperty("AppIdChat", out JsonElement chatId)
                        && chatId.ValueKind == JsonValueKind.String)
                    {
                        settings.AppSettings.AppIdChat = chatId.GetString();
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogError(FileName + " could not be read: " + e.Message);
            }
            return settings;
        }
    }

    /// <summary>
    /// The hidden object that runs the client: it delivers the queued callbacks and the serialization ticks.
    /// </summary>
    internal class PhotonHandler : MonoBehaviour
    {
        private void Update()
        {
            PhotonNetwork.RunFrame(Time.deltaTime);
        }
    }

    /// <summary>
    /// The network client and, in-process, the server it talks to: a room table shared by the whole
    /// process. Operations answer through callbacks delivered on a later frame.
    /// </summary>
    public static class PhotonNetwork
    {
        private enum ClientState
        {
            Disconnected,
            Connecting,
            ConnectedToMaster,
            Joining,
            Joined,
            Leaving
        }

        // The region this server stands in for, and the codes it gives with a failed operation.
        private const string ServerRegion = "us";
        private const short GameIdAlreadyExists = 32766;
        private const short GameFull = 32765;
        private const short GameClosed = 32764;
        private const short NoRandomMatchFound = 32760;
        private const short GameDoesNotExist = 32758;

        private static readonly List<Room> rooms = new List<Room>();
        private static readonly List<MonoBehaviourPunCallbacks> callbackTargets = new List<MonoBehaviourPunCallbacks>();
        private static readonly List<PhotonView> views = new List<PhotonView>();
        private static List<Action> queue = new List<Action>();
        private static PhotonHandler handler;
        private static ServerSettings serverSettings;
        private static ClientState state;
        private static bool offlineMode;
        private static bool inLobby;
        private static string connectedVersion;
        private static int epoch;
        private static int nextViewId = 1;
        private static float serializationTimer;

        public static Player LocalPlayer { get; private set; } = new Player(true);

        public static string NickName
        {
            get { return LocalPlayer.NickName; }
            set { LocalPlayer.NickName = value ?? ""; }
        }

        public static string GameVersion { get; set; }

        public static bool AutomaticallySyncScene { get; set; }

        /// <summary>
        /// Packets per second; with everything in one process there is nothing to pace, so it is only kept.
        /// </summary>
        public static int SendRate { get; set; } = 30;

        /// <summary>
        /// OnPhotonSerializeView ticks per second.
        /// </summary>
        public static int SerializationRate { get; set; } = 10;

        /// <summary>
        /// The region of the server, once connected; null while disconnected.
        /// </summary>
        public static string CloudRegion { get; private set; }

        public static Room CurrentRoom { get; private set; }

        public static ServerSettings PhotonServerSettings
        {
            get
            {
                if (serverSettings == null)
                {
                    serverSettings = ServerSettings.Load();
                }
                return serverSettings;
            }
        }

        public static bool IsConnected
        {
            get { return state >= ClientState.ConnectedToMaster; }
        }

        public static bool InRoom
        {
            get { return state == ClientState.Joined; }
        }

        public static bool IsMasterClient
        {
            get { return InRoom && CurrentRoom.MasterClientId == LocalPlayer.ActorNumber; }
        }

        /// <summary>
        /// Offline mode acts as connected without a server: rooms are made locally and never listed.
        /// </summary>
        public static bool OfflineMode
        {
            get { return offlineMode; }
            set
            {
                if (value == offlineMode)
                {
                    return;
                }
                if (value)
                {
                    if (state != ClientState.Disconnected)
                    {
                        Debug.LogError("OfflineMode can't be turned on while connected; Disconnect() first.");
                        return;
                    }
                    offlineMode = true;
                    state = ClientState.ConnectedToMaster;
                    Post(() => Broadcast(target => target.OnConnectedToMaster()));
                }
                else
                {
                    LeaveCurrentRoom();
                    offlineMode = false;
                    inLobby = false;
                    state = ClientState.Disconnected;
                    epoch++;
                }
            }
        }

        public static bool ConnectUsingSettings()
        {
            if (offlineMode)
            {
                Debug.LogWarning("ConnectUsingSettings() is not used in offline mode.");
                return false;
            }
            if (state != ClientState.Disconnected)
            {
                Debug.LogWarning("ConnectUsingSettings() failed: the client is already connected or connecting.");
                return false;
            }
            state = ClientState.Connecting;
            string version = GameVersion;
            Post(() =>
            {
                state = ClientState.ConnectedToMaster;
                connectedVersion = version;
                CloudRegion = ServerRegion;
                Broadcast(target => target.OnConnectedToMaster());
            });
            return true;
        }

        public static void Disconnect()
        {
            if (state == ClientState.Disconnected)
            {
                return;
            }
            inLobby = false;
            LeaveCurrentRoom();
            offlineMode = false;
            state = ClientState.Disconnected;
            CloudRegion = null;
            epoch++;
            Post(() => Broadcast(target => target.OnDisconnected(DisconnectCause.DisconnectByClientLogic)));
        }

        public static bool JoinLobby()
        {
            if (state != ClientState.ConnectedToMaster)
            {
                Debug.LogError("JoinLobby() failed: the client is not connected to the master server (" + state + ").");
                return false;
            }
            Post(() =>
            {
                if (state != ClientState.ConnectedToMaster)
                {
                    return;
                }
                inLobby = true;
                var listed = new List<RoomInfo>();
                if (!offlineMode)
                {
                    foreach (Room room in rooms)
                    {
                        if (room.Version == connectedVersion && room.IsVisible && room.IsOpen)
                        {
                            listed.Add(room.Snapshot(false));
                        }
                    }
                }
                Broadcast(target => target.OnJoinedLobby());
                Broadcast(target => target.OnRoomListUpdate(new List<RoomInfo>(listed)));
            });
            return true;
        }

        /// <summary>
        /// Creates a room; a null name lets the server pick one.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
        {
            if (!StartMatchmaking("CreateRoom"))
            {
                return false;
            }
            RoomOptions options = CopyOptions(roomOptions);
            Post(() =>
            {
                if (!offlineMode && roomName != null && FindRoom(roomName) != null)
                {
                    state = ClientState.ConnectedToMaster;
                    Broadcast(target => target.OnCreateRoomFailed(GameIdAlreadyExists, "A game with the specified id already exists."));
                    return;
                }
                CreateAndEnter(roomName, options);
            });
            return true;
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
        {
            if (!StartMatchmaking("JoinOrCreateRoom"))
            {
                return false;
            }
            RoomOptions options = CopyOptions(roomOptions);
            Post(() =>
            {
                Room room = offlineMode ? null : FindRoom(roomName);
                if (room == null)
                {
                    CreateAndEnter(roomName, options);
                }
                else
                {
                    TryJoin(room);
                }
            });
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!StartMatchmaking("JoinRoom"))
            {
                return false;
            }
            Post(() =>
            {
                if (offlineMode)
                {
                    EnterOfflineRoom(roomName);
                    return;
                }
                Room room = FindRoom(roomName);
                if (room == null)
                {
                    state = ClientState.ConnectedToMaster;
                    Broadcast(target => target.OnJoinRoomFailed(GameDoesNotExist, "Game does not exist"));
                    return;
                }
                TryJoin(room);
            });
            return true;
        }

        public static bool JoinRandomRoom()
        {
            if (!StartMatchmaking("JoinRandomRoom"))
            {
                return false;
            }
            Post(() =>
            {
                if (offlineMode)
                {
                    EnterOfflineRoom(null);
                    return;
                }
                Room match = rooms.Find(room => room.Version == connectedVersion && room.IsVisible && room.IsOpen && !room.IsFull);
                if (match == null)
                {
                    state = ClientState.ConnectedToMaster;
                    Broadcast(target => target.OnJoinRandomFailed(NoRandomMatchFound, "No match found"));
                    return;
                }
                TryJoin(match);
            });
            return true;
        }

        /// <summary>
        /// Another program's client, of this client's game version, joins the named room or creates it with
        /// these options, as a second player would. The server takes it on a later frame, in turn with this
        /// client's operations: a full or closed room refuses it (logged), this client hears OnPlayerEnteredRoom
        /// when it is in that room, and the lobby hears of the changed room.
        /// </summary>
        public static void OtherPlayerJoinOrCreateRoom(string nickName, string roomName, RoomOptions roomOptions = null)
        {
            string version = GameVersion;
            RoomOptions options = CopyOptions(roomOptions);
            Post(() =>
            {
                Room room = rooms.Find(r => r.Version == version && r.Name == roomName);
                if (room == null)
                {
                    room = new Room(roomName, options, version);
                    rooms.Add(room);
                }
                else if (!room.IsOpen || room.IsFull)
                {
                    Debug.LogWarning(nickName + " could not join room '" + roomName + "': it is full or closed.");
                    return;
                }
                var player = new Player(false) { NickName = nickName };
                room.AddPlayer(player);
                NotifyLobby(room.Snapshot(false));
                if (room == CurrentRoom)
                {
                    Broadcast(target => target.OnPlayerEnteredRoom(player));
                }
            });
        }

        /// <summary>
        /// Leaves the room; the client is back on the master server a frame after OnLeftRoom.
        /// With no player time-to-live, becoming inactive is the same as leaving.
        /// </summary>
        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (state != ClientState.Joined)
            {
                Debug.LogWarning("LeaveRoom() failed: the client is not in a room.");
                return false;
            }
            state = ClientState.Leaving;
            Post(() =>
            {
                LeaveCurrentRoom();
                state = ClientState.ConnectedToMaster;
                Broadcast(target => target.OnLeftRoom());
                Post(() =>
                {
                    if (state == ClientState.ConnectedToMaster)
                    {
                        Broadcast(target => target.OnConnectedToMaster());
                    }
                });
            });
            return true;
        }

        public static void LoadLevel(int levelNumber)
        {
            // Unlike PUN, this stub loads the scene at once with SceneManager.LoadScene. PUN
            // pauses the message queue and loads with LoadSceneAsync, and with
            // AutomaticallySyncScene on the master client it sets the level in the room so the
            // other players load it too.
            SceneManager.LoadScene(levelNumber);
        }

        /// <summary>
        /// Clones the prefab registered under prefabName in Resources, owned by the local player.
        /// The interest group only filters what other players receive, so it is taken and not used.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0,
            object[] data = null)
        {
            return NetworkInstantiate("Instantiate", prefabName, position, rotation, data, false);
        }

        /// <summary>
        /// Clones a prefab as an object of the room rather than of a player; only the master client may.
        /// </summary>
        public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation,
            byte group = 0, object[] data = null)
        {
            if (!IsMasterClient)
            {
                Debug.LogError("InstantiateSceneObject() of '" + prefabName + "' failed: only the master client can.");
                return null;
            }
            return NetworkInstantiate("InstantiateSceneObject", prefabName, position, rotation, data, true);
        }

        public static void Destroy(GameObject targetGo)
        {
            if (targetGo == null)
            {
                return;
            }
            PhotonView view = targetGo.GetComponent<PhotonView>();
            if (view != null && !view.IsMine && !IsMasterClient)
            {
                Debug.LogError("Destroy() of '" + targetGo.name + "' failed: it belongs to another player.");
                return;
            }
            // An object without a PhotonView is destroyed here like any other. PUN instead logs an
            // error and leaves such an object in place, since it can only network-remove objects
            // that carry PhotonViews.
            UnityEngine.Object.Destroy(targetGo);
        }

        /// <summary>
        /// Clears the connection, the room table, the chat channels, the callback targets and every setting,
        /// as in a freshly started program.
        /// </summary>
        public static void Reset()
        {
            if (handler != null)
            {
                UnityEngine.Object.Destroy(handler.gameObject);
            }
            handler = null;
            queue = new List<Action>();
            epoch++;
            rooms.Clear();
            callbackTargets.Clear();
            views.Clear();
            state = ClientState.Disconnected;
            offlineMode = false;
            inLobby = false;
            connectedVersion = null;
            CurrentRoom = null;
            LocalPlayer = new Player(true);
            GameVersion = null;
            AutomaticallySyncScene = false;
            SendRate = 30;
            SerializationRate = 10;
            CloudRegion = null;
            serverSettings = null;
            nextViewId = 1;
            serializationTimer = 0f;
            PhotonView.PendingOrigin = null;
            ChatClient.ResetServer();
        }

        internal static int AllocateViewId()
        {
            return nextViewId++;
        }

        internal static void AddCallbackTarget(MonoBehaviourPunCallbacks target) => AddOnce(callbackTargets, target);

        internal static void RemoveCallbackTarget(MonoBehaviourPunCallbacks target) => Remove(callbackTargets, target);

        internal static void RegisterView(PhotonView view) => AddOnce(views, view);

        internal static void UnregisterView(PhotonView view) => Remove(views, view);

        /// <summary>
        /// One frame of the client: deliver what arrived, then serialize the own views when a tick is due.
        /// </summary>
        internal static void RunFrame(float deltaTime)
        {
            List<Action> due = queue;
            queue = new List<Action>();
            foreach (Action action in due)
            {
                action();
            }

            float interval = 1f / Math.Max(1, SerializationRate);
            serializationTimer += deltaTime;
            if (serializationTimer >= interval)
            {
                serializationTimer = Math.Min(serializationTimer - interval, interval);
                SerializeViews();
            }
        }

        private static void SerializeViews()
        {
            if (!InRoom)
            {
                return;
            }
            foreach (PhotonView view in views.ToArray())
            {
                if (view == null)
                {
                    UnregisterView(view);
                    continue;
                }
                if (view.IsMine)
                {
                    view.SerializeView();
                }
            }
        }

        private static void EnsureHandler()
        {
            // The engine reports a destroyed handler as null.
            if (handler == null)
            {
                var loop = new GameObject("PhotonMono");
                handler = loop.AddComponent<PhotonHandler>();
                UnityEngine.Object.DontDestroyOnLoad(loop);
            }
        }

        /// <summary>
        /// Queues a server answer for a later frame; answers queued before a disconnect or reset are dropped.
        /// </summary>
        private static void Post(Action action)
        {
            EnsureHandler();
            int postedIn = epoch;
            queue.Add(() =>
            {
                if (postedIn == epoch)
                {
                    action();
                }
            });
        }

        private static void Broadcast(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (MonoBehaviourPunCallbacks target in callbackTargets.ToArray())
            {
                if (target == null)
                {
                    RemoveCallbackTarget(target);
                    continue;
                }
                if (IndexOf(callbackTargets, target) < 0)
                {
                    // Disabled by an earlier callback of this round.
                    continue;
                }
                try
                {
                    callback(target);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }

        private static bool StartMatchmaking(string operation)
        {
            if (state != ClientState.ConnectedToMaster)
            {
                Debug.LogError(operation + "() failed: the client is not on the master server and ready (" + state + ").");
                return false;
            }
            state = ClientState.Joining;
            return true;
        }

        private static RoomOptions CopyOptions(RoomOptions options)
        {
            var copy = new RoomOptions();
            if (options != null)
            {
                copy.MaxPlayers = options.MaxPlayers;
                copy.IsOpen = options.IsOpen;
                copy.IsVisible = options.IsVisible;
            }
            return copy;
        }

        private static Room FindRoom(string roomName)
        {
            return rooms.Find(room => room.Version == connectedVersion && room.Name == roomName);
        }

        private static void CreateAndEnter(string roomName, RoomOptions options)
        {
            var room = new Room(roomName ?? Guid.NewGuid().ToString("N"), options, connectedVersion);
            if (!offlineMode)
            {
                rooms.Add(room);
            }
            Enter(room);
            Broadcast(target => target.OnCreatedRoom());
            Broadcast(target => target.OnJoinedRoom());
        }

        private static void EnterOfflineRoom(string roomName)
        {
            Enter(new Room(roomName ?? "offline room", new RoomOptions(), connectedVersion));
            Broadcast(target => target.OnJoinedRoom());
        }

        private static void TryJoin(Room room)
        {
            if (!room.IsOpen || room.IsFull)
            {
                state = ClientState.ConnectedToMaster;
                short code = room.IsOpen ? GameFull : GameClosed;
                string message = room.IsOpen ? "Game full" : "Game closed";
                Broadcast(target => target.OnJoinRoomFailed(code, message));
                return;
            }
            Enter(room);
            NotifyLobby(room.Snapshot(false));
            Broadcast(target => target.OnJoinedRoom());
        }

        private static void Enter(Room room)
        {
            room.AddPlayer(LocalPlayer);
            CurrentRoom = room;
            state = ClientState.Joined;
            inLobby = false;
        }

        /// <summary>
        /// Takes the local player out of its room; an empty room leaves the table.
        /// </summary>
        private static void LeaveCurrentRoom()
        {
            Room room = CurrentRoom;
            if (room == null)
            {
                return;
            }
            room.RemovePlayer(LocalPlayer);
            CurrentRoom = null;
            if (!rooms.Contains(room))
            {
                return;
            }
            if (room.PlayerCount == 0)
            {
                rooms.Remove(room);
                NotifyLobby(room.Snapshot(true));
            }
            else
            {
                NotifyLobby(room.Snapshot(false));
            }
        }

        /// <summary>
        /// Sends a changed room to the lobby members (the local client, while it is in the lobby).
        /// </summary>
        private static void NotifyLobby(RoomInfo changed)
        {
            if (!inLobby)
            {
                return;
            }
            Post(() =>
            {
                if (inLobby)
                {
                    Broadcast(target => target.OnRoomListUpdate(new List<RoomInfo> { changed }));
                }
            });
        }

        private static GameObject NetworkInstantiate(string operation, string prefabName, Vector3 position,
            Quaternion rotation, object[] data, bool roomObject)
        {
            if (!InRoom)
            {
                Debug.LogError(operation + "() of '" + prefabName + "' failed: the client is not in a room.");
                return null;
            }
            GameObject prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError(operation + "() failed: no prefab named '" + prefabName + "' in Resources.");
                return null;
            }
            if (prefab.GetComponent<PhotonView>() == null)
            {
                Debug.LogError(operation + "() failed: prefab '" + prefabName + "' has no PhotonView.");
                return null;
            }

            var origin = new ViewOrigin(roomObject ? 0 : LocalPlayer.ActorNumber);
            ViewOrigin outer = PhotonView.PendingOrigin;
            PhotonView.PendingOrigin = origin;
            GameObject clone;
            try
            {
                clone = UnityEngine.Object.Instantiate(prefab, position, rotation);
            }
            finally
            {
                PhotonView.PendingOrigin = outer;
            }
            foreach (PhotonView view in clone.GetComponents<PhotonView>())
            {
                view.Adopt(origin);
            }
            return clone;
        }

        private static int IndexOf<T>(List<T> list, T item) where T : class
        {
            // By reference: the engine's equality treats every destroyed object as equal to null.
            return list.FindIndex(x => ReferenceEquals(x, item));
        }

        private static void AddOnce<T>(List<T> list, T item) where T : class
        {
            if (IndexOf(list, item) < 0)
            {
                list.Add(item);
            }
        }

        private static void Remove<T>(List<T> list, T item) where T : class
        {
            int index = IndexOf(list, item);
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
        }
    }
}
