using UnityEngine;

/// <summary>
/// Keeps the player camera at the target's position plus the offset. GameManager.StartTheGame sets
/// the target before it switches the camera on.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    [SerializeField]
    Vector3 offset;

    void LateUpdate()
    {
        transform.position = target.position + offset;
    }
}
