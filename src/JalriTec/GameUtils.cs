using UnityEngine;

namespace JalriTec
{
	public static class GameUtils
	{
		/// <summary>
		/// Takes the damage off health, which may go to 0 or below.
		/// </summary>
		public static void CalculateDamage(Stats stats, float damage)
		{
			stats.health -= Mathf.RoundToInt(damage);
		}

		public static void EnemyBulletDamage(Stats stats, float damage)
		{
			CalculateDamage(stats, damage);
		}

		/// <summary>
		/// Adds health, up to 100.
		/// </summary>
		public static void IncreaseHealth(Stats stats, float health)
		{
			stats.health = Mathf.Min(100, stats.health + Mathf.RoundToInt(health));
		}
	}
}
