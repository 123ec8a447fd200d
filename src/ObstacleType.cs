/// <summary>
/// Obstacle's kind. Nothing sets or reads it yet.
/// </summary>
public enum ObstacleType
{
}
