/*
 * Rifle model: on enable it sets shot speed 0.08 and reload 1.5, then registers gun table entry 2
 * together with its shell particle, light, curves and level slot 1 with Gun. RifleType lists named
 * variants, grouped by the comments above them.
 */
using UnityEngine;
public class Rifle : GunProp
{
    private RifleType rifleType;

    //枚举类型
    enum RifleType
    {
        //萌新
        _104B100E,
        //练级
        _104B100E0,
        //熟悉

        _104B100E1,
        _104B100E12,
        _104B100E13,
        _104B100E14,

        //专属
        _104B100E2,
        _104B100E3,
        _104B100E4,
        _104B100E5,
        
        //更衣室
        _slz,
        _zfl, 
    }

    private void OnEnable()
    {
        ShotSpeed = 0.08f;
        ReloadTime = 1.5f;
       
        Gun.Instance.GetInfo(2, ShotSpeed, ReloadTime,
                GetClonePos(),GetAni(), GetGunFire());
        GetCartRidge();
        GetLight();
        SetXY();
        GetGunLevel(1);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
