/*
 * Turns touches into messages on scene objects. Each frame every touch is sorted by phase and
 * passed to Raycast. Raycast casts from the game camera against layer 8 and sends OnPressed,
 * OnReleased or OnMove to the GameObject it hits. It stores the hit in LastPoint and the touch's
 * UI-camera world position in LastPointUI. Touches that begin or end over layer 5 of the UI camera
 * are dropped; moving and stationary touches skip that check.
 */
using UnityEngine;

public class InputSystem : MonoBehaviour
{
    public Camera Cam;
    public Camera UiCam;

    public static Vector3 LastPoint;
    public static Vector3 LastPointUI;

    private void Start()
    {
        // Keeps the device screen from sleeping while this runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;    
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                    Raycast(Input.touches[i].position, "OnPressed", false);
                if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
                    Raycast(Input.touches[i].position, "OnReleased", false);
                if (Input.touches[i].phase == TouchPhase.Stationary || Input.touches[i].phase == TouchPhase.Moved)
                    Raycast(Input.touches[i].position, "OnMove");

            }
        }
    }

    private bool UiCast(Vector2 touch)
    {
        Ray r = UiCam.ScreenPointToRay(touch);
        RaycastHit hit;
        if (Physics.Raycast(r, out hit, 100f, 1 << 5))
        {
            return true;
        }
        return false;
    }

    private bool Raycast(Vector2 touch, string @event, bool ignoreUi = true)
    {
        if (!ignoreUi)
        {
            if (UiCast(touch))
                return false;
        }
        // LastPointUI is updated even when the game ray then misses.
        LastPointUI = UiCam.ScreenToWorldPoint(touch);
        Ray r = Cam.ScreenPointToRay(touch);
        RaycastHit hit;
        if (Physics.Raycast(r, out hit, 100f, 1 << 8))
        {
            LastPoint = hit.point;
            hit.collider.gameObject.SendMessage(@event);
            return false;
        }
        return true;
    }

}
