using UnityEngine;

public static class NetworkScene
{
    public static void Build()
    {
        Debug.Log("NetworkScene is not built yet");
    }
}
