/*
 * Holds the transforms that LevelController picks spawn positions from.
 */
using UnityEngine;

public class PlanPoints : MonoBehaviour
{
    public Transform[] points;
	
}
