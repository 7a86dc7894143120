/*
 * Drives one shrink phase of a round storm shield at a time, along with the on-screen countdown. A
 * caller sets up the phase through startDecreasingRadius, which raises startDecreasing. Update
 * then resets the shield to startRadius at the centre point and starts decreaseSizeCo, which
 * shaves the x and z scale down to decreaseLimit. When it finishes it clears the flags, so the
 * next phase can begin. The shrink and rest label coroutines share the stormEyeShrink flag, so
 * starting one stops the other's countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AreaChange : MonoBehaviour {

    [HideInInspector]
    public float radius;

    public Transform centrePoint;

    public GameObject stormShield;

    public GameObject borderPoint;

    public GameObject stormText;

    /// <summary>
    /// True while decreaseSizeCo runs, so Update never starts a second shrink coroutine for the
    /// same phase.
    /// </summary>
    private bool isDecreasingSize;

    [HideInInspector]
    public float startRadius = 160f;

    public float decreaseLimit = 150f;

    [HideInInspector]
    public float decreaseSpeed = 0.1f;

    public bool startDecreasing;

    public float decreaseTimer = 5f;
    public float restTimer = 5f;

    public Text stormEyeInfo, stormEyeTimer;

    public TransitionScale transitionScale;
    private bool stormEyeShrink;

    public bool startAllTimer;


    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// The limit is one step below the start size. For example, (160, 0.1, 20) gives a limit of
    /// 140, which decreaseSizeCo reaches after 200 ticks of 0.1 seconds, about 20 seconds.
    /// </summary>
    public void startDecreasingRadius(float m_startRadius, float m_decreaseSpeed, float m_iterationDecrease) {
        startRadius = m_startRadius;
        decreaseSpeed = m_decreaseSpeed;
        decreaseLimit = startRadius - m_iterationDecrease;
        startDecreasing = true;
    }

    IEnumerator StormEyeShrinkTimer() {
        stormEyeShrink = true;
        int timer = 5;
        stormEyeTimer.color = Color.red;
        transitionScale.enabled = true;
        stormEyeInfo.text = "Circle shrinking";
        stormEyeTimer.text = timer.ToString();
        // The loop also ends when StormEyeRestTimer clears stormEyeShrink, and the check after the
        // wait stops the label from ticking once that happens.
        while (timer > 0 && stormEyeShrink) {
            yield return new WaitForSeconds(1f);
            if (stormEyeShrink) {
                timer--;
                stormEyeTimer.text = timer.ToString();
            }
        }
        yield return new WaitForEndOfFrame();
    }

    IEnumerator StormEyeRestTimer() {
        stormEyeShrink = false;
        int timer = 10;
        stormEyeTimer.color = Color.green;
        transitionScale.enabled = false;
        stormEyeInfo.text = "Circle will shrink";
        stormEyeTimer.text = timer.ToString();
        while (timer > 0 && !stormEyeShrink) {
            yield return new WaitForSeconds(1f);
            if (!stormEyeShrink) {
                timer--;
                stormEyeTimer.text = timer.ToString();
            }
        }
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator decreaseSizeCo() {
        stormEyeTimer.gameObject.SetActive(true);
        stormEyeInfo.gameObject.SetActive(true);
        isDecreasingSize = true;
        StartCoroutine(StormEyeShrinkTimer());

        // Only x is compared with the limit; z shrinks by the same amount each tick and y is left
        // alone.
        while (stormShield.transform.localScale.x > decreaseLimit) {
            yield return new WaitForSeconds(0.1f);
            stormShield.transform.localScale = new Vector3(stormShield.transform.localScale.x - decreaseSpeed,
                                                                            stormShield.transform.localScale.y,
                                                                            stormShield.transform.localScale.z - decreaseSpeed);
        }
        // startDecreasing is cleared last, which tells the caller the phase is over and lets it
        // issue the next one.
        StartCoroutine(StormEyeRestTimer());
        isDecreasingSize = false;
        startDecreasing = false;
    }

    private void spawnShield() {
        // Each phase starts from startRadius at the centre point, not from wherever the shield was
        // left.
        stormShield.transform.localScale = new Vector3(startRadius,
                                                                        stormShield.transform.localScale.y,
                                                                        startRadius);
        stormShield.transform.position = centrePoint.position;
    }

    public void setCentrePointPos(Vector3 pos) {
        centrePoint.position = pos;
    }

    IEnumerator StartDecreaseTimer() {
        yield return new WaitForEndOfFrame();
        // Holds startDecreasing true for decreaseTimer seconds and then hands over to
        // StartRestTimer, which waits restTimer seconds and starts this again, so the two
        // alternate.
        for (int i = 0; i < decreaseTimer; i++) {
            startDecreasing = true;
            yield return new WaitForSeconds(1f);
        }
        startDecreasing = false;
        StartCoroutine(StartRestTimer());
    }

    IEnumerator StartRestTimer() {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < restTimer; i++) {
            yield return new WaitForSeconds(1f);
        }
        StartCoroutine(StartDecreaseTimer());
    }

    // Update is called once per frame
    void Update() {
        if (startDecreasing && !isDecreasingSize) {
            spawnShield();
            StartCoroutine(decreaseSizeCo());
        }
    }


    IEnumerator StormEye() {
        // Shows the storm text for one second once sandbox mode is on; Invoke finds
        // DisableStormText by its name string, so renaming it breaks the call.
        while (!GameConstants.sandBoxMode) {
            yield return new WaitForEndOfFrame();
        }
        stormText.SetActive(true);
        Invoke("DisableStormText", 1f);

    }

    public void DisableStormText() {
        stormText.SetActive(false);
    }

}
