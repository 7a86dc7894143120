using UnityEngine;

/// <summary>
/// Setup for one entry of LevelController.levels. NoOfEnemies sets the kill target.
/// </summary>
public class LevelsDef : MonoBehaviour {


    public GameObject player;
    public PlayerInputController playerInputController;
    public AiController[] enemies;
    public bool isAllowZone = false;
    public int NoOfEnemies;
    public bool enableJumpToTarget;
    

    // Use this for initialization
    void Start () {
	    if (GameConstants.selectedLevel == 3)
        {
            // Level 3 slows its first enemy to 70% animation speed, so enemies needs at least one
            // entry.
            enemies[0].gameObject.GetComponent<Animator>().speed = 0.7f;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
