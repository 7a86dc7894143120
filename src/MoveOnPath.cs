using UnityEngine;

public class MoveOnPath : MonoBehaviour {

    public Vector3[] path;
    public iTween.LoopType looptype;
    public float time = 1f;
    public bool isLocal = true;
	// Use this for initialization
	void Start () {
        // Moves through path in time seconds, in local coordinates when isLocal is set, and
        // repeats according to looptype.
        iTween.MoveTo(this.gameObject, iTween.Hash("path",path, "time", time, "islocal", isLocal, "looptype", looptype));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
