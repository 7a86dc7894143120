using UnityEngine;

/// <summary>
/// Turned on at the end of level 5: heads for the level's escape point and ends the mission there.
/// </summary>
public class BoatController : MonoBehaviour
{
    public float speed = 5f;
    public float reachDistance = 1f;

    void Update()
    {
        Vector3 escapePoint = FindObjectOfType<ShowEscapePoint>().transform.position;
        transform.position = Vector3.MoveTowards(transform.position, escapePoint, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, escapePoint) <= reachDistance)
        {
            enabled = false;
            FindObjectOfType<LevelController>().levelEnd();
        }
    }
}
