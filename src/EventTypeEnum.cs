/// <summary>
/// The events sent through EventCenter. The arguments each one carries are noted beside it.
/// </summary>
public enum EventTypeEnum
{
    // main menu
    SetStage,               //int: the mission chosen
    SetTitleText,           //string
    ShowMoney,
    OutSideCloseRed,        //int: 1 free, 2 daily free reward taken
    ShowSkillImage,         //Sprite, int, bool
    ShowMoneyPurchasePar,   //int

    // battle HUD
    ShowNowBullet,          //int
    ShowNowBulletString,    //string
    ShowTotalBullet,        //int
    ShowHp,                 //float
    ShowFortHp,             //float
    SetLimit,
    CloseButtonPanel,       //bool
    HelpCanvas,
    OpenHpSKill,
    AddReviveCoins,
    DieBugWeapon,

    // player and fort
    FortBeHit,              //float: damage
    PlayerBeHit,            //float: damage
    PlayerAddHp,            //float
    BeFarHitImage,
    SendCharactorInfo,
    ShotAwared,             //int, bool: headshot, int: money

    // zombies
    ZomAllDamage,           //float, bool
    ShowZombiesHitDamage,   //float, bool, Vector3
    ShowZombiesHp,          //ZombiesBasic, Vector3, float
    ShowZombiesHead,        //Vector3, float

    // ad rewards
    CallBackRevive,         //bool: false when by video
    BalanceDoubleReward,
    HPSkill
}
