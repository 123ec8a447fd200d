using UnityEngine;

public partial class CrossBow : Gun
{
    CrossBow.CrossBowType crossBowType;
    // Use this for initialization
    void Start()
    {
        // The crossbow holds two bolts, fires every 2 seconds and reloads in 3 seconds.
        ShotSpeed = 2;//武器射击的时间间隔（秒）
        ReloadTime = 3f;//换弹的时间（秒）
        BulletNum = 2;//子弹的数量（单位：个）
        BodyDamage = 100f;

    }
}
