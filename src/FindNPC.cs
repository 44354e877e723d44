/*
 * Drives a free-flying camera rig: a right click toggles camera control, and while it is on, the
 * mouse turns the rig and the movement axes fly it through a CharacterController. EyesUpdate is
 * the per-frame entry point, and dStart must run first because it caches the controller that
 * movement and cursor handling depend on. With a PhotonView assigned, only its owner reads input;
 * without one, input is applied every time. The same right click also completes a tutorial step
 * when the tutorial is waiting for it.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.AI;

public class FindNPC : MonoBehaviourPun
{
    private Vector3 Previous;
    public HUDManager hud;
    public PhotonView PV;
    private CharacterController controller;
    private float rotx;
    public int ID;
    public float speed = 30;
    public bool ControllingCam;
    /// <summary>
    /// Chooses the one axis Look turns: X yaws the transform and Y pitches it, so one component
    /// cannot do both.
    /// </summary>
    public RotAxis axes = RotAxis.X;

    public enum RotAxis
    {
        X = 1,
        Y = 2
    }
    public float maxver = 90;
    public float minver = -45;
    private float hor = 10;
    private float ver = 10;

    public void Look()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        if (axes == RotAxis.X)
        {

            transform.Rotate(0, Input.GetAxis("Mouse X") * hor, 0);
        }
        else
        {
            if (axes == RotAxis.Y)
            {
                // rotx accumulates pitch across frames and is clamped to minver..maxver, -45 to 90
                // after dStart; e.g. rotx 85 with Mouse Y of -1 and ver 10 becomes 95, then is
                // clamped to 90.
                rotx -= Input.GetAxis("Mouse Y") * ver;
                rotx = Mathf.Clamp(rotx, minver, maxver);
                // Yaw is read back and reapplied so that setting the pitch keeps it, and roll is
                // forced to 0.
                float y = transform.localEulerAngles.y;
                transform.localEulerAngles = new Vector3(rotx, y, 0);
            }
        }
    }
    public void dStart()
    {
        speed = 30;
        maxver = 90;
        minver = -45;
        Previous = transform.position;
        if (GetComponent<CharacterController>())
        {
            controller = GetComponent<CharacterController>();
        }

    }

    private void CameraMovement()
    {
        if (PV)
        {
            if (PV.IsMine)
            {
                Look();
                if (controller)
                {
                    float x = Input.GetAxis("Horizontal") * speed;
                    float z = Input.GetAxis("Vertical") * speed;
                    float y = Input.GetAxis("Arial") * speed;
                    Vector3 move = new Vector3(x, y, z);
                    // Each axis is scaled to speed, then the combined vector is capped at speed so
                    // diagonal input is no faster: x and z of 30 give about 42.4, clamped to 30.
                    move = Vector3.ClampMagnitude(move, speed);
                    move *= Time.deltaTime;
                    // The move is converted from local to world space, so forward follows the way
                    // the rig faces.
                    move = transform.TransformDirection(move);
                    controller.Move(move);
                }
            }
        }
        else
        {
            Look();
            if (controller)
            {
                float x = Input.GetAxis("Horizontal") * speed;
                float z = Input.GetAxis("Vertical") * speed;
                float y = Input.GetAxis("Arial") * speed;
                Vector3 move = new Vector3(x, y, z);
                move = Vector3.ClampMagnitude(move, speed);
                move *= Time.deltaTime;
                move = transform.TransformDirection(move);
                controller.Move(move);
            }
        }
    }
        public void EyesUpdate()
    {
        // Cursor state is set here only for rigs with a controller; Look itself still hides and
        // locks the cursor whenever it runs.
        if(controller)
        {
            Cursor.visible = !ControllingCam;
            if(ControllingCam)
            Cursor.lockState = CursorLockMode.Locked;           
            else
            Cursor.lockState = CursorLockMode.None;
        }

        if(ControllingCam)
            CameraMovement();

        if(Input.GetMouseButtonDown(1))
        {
            // The click counts for the tutorial only on the CLICKN step, once that step is
            // Finished and while the tutorial panel is shown.
            if(hud.GetComponent<TutorialUI>().STEPS == TutorialUI.TS.CLICKN && hud.GetComponent<TutorialUI>().Finished && hud.TutPanel.activeInHierarchy)
            {
                hud.GetComponent<TutorialUI>().rightClickCheck = true;
            }
            ControllingCam = !ControllingCam;
        }
    }
}
