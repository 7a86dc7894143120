/*
 * Hides the escape point at start unless the selected level equals levelToShow.
 */
using UnityEngine;

public class ShowEscapePoint : MonoBehaviour {

	public int levelToShow;

	// Use this for initialization
	void Start () {
	
		DisableEscapePoint();
	
	}
	
	public void DisableEscapePoint () {
	
		if (GameConstants.selectedLevel != levelToShow) {
			
			this.gameObject.SetActive(false);
			
		}
	
	}
}
