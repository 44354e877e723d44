/*
 * Tests of the Network scene's lobby, room list and chat drive it through Host commands and
 * Photon's PhotonNetwork, where OtherPlayerJoinOrCreateRoom adds rooms and players from other
 * clients. Hosted brings a test to a connected state under the name Bob with an empty log, and
 * Controls and Rows turn the visible lobby into strings that assertions compare. Most checks read
 * PhotonNetwork's room state, the active scene name or Debug.Lines.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    static NetworkManager Nm => NetworkManager.NetMan;
    /// <summary>
    /// A new options object on each use, capping a room at two players.
    /// </summary>
    static RoomOptions Two => new RoomOptions { MaxPlayers = 2 };

    // The lobby controls NetworkManager.Update shows, in this order.
    static string Controls() =>
        string.Join(" ", new[] { "Host", "Join", "Start", "RoomList", "RoomNameField", "Create" }.Where(n => Host.Find(n) != null));

    /// <summary>
    /// The true argument includes inactive Text objects, so rows read in hierarchy order whether
    /// shown or not.
    /// </summary>
    static string[] Rows() => Nm.ScrollRect.content.GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();

    static void Hosted()
    {
        Play.Scene("Network");
        Host.Run("type NickNameField Bob");
        // Two frames let the connection finish, and clearing the log leaves only later lines for
        // the assertions.
        Host.Run("press NetworkManager.OnHost");
        Host.Frames(2);
        Debug.Lines.Clear();
    }

    [Fact]
    public void J4_NicknameIsRestoredAtStartSavedOnEntryAndAnEmptyEntryIgnored()
    {
        Play.Scene("Menu");
        Host.Run("press GameMenus.LoadOnline");
        Host.Frames(3);
        Host.Run("type NickNameField Ann");
        // The name typed in the menu-loaded Network scene returns after PlayerPrefs.Reload and a
        // fresh load of the scene.
        PlayerPrefs.Reload();
        Play.Scene("Network");
        Assert.Contains("[NickNameField] Ann", Host.Show());
        Assert.Equal("Ann", PhotonNetwork.NickName);
        // An empty entry logs the error and leaves both NickName and the restored name at Ann.
        Host.Run("type NickNameField ");
        Assert.Contains("Error: player's name cant be null or empty", Debug.Lines);
        Assert.Equal("Ann", PhotonNetwork.NickName);
        PlayerPrefs.Reload();
        Play.Scene("Network");
        Assert.Contains("[NickNameField] Ann", Host.Show());
    }

    [Fact]
    public void J5_LobbyControlsFollowTheNicknameAndTheConnection()
    {
        Play.Scene("Network");
        // With no name, no control shows; a name brings only Host; while the host request is
        // pending nothing shows, and one frame later the connected set appears.
        Host.Run("type NickNameField ");
        Assert.Equal("", Controls());
        Host.Run("type NickNameField Bob");
        Assert.Equal("Host", Controls());
        Host.Run("press NetworkManager.OnHost");
        Assert.Equal("", Controls());
        Host.Frames(1);
        Assert.Equal("Join RoomList RoomNameField Create", Controls());
    }

    [Fact]
    public void J5_WhileConnectedAPendingHostOrJoinHidesTheControlsAndIsHostShowsStart()
    {
        Hosted();
        // A pending join or host hides every control, and isHost adds Start after Join; two frames
        // after a disconnect, only Host is back.
        Nm.TriesToJoin = true;
        Host.Frames(1);
        Assert.Equal("", Controls());
        Nm.TriesToJoin = false;
        Nm.isHost = true;
        Host.Frames(1);
        Assert.Equal("Join Start RoomList RoomNameField Create", Controls());
        Nm.TriesToHost = true;
        Host.Frames(1);
        Assert.Equal("", Controls());
        PhotonNetwork.Disconnect();
        Host.Frames(2);
        Assert.Equal("Host", Controls());
    }

    [Fact]
    public void J6_HostConnectsWithTheNicknameAndVersionAndJoinsTheLobby()
    {
        Play.Scene("Network");
        Host.Run("type NickNameField Bob");
        Host.Press("NetworkManager.OnHost");
        // OnHost sets the nickname, game version v1.0 and scene sync before any frame runs.
        Assert.Equal(("Bob", "v1.0", true), (PhotonNetwork.NickName, PhotonNetwork.GameVersion, PhotonNetwork.AutomaticallySyncScene));
        // Another player's room shows as one row with the room's name once connected.
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Eve", "eve", Two);
        Host.Frames(2);
        Assert.True(PhotonNetwork.IsConnected);
        Assert.Contains("Connected", Debug.Lines);
        Assert.Equal(new[] { "eve" }, Rows());
    }

    [Fact]
    public void J7_MissingRoomFailsThenCreatedRoomIsEnteredAndLeft()
    {
        Hosted();
        // Joining a room no one has made fails and leaves the connected controls; leaving while in
        // no room only logs.
        Host.Run("type RoomNameField r2");
        Host.Run("press NetworkManager.OnClickJoin");
        Host.Frames(1);
        Assert.Contains("failed to join r2", Debug.Lines);
        Assert.Equal("Join RoomList RoomNameField Create", Controls());
        Host.Run("press NetworkManager.OC_LeaveRoom");
        Assert.Contains("Bob: is not in a Room", Debug.Lines);

        Host.Run("type RoomNameField r1");
        // OC_Create makes r1 and Eve then joins it: two players out of a maximum of two, with this
        // client as host.
        Host.Press("NetworkManager.OC_Create");
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Eve", "r1");
        Host.Frames(1);
        Assert.Equal(("r1", 2, 2, true), (PhotonNetwork.CurrentRoom.Name, PhotonNetwork.CurrentRoom.PlayerCount,
            (int)PhotonNetwork.CurrentRoom.MaxPlayers, Nm.isHost));
        Assert.Contains("Created r1", Debug.Lines);
        Assert.Contains("OnPlayerEnteredRoom() Eve", Debug.Lines);
        Assert.Contains("OnPlayerEnteredRoom IsMasterClient True", Debug.Lines);
        Host.Press("NetworkManager.OC_LeaveRoom");
        Host.Frames(2);
        Assert.False(PhotonNetwork.InRoom);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name); // the match's GameManager.OnLeftRoom loads scene 0
    }

    [Fact]
    public void J7_JoinOfAFullTwoPlayerRoomFailsAndOfAnOpenOneLoadsTheMatch()
    {
        Hosted();
        // Eve and Max fill r1, so joining it fails and clears TriesToJoin; r2, with only Ada,
        // takes the join at once as a non-master second player, and the next frame loads Game.
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Eve", "r1", Two);
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Max", "r1");
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Ada", "r2", Two);
        Host.Frames(1);
        Host.Run("type RoomNameField r1");
        Host.Run("press NetworkManager.OnClickJoin");
        Host.Frames(1);
        Assert.Contains("failed to join r1", Debug.Lines);
        Assert.False(Nm.TriesToJoin || PhotonNetwork.InRoom);
        Host.Run("type RoomNameField r2");
        Host.Run("press NetworkManager.OnClickJoin");
        Assert.Equal(("r2", 2, false), (PhotonNetwork.CurrentRoom.Name, PhotonNetwork.CurrentRoom.PlayerCount, PhotonNetwork.IsMasterClient));
        Host.Frames(1);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J8_RoomListGetsARowPerListedRoom()
    {
        Hosted();
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Eve", "r1", Two);
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Ada", "r2", Two);
        // Cal joins the existing r1 rather than adding a room, so one row each for r1 and r2.
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Cal", "r1", Two);
        Host.Frames(3);
        Assert.Equal(new[] { "r1", "r2" }, Rows());
        Assert.Contains("Room: r2", Host.Show());
    }

    [Fact]
    public void J8_ARemovedRoomLosesItsRowAndAnUnknownOneIsSkipped()
    {
        Hosted();
        var menu = Object.FindObjectOfType<RoomMenu>();
        // Calls the room list callback directly: r1 and r2 are listed, then r1 is removed and r9,
        // never listed, is removed without effect, leaving only r2.
        menu.OnRoomListUpdate(new List<RoomInfo> { new RoomInfo("r1", 1, 2), new RoomInfo("r2", 1, 2) });
        menu.OnRoomListUpdate(new List<RoomInfo> { new RoomInfo("r1", 0, 2, removedFromList: true), new RoomInfo("r9", 0, 2, removedFromList: true) });
        Host.Frames(1);
        Assert.Equal(new[] { "r2" }, Rows());
    }

    [Fact]
    public void J9_LobbyChatConnectsPostsJoinedSendsOnEnterAndBackDisconnects()
    {
        Play.Scene("Network");
        Assert.Null(Host.Find("ChatPanel"));
        // The chat connects under the name typed in Username_IPF, and Messages starts with Online
        // and the join line.
        Host.Run("type Username_IPF Ann");
        Host.Run("click Loading");
        Host.Frames(3);
        Assert.Equal("Online\nAnn: Joined", Host.Find("Messages").GetComponent<Text>().text);
        Host.Run("type Message_IPF hi all");
        // Return sends the typed message, empties the field and appends "Ann: hi all"; Back then
        // closes the chat panel.
        Host.Run("key Return");
        Host.Frames(2);
        Assert.Contains("[Message_IPF] \n", Host.Show());
        Assert.Contains("Messages: Online\nAnn: Joined\nAnn: hi all", Host.Show());
        Host.Run("click RoomPanel/Back");
        Host.Frames(2);
        Assert.Null(Host.Find("ChatPanel"));
    }

    [Fact]
    public void J9_WithNoChatAppIdTheButtonOnlyPrintsNoChatId()
    {
        Play.Scene("Network");
        // With an empty chat app id, the Loading button only logs, with no panel and no chat
        // client.
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "";
        Host.Run("click Loading");
        Host.Frames(3);
        Assert.Contains("NO CHAT ID", Debug.Lines);
        Assert.Null(Host.Find("ChatPanel"));
        Assert.Null(Object.FindObjectOfType<ChatHandler>().Client);
    }

    [Fact]
    public void J10_QuickJoinConnectsThenJoinsAnOpenRoomOrCreatesOne()
    {
        Play.Scene("Network");
        // The first click connects with game version 1; the second joins an open room, here Eve's
        // r1, as its second player.
        Host.Run("click Quick Join");
        Assert.Equal(("1", true), (PhotonNetwork.GameVersion, PhotonNetwork.IsConnected));
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Eve", "r1", Two);
        Host.Frames(2);
        Host.Run("click Quick Join");
        Assert.Equal(("r1", 2), (PhotonNetwork.CurrentRoom.Name, PhotonNetwork.CurrentRoom.PlayerCount));

        Play.Scene("Network");
        // With no room open, the second click creates one for two players, holding only this
        // player, and Game loads.
        Host.Run("click Quick Join");
        Host.Frames(2);
        Host.Run("click Quick Join");
        Host.Frames(2);
        Assert.Equal((1, 2), (PhotonNetwork.CurrentRoom.PlayerCount, (int)PhotonNetwork.CurrentRoom.MaxPlayers));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J10_NetworkControllerAndLobbyConnectAtStart()
    {
        Play.Scene("Network");
        // A NetworkController added at runtime connects with version 0 within two frames.
        new GameObject("NetworkController").AddComponent<NetworkController>();
        Host.Frames(2);
        Assert.Equal("0", PhotonNetwork.GameVersion);
        Assert.Contains("We are now connected to the us server!", Debug.Lines);

        Play.Scene("Network");
        // With NetworkManager disabled, a Lobby alone fills the room list; after a disconnect,
        // OnConnectToMaster reconnects with the typed name and v1.0.
        Nm.enabled = false;
        var lobby = new GameObject("Lobby").AddComponent<Lobby>();
        PhotonNetwork.OtherPlayerJoinOrCreateRoom("Eve", "r1", Two);
        Host.Frames(3);
        Assert.True(lobby.IsConnectedToMaster);
        Assert.Equal(new[] { "r1" }, Rows());
        PhotonNetwork.Disconnect();
        Host.Run("type NickNameField Cal");
        Host.Press("Lobby.OnConnectToMaster");
        Assert.Equal(("Cal", "v1.0"), (PhotonNetwork.NickName, PhotonNetwork.GameVersion));
        Host.Frames(1);
        Assert.True(PhotonNetwork.IsConnected);
    }
}
