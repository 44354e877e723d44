using UnityEngine;

public static class TutorialScene
{
    public static void Build()
    {
        Debug.Log("TutorialScene is not built yet");
    }
}
