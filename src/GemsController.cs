using UnityEngine;

/// <summary>
/// Has no fields or behaviour; Start and Update are empty.
/// </summary>
public class GemsController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
