using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Gathers the child arrows at start, indexed by child order, and hides them all until shown
/// elsewhere.
/// </summary>
public class HelpArrows : MonoBehaviour
{
    public GameObject[] Arrows;
    public int[] id;
    // Start is called before the first frame update
    void Start()
    {
        Arrows = new GameObject[transform.childCount];
        id = new int[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            Arrows[i] = transform.GetChild(i).gameObject;
            id[i] = i;
            Arrows[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
