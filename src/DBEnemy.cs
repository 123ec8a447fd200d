/// <summary>
/// The zombie kinds, one zombie view each. The view file names parse into these names
/// (Resource.LoadEnemyObj, Help.ToEnum). The int value is the pool id
/// (ZombiesResourcesPool.Buffer warms up (int)DBEnemy), and the level data names zombies by
/// ZombiesData.ID, so the ZombiesData row of a kind must have ID equal to its value.
/// Values start at 1, because Help treats id 0 as "not found".
/// </summary>
public enum DBEnemy
{
    Walker = 1,
    Runner = 2,
    Ranged = 3,
    Bomber = 4,
    Dasher = 5,
    Armored = 6,
    Reviver = 7,
    Boss = 8
}
