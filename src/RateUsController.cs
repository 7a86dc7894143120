using UnityEngine;

public class RateUsController : MonoBehaviour
{    // # Methods
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    // $ Is called on yes button
    public void OnYes()
    {
        Application.OpenURL("market://details?id="+Application.identifier);
        MenuManager.Instance.OnBack();
    }

    // $ Is called on maybe button
    public void OnMayBe()
    {
        MenuManager.Instance.OnBack();
    }

    // $ Is called on DontShow button
    public void OnDontShow()
    {
        // Same as OnMayBe here; no preference is saved.
        MenuManager.Instance.OnBack();
    }
}
