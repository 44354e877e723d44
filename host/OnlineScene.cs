// Scene 2 "Game": the online match, loaded by PhotonNetwork.LoadLevel(2) from the lobby. The world of the single-player
// match with PhotonViews, the "PlayerObject" prefab (spawned through PhotonNetwork.Instantiate by the master client's
// Manager.Awake, which sends CreatePlayer) and GameManager (arrivals, GETOUT). GameSetupController would spawn a second
// player for the master, so it is left out
// (`add GameSetupController player=PlayerObject` puts it in).
using UnityEngine;

public static class OnlineScene
{
    public static void Build()
    {
        var hud = Hud.HudPrefab();
        var m = World.Build(true);
        m.HUD = hud;
        m.PlayerObject = Hud.Player(hud, true);
        B.Root("GameManager").AddComponent<GameManager>();
        B.Finish();
    }
}
