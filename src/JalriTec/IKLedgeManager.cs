/*
 * Defines ladder size categories and a Ledge value that holds a transform, two endpoints, a plane
 * and a reversed flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
namespace JalriTec
{
    public enum LadderSize
    {
        Short,
        Medium,
        Long
    }
    public struct Ledge
    {
        public Transform transform;
        public Vector3 leftPoint, rightPoint;
        public Plane plane;
        public bool reversed;
    }
}
