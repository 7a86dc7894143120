using UnityEngine;

/// <summary>
/// While enabled, pulses its object's scale; disabled, leaves it at rest.
/// </summary>
public class TransitionScale : MonoBehaviour
{
    public float amount = 0.2f;
    public float speed = 4f;

    private Vector3 restScale;
    private float phase;

    void Awake()
    {
        restScale = transform.localScale;
    }

    void Update()
    {
        phase += Time.deltaTime * speed;
        transform.localScale = restScale * (1f + amount * Mathf.Abs(Mathf.Sin(phase)));
    }

    void OnDisable()
    {
        transform.localScale = restScale;
    }
}
