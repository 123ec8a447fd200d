/*
 * Pistol model: on enable it registers gun table entry 1 with shot speed 0.3, reload 1.1, shell,
 * curves, light and level slot 0.
 */
using UnityEngine;

public class Pistol : GunProp
{
    //手枪
    private void OnEnable()
    {
        ShotSpeed = 0.3f;
        ReloadTime = 1.1f;
        Gun.Instance.GetInfo(1, ShotSpeed, ReloadTime,
                GetClonePos(), GetAni(), GetGunFire());
        GetCartRidge();
        SetXY();
        GetLight();
        GetGunLevel(0);
    }

}
