using UnityEngine;

public static class OnlineScene
{
    public static void Build()
    {
        Debug.Log("OnlineScene is not built yet");
    }
}
