using UnityEngine;
public partial class Bow : Gun
{
    Bow.BowType bowType;
    // Use this for initialization
    void Start()
    {
        // A bow fires one arrow, then waits 3 seconds to reload.
        ShotSpeed = 3;//武器射击的时间间隔（秒）
        ReloadTime = 3f;//换弹的时间（秒）
        BulletNum = 1;//子弹的数量（单位：个）
        BodyDamage = 100f;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
