/*
 * Runs the storm over several phases. It places the centre at a random offset, then waits for the
 * storm to start and for this client to be master. It then feeds AreaChange one phase at a time,
 * each one iterationDecrease smaller: 160, 140 and so on down to 20, eight phases in all.
 */
using System.Collections;
using UnityEngine;

public class StormEyeController : MonoBehaviour
{
    public AreaChange changeArea;
    public bool startedWorking;
    public float startRadius = 160f;
    public float decreaseSpeed = 0.1f;
    public float iterationDecrease = 20f;
    public float startTime = 1f;
    public float waitTime = 1f;
    public float maxValueForRandom = 30f;

    void Start()
    {
        // x and z each fall within plus or minus maxValueForRandom, and the centre keeps its
        // height.
        float z = Random.Range(-1 * maxValueForRandom, maxValueForRandom);
        float x = Random.Range(-1 * maxValueForRandom, maxValueForRandom);
        changeArea.centrePoint.localPosition = new Vector3(x,changeArea.centrePoint.localPosition.y,z);
        StartCoroutine(controller());
    }

    IEnumerator controller()
    {
		while (!GameConstants.shouldStartStormEye) {
			yield return new WaitForSeconds(1f);
		}
        yield return new WaitForSeconds(startTime);
        changeArea.stormShield.SetActive(true);

		// Non-master clients keep copying AreaChange.startRadius, so a client that becomes master
		// carries on from the last phase.
		while (!PhotonNetwork.isMasterClient) {
			startRadius = changeArea.startRadius;
			yield return new WaitForSeconds (1f);
		}

        startedWorking = true;
        changeArea.startAllTimer = true;
        while (startRadius > 0)
        {
			// A new phase is issued only after AreaChange clears startDecreasing.
			if (!changeArea.startDecreasing) {
				changeArea.startDecreasingRadius (startRadius, decreaseSpeed, iterationDecrease);
				startRadius = startRadius - iterationDecrease;
				yield return new WaitForSeconds (waitTime);
			} else {
				yield return new WaitForSeconds (1f);
			}
        }
    }
}
