// Stand-in for the Cardboard head-set SDK (not to be had here): Cardboard.SDK with VRModeEnabled, and Tilted
// and Triggered that the start sets for one frame; and its gaze pointer: each frame a ray from the camera
// that it sits on, the object it enters gets SetGazedAt(true), the one it leaves SetGazedAt(false).
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public static Cardboard SDK;
    public bool VRModeEnabled;
    public bool Tilted;
    public bool Triggered;
    private GameObject gazedAt;

    void Awake()
    {
        SDK = this;
    }

    void Update()
    {
        RaycastHit hit;
        GameObject now = Physics.Raycast(transform.position, transform.forward, out hit) ? hit.collider.gameObject : null;
        if (now == gazedAt) return;
        if (gazedAt) gazedAt.SendMessage("SetGazedAt", false);
        gazedAt = now;
        if (now) now.SendMessage("SetGazedAt", true);
    }
}
