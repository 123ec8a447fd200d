/// <summary>
/// A zombie's tier. Help parses the letters of WaveDataStage.Level and BossLevel into these.
/// </summary>
public enum ZombiesLevel
{
    A,
    B,
    C,
    D
}
