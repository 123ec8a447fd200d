/*
 * Machine gun model: on enable it sets shot speed 0.1 and reload 6 and registers gun table entry
 * 6, its light, curves and level slot 5, with no shell particle.
 */
using UnityEngine;

public class MachineGun : GunProp
{
    private void OnEnable()
    {
        ShotSpeed = 0.1f;
        ReloadTime = 6;
        Gun.Instance.GetInfo(6, ShotSpeed, ReloadTime,
                GetClonePos(), GetAni(), GetGunFire());
        GetLight();
        SetXY();
        GetGunLevel(5);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
