using UnityEngine;

public class AudioScript : MonoBehaviour {

	public AudioSource click;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Expects click to be assigned in the Inspector before any button calls this.
    /// </summary>
    public void PlayClickSound()
    {
        click.Play();
    }
}
