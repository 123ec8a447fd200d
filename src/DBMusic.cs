/// <summary>
/// The sounds, named as their clips: Resource.LoadEnemyObj parses the clip file names into
/// these. A zombie's attack, death and behit sounds are set in its ZombiesData row.
/// </summary>
public enum DBMusic
{
    // menus
    Click,
    ClickFail,
    Select,
    Buy,
    Equip,
    LevelUp,
    DropMoney,
    isCD,
    Write,
    // weapons and throwables
    LastShot,
    hit_rock,
    hit_wood,
    hit_metal,
    Grenade_Explosion,
    FlashBomb,
    FlameBomb,
    Cold,
    Fire,
    Bottle_Boom,
    // skills
    invincible,
    Double,
    Treat,
    // battle
    Alarm,
    Alarm2,
    FortBeHit,
    WallFall,
    Flame,
    CoinsBomb,
    headshot,
    boomhead,
    // Balance
    GameOver,
    lose,
    StarFall,
    // music (AudioMananger.BGMPlay)
    SelectBgm,
    BGM1,
    BGM2
}
