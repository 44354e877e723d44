using UnityEngine;

/// <summary>
/// An empty MonoBehaviour with no behaviour yet.
/// </summary>
public class _ChatGui : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
