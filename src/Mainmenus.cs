using UnityEngine;
using UnityEngine.SceneManagement;
public class Mainmenus : MonoBehaviour {

	public void onStart()
	{
		// The "Photon" scene must be in the build settings.
		SceneManager.LoadScene ("Photon");
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
