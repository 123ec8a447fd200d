/*
 * Shotgun model: on enable it sets shot speed 0.6 and reload 0.8 and registers table entry 3,
 * light, shell, curves and level slot 2.
 */
using UnityEngine;

public class Shotgun : GunProp
{

    private void OnEnable()
    {
        ShotSpeed = 0.6f;
        ReloadTime = 0.8f;
        Gun.Instance.GetInfo(3, ShotSpeed, ReloadTime,
                GetClonePos(), GetAni(), GetGunFire());
        GetLight();
        GetCartRidge();
        SetXY();
        GetGunLevel(2);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
