using UnityEngine;

public static class MenuScene
{
    public static void Build()
    {
        Debug.Log("MenuScene is not built yet");
    }
}
