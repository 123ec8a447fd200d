/*
 * Sniper model: on enable it sets shot speed 2 and reload 3.5 and registers table entry 5, its
 * light, curves and level slot 4 with Gun, with no shell particle.
 */
using UnityEngine;

public class Sniper : GunProp
{
    private SniperType sniperType;

    //枚举类型
    enum SniperType
    {
        _98K,
    }

    private void OnEnable()
    {
        ShotSpeed = 2f;
        ReloadTime = 3.5f;
        Gun.Instance.GetInfo(5, ShotSpeed, ReloadTime,
                GetClonePos(), GetAni(), GetGunFire());
        GetLight();
        SetXY();
        GetGunLevel(4);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
