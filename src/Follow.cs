/*
 * An empty component; TutorialModeScene gives LevelController.follow one of these.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
}
