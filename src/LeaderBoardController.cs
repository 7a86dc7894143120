/*
 * Shows an animated loading label, rechecked once a second, until the LeaderBoardManager singleton
 * reports ready. It then reveals the board and asks the manager to assignData. The two setters
 * fill LBData.dataRows by one-based rank.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class LeaderBoardController : MonoBehaviour {

	public Text LoadingLB;
	public GameObject LeaderBoardBody;
	public LeaderBoardData LBData;

	// Use this for initialization
	void Start ()
    {
        try
        {

		    StartCoroutine(WaitingLeaderboard());
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}


	IEnumerator WaitingLeaderboard()
    {
		LoadingLB.text = string.Empty;
		if (!SingeltonBase<LeaderBoardManager>.Instance.isLeaderBoardReady)
        {
			LeaderBoardBody.SetActive (false);
		}
		int count = 0;

		yield return new WaitForSeconds(1);

		// count cycles 0, 1, 2, giving one, two and three dots, then wraps back to one.
		while (!SingeltonBase<LeaderBoardManager>.Instance.isLeaderBoardReady) 
		{

			if (count == 0)
			{
				LoadingLB.text = "Loading.";

			}
			else if (count == 1)
			{
				LoadingLB.text = "Loading..";
			}
			else
			{
				LoadingLB.text = "Loading...";
			}
			count++;
			count = count%3;

			yield return new WaitForSeconds(1);

		}
		LoadingLB.text = string.Empty;
		LeaderBoardBody.SetActive (true);

		SingeltonBase<LeaderBoardManager>.Instance.assignData ();

        yield return new WaitForSeconds(0.1f);


	}



	
	public void setUserData(int rank,string name,int score)
	{
		// Ranks beyond the table's rows are ignored.
		if (rank <= LBData.dataRows.Length) 
		{
			LBData.dataRows [rank - 1].SetRankData(rank,name,score,false);
		}
		
	}

	/// <summary>
	/// Marks the row as the player's. A rank at or past the last row is drawn in the last row; with
	/// 10 rows, rank 57 goes to index 9 and still shows 57.
	/// </summary>
	public void setPlayerDataInRow(int rank,string name,int score)
	{
		if (rank> 0) 
		{
			if(rank >= LBData.dataRows.Length)
			{
				LBData.dataRows [LBData.dataRows.Length - 1].SetRankData(rank,name,score,true);
			}
			else
			LBData.dataRows [rank - 1].SetRankData(rank,name,score,true);
		}
	}
}
