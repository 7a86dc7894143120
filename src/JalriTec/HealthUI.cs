using UnityEngine;

namespace JalriTec
{
	/// <summary>
	/// Health bar over a character; scaleX (health / starting health) is applied to the bar's x scale.
	/// </summary>
	public class HealthUI : MonoBehaviour
	{
		public Transform bar;
		public float scaleX = 1f;

		void Update ()
		{
			Vector3 scale = bar.localScale;
			scale.x = scaleX;
			bar.localScale = scale;
		}
	}
}
