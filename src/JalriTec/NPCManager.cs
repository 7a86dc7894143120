using System.Collections.Generic;
using UnityEngine;

namespace JalriTec
{
	/// <summary>
	/// Keeps the local player and the scene's bots.
	/// </summary>
	public class NPCManager : MonoBehaviour
	{
		public Player m_Player;
		public List<AiController> npcs = new List<AiController>();

		public void resetNPCScriptData()
		{
			npcs.Clear();
			foreach (GameObject npc in GameObject.FindGameObjectsWithTag("NPC"))
			{
				npcs.Add(npc.GetComponent<AiController>());
			}
		}
	}
}
