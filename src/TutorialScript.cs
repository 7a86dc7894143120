/*
 * Only holds a LeaderBoard GameObject reference, with no tutorial logic.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
    public GameObject LeaderBoard;
}
