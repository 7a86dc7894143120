using UnityEngine;

/// <summary>
/// Camera that follows its target from behind, at the yaw RotationY.
/// </summary>
public class SmoothFollow2 : MonoBehaviour
{
    public Transform target;
    public float distance = 6f;
    public float height = 3f;
    public float RotationY;

    public Transform Target
    {
        get { return target; }
        set { target = value; }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        transform.position = target.position - Quaternion.Euler(0f, RotationY, 0f) * Vector3.forward * distance + Vector3.up * height;
        transform.LookAt(target.position);
    }
}
