/*
 * Base for weapon models. It finds the muzzle, flash, shell, light and grenade nodes under the
 * model's rig by fixed child paths and hands them, along with the inspector curves and the saved
 * level, to the shared Gun. Subclasses set their speeds and then call these helpers from OnEnable.
 */
using UnityEngine;
public class GunProp : MonoBehaviour
{
    //当前武器的射击速度
    public float ShotSpeed;

    //当前武器的装弹速度
    public float ReloadTime;

    //当前武器可以装载的子弹的数量
    public int BulletNum;

    //枪械身体的伤害
    public float BodyDamage;

    //枪械头部的伤害
    public float HeadDamage;

    //枪械的类型 
    public WeaponType weaponType; 

    //枪口位置
    public GameObject ClonePos;

    //当前枪械的动画状态
    public Animator Ani;

    //枪口火花
    public ParticleSystem GunFire;
    //弹壳
    public ParticleSystem CartRidge;
    //草霖
    public GameObject my_grenade;
    //曲线
    public AnimationCurve x;
    public AnimationCurve y;
    //灯光
    public Light Light;
    //枪械等级
    public int GunLevel;
    //加的子弹数
    public int BulletAdd;
    public int SecondHurt;
    //枪械节点路径
    const string path = "BSP_rig/BSP_rig_Gun/";


    //获得枪口位置
    public GameObject GetClonePos()
    {
        return transform.Find(path + "FIRESPOT").gameObject;
    }

    //获得当前枪械的动画器
    public Animator GetAni()
    {
        return transform.GetComponent<Animator>();
    }

    //获得枪口火花
    public ParticleSystem GetGunFire()
    {
        return transform.Find(path + "MuzzleFlashEffect").GetComponent<ParticleSystem>();
    }

    //获得弹壳
    public ParticleSystem GetCartRidge()
    {
        // Registers the shell particle with Gun and returns the same component, looking the node
        // up twice.
        Gun.Instance.GetCartridge(transform.Find(path + "ThrowShellParticle").GetComponent<ParticleSystem>());
        return transform.Find(path + "ThrowShellParticle").GetComponent<ParticleSystem>();
    }

    //获取当前草霖物体
    public GameObject GetGrenade()
    {
        // The grenade hangs under the right-hand bone rather than the gun node, so it uses its own
        // full path.
        Gun.Instance.GetGrenade(transform.Find("BSP_rig/BSP_rig_RightShoulder/BSP_rig_RightArm/BSP_rig_RightForeArm/BSP_rig_RightHand/Grenade").gameObject);
        return transform.Find("BSP_rig/BSP_rig_RightShoulder/BSP_rig_RightArm/BSP_rig_RightForeArm/BSP_rig_RightHand/Grenade").gameObject;
    }

    //灯光
    public Light GetLight()
    {
        Gun.Instance.GetLight(transform.Find(path + "Light").GetComponent<Light>());
        return transform.Find(path + "Light").GetComponent<Light>();
    }

    //曲线
    public void SetXY()
    {
        // Passes this model's inspector curves to Gun without copying them.
        Gun.Instance.GetXY(x, y);
    }
    //枪械等级
    public void GetGunLevel(int id)
    {
        // Forwards the level slot to Gun, which reads the saved level.
        Gun.Instance.GetGunLevel(id);
    }
}
