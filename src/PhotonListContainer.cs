/*
 * Keeps the network views of all players and NPCs so the follow camera can be switched to one of
 * them by view ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotonListContainer : MonoBehaviour {
    public List<PhotonView> p_views;
    public SmoothFollow2 smoothFol;
    public Follow follow;
    public Sprite marker;
    void Start () {
        p_views = new List<PhotonView>();
    }

    void doRefreshing()
    {
        p_views.Clear();
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player"))
        {
            p_views.Add(go.GetComponent<PhotonView>());

        }

        foreach (GameObject npc in GameObject.FindGameObjectsWithTag("NPC"))
        {
            p_views.Add(npc.GetComponent<PhotonView>());
            npc.GetComponent<bl_MiniMapItem>().SetIcon(marker);
        }
    }

    /// <summary>
    /// Each call cancels any pending rebuild and schedules a new one 2 seconds later, so several
    /// calls close together rebuild the list once.
    /// </summary>
    public void refreshList()
    {
        CancelInvoke("doRefreshing");
        Invoke("doRefreshing", 2);
    }
    /// <summary>
    /// Returns "Null" when no view ID matches or the match has no PlayerController; if several
    /// match, the last one sets the target and the name.
    /// </summary>
    public string startSpectating(string p_viewId)
    {
        string name = "Null";
        for(int i=0;i<p_views.Count; i++)
        {
            if(p_views[i].viewID.ToString() == p_viewId)
            {
                smoothFol.target = p_views[i].gameObject.transform;
                PlayerController playerController = p_views[i].gameObject.GetComponent<PlayerController>();
                if(playerController)
                {
                    name = playerController.playerData.playerName;
                }
                
            }
            
        }
        return name;
    }
	
}
