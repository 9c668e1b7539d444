/*
 * Switches to the assigned camera when a collider carrying a Player component enters this trigger;
 * other colliders are ignored.
 */
using UnityEngine;

public class CameraTriggerZone : MonoBehaviour
{
    [SerializeField]
    private Camera toSwitch;

    private void OnTriggerEnter(Collider other)
    {
        if (other != null)
        {
            Player player = other.transform.GetComponent<Player>();
            
            if (player != null)
            {
                CameraManager.Instance.SwitchCamera(toSwitch);
            }
        }
    }
}
