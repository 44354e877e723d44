using UnityEngine;

public class CamMov : MonoBehaviour
{
    // Start is called before the first frame update
    private float camx ;
    void Start()
    {
        camx = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {

        // The camera drifts right at one world unit per second, independent of frame rate.
        camx += Time.deltaTime;
        transform.position = new Vector3(camx, transform.position.y, transform.position.z);

        
       
    }
}
