// Scene 1 "Network", the online lobby: NetworkManager with its controls (NickNameField saves the nickname on the
// end of an edit), RoomMenu filling the room list from the RoomListing prefab, ChatHandler with the lobby chat, and
// a "Quick Join" button for Launcher. Lobby and NetworkController connect as soon as they start, so they are left out
// (`add Lobby` or `add NetworkController` puts one in).
using UnityEngine;
using UnityEngine.UI;

public static class NetworkScene
{
    public static void Build()
    {
        var root = B.Root("Canvas");
        root.AddComponent<Canvas>();

        var nm = B.Go("NetworkManager", root).AddComponent<NetworkManager>();
        var g = nm.gameObject;
        nm.NickNameField = B.Input(g, "NickNameField");
        var nameInput = nm.NickNameField.gameObject.AddComponent<PlayerNameInputField>();
        nm.NickNameField.onEndEdit.AddPersistentListener(nameInput, "setPlayerName");
        nm.Button_Host = B.Button(g, "Host", nm, "OnHost");
        nm.Button_Join = B.Button(g, "Join", nm, "OnClickJoin");
        nm.Button_Start = B.Button(g, "Start", nm, "OC_StartGame");
        nm.Button_LeaveRoom = B.Button(g, "LeaveRoom", nm, "OC_LeaveRoom");
        nm.RoomNameField = B.Input(g, "RoomNameField");
        B.Private(nm, "R_name", nm.RoomNameField.textComponent);
        nm.CreateRoom = B.Button(g, "Create", nm, "OC_Create");
        nm.ScrollRect = B.Go("RoomList", g).AddComponent<ScrollRect>();
        nm.ScrollRect.content = B.Go("Content", nm.ScrollRect.gameObject).transform;

        var row = B.Prefab("RoomListing").AddComponent<RoomListing>();
        B.Private(row, "r_Text", B.Text(row.gameObject, "Room"));
        var menu = B.Go("RoomMenu", root).AddComponent<RoomMenu>();
        B.Private(menu, "r_content", nm.ScrollRect.content);
        B.Private(menu, "_Room", row);

        var launcher = B.Go("Launcher", root).AddComponent<Launcher>();
        B.Button(launcher.gameObject, "Quick Join", launcher, "Connect");

        // ChatHandler finds its two buttons by path and adds their listeners itself.
        var chat = B.Go("Chat", root).AddComponent<ChatHandler>();
        var login = B.Go("CustomMatchmakingMenu", chat.gameObject);
        chat.Username_IPF = B.Input(login, "Username_IPF");
        B.Button(login, "Loading");
        B.Button(B.Go("RoomPanel", chat.gameObject), "Back");
        chat.ChatPanel = B.Panel(chat.gameObject, "ChatPanel", false);
        chat.MessageBox = B.Go("MessageBox", chat.ChatPanel);
        chat.MessageBox.AddComponent<ScrollRect>();
        chat.Messages = B.Text(chat.MessageBox, "Messages");
        chat.Message_IPF = B.Input(chat.ChatPanel, "Message_IPF");
        B.Finish();
    }
}
