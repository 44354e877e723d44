// Scene 3 "TutorialGame": the single-player match, offline and without PhotonViews: the world, the player (a scene
// object, team 1) with its HUD prefab; the AI opponent comes from the "AI" prefab when the tutorial or a quick start
// calls Manager.StartAI.
using UnityEngine;

public static class TutorialScene
{
    public static void Build()
    {
        var hud = Hud.HudPrefab();
        var player = Hud.Player(hud, false);
        var m = World.Build(false);
        m.HUD = hud;
        m.spawnpoints[0] = player.transform.position;
        m.GasStation.GetComponentInChildren<GasCanvas>(true).playerInteracting = player.GetComponent<PlayerScript>();
        B.Finish();
    }
}
