using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the PhotonViews of "Player" and "NPC" objects so the camera can spectate them.
/// </summary>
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
        // Rebuilt from scratch each time. Every NPC object needs a bl_MiniMapItem.
        p_views.Clear();
        GameObject[] gm = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject go in gm)
        {
            PhotonView pv = go.GetComponent<PhotonView>();
            p_views.Add(pv);

        }

        GameObject[] gmNPC = GameObject.FindGameObjectsWithTag("NPC");
        foreach (GameObject go1 in gmNPC)
        {
            PhotonView pv = go1.GetComponent<PhotonView>();
            p_views.Add(pv);
            go1.GetComponent<bl_MiniMapItem>().SetIcon(marker);
        }
    }

    public void refreshList()
    {
        // Cancelling first means repeated calls within 2 seconds give one rebuild, 2 seconds after
        // the last call.
        CancelInvoke("doRefreshing");
        Invoke("doRefreshing", 2);
    }
    /// <summary>
    /// Compares viewID as a string. It returns "Null" when nothing matches or the match has no
    /// PlayerController.
    /// </summary>
    public string startSpectating(string p_viewId)
    {
        string name = "Null";
        for(int i=0;i<p_views.Count; i++)
        {
            if(p_views[i].viewID.ToString() == p_viewId)
            {
                smoothFol.target = p_views[i].gameObject.transform;
                PlayerController p = p_views[i].gameObject.GetComponent<PlayerController>();
                if(p)
                {
                    name = p.playerData.playerName;
                }
                
            }
            
        }
        return name;
    }
	
}
