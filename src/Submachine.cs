/*
 * Submachine gun model: on enable it sets shot speed 0.06 and reload 2 and registers table entry
 * 4, light, shell, curves and level slot 3.
 */
using UnityEngine;

public class Submachine : GunProp {
    private SubmachineType submachineType;
    //枚举类型
    enum SubmachineType
    {
        _Mp5
    }
    private void OnEnable()
    {
        ShotSpeed = 0.06f;
        ReloadTime = 2;
        Gun.Instance.GetInfo(4, ShotSpeed, ReloadTime,
                GetClonePos(), GetAni(), GetGunFire());
        GetLight();
        GetCartRidge();
        SetXY();
        GetGunLevel(3);
    }
   
}
