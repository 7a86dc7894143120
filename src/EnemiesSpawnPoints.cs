/// <summary>
/// Spawn points of the progressive levels' enemies.
/// </summary>
public class EnemiesSpawnPoints : PlanPoints
{
}
