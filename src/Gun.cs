/*
 * Holds the stats and scene references of the weapon currently in use, as one shared component
 * reached through Instance. Weapon models push data in through the Get* setters when they are
 * enabled. GetInfo takes damage, clip size, weapon type, bullet add and second hurt from the gun
 * table by id, while shot speed and reload time come from the caller. Awake also keeps the object
 * across scene loads and sets the target frame rate to 60.
 */
using UnityEngine;
public class Gun : MonoBehaviour
{
    private static Gun instance;
    private AudioClip audioClip;

    public static Gun Instance
    {
        get
        {
            if (instance == null)
            {
                // With no instance yet, a new GameObject is made with this component; its Awake
                // runs during AddComponent and sets instance as well.
                instance = new GameObject(typeof(Gun).Name).AddComponent<Gun>();
            }
            return instance;
        }
    }

    public GunData gunData;

    //当前武器的射击速度
    public float ShotSpeed;

    //当前武器的装弹速度
    public float ReloadTime;

    //当前武器可以装载的子弹的数量
    public int BulletNum;
    //枪械的伤害
    public float BodyDamage;

    //枪械的类型 
    public WeaponType weaponType;

    //枪口位置
    public GameObject ClonePos;

    //当前枪械的动画状态
    public Animator Ani;

    //枪口火花
    public ParticleSystem GunFire;

    //弹壳
    public ParticleSystem Cartridge;

    //当前被绑定的草霖物体
    public GameObject Grenade;

    public GameObject FlashBomb;
    public GameObject FireBomb;
    public GameObject SmokeBomb;
    //灯光
    public Light MyLight;
    //枪械等级
    public int GunLevel;
    //加的子弹数
    public int BulletAdd;
    public int SecondHurt;
    //曲线
    public AnimationCurve x;
    public AnimationCurve y;

    private void Awake()
    {
        // Whichever Gun wakes last becomes the shared instance.
        instance = this;
        DontDestroyOnLoad(this);
        Debug.LogError("?>>>>.kjklj");
        Application.targetFrameRate =60;
    }

    //提供者获取信息
    public void GetInfo(int id, float shootspeed, float reloadtime,
       GameObject clonepos, Animator animator, ParticleSystem gunfire)
    {
        gunData = new GunData();
        gunData = GunDataManager.GetGunInfo(id);
        ShotSpeed = shootspeed;
        ReloadTime = reloadtime;
        // The clip size comes from the table entry; ShotSpeed and ReloadTime above keep the
        // caller's values, not table values.
        BulletNum = gunData.Clipsize;
        BodyDamage = gunData.Damage;
        weaponType = gunData.WeaponType;
        ClonePos = clonepos;
        Ani = animator;
        GunFire = gunfire;
        BulletAdd = gunData.BulletAdd;
        SecondHurt = gunData.SecondHurt;
    }

    public void GetGrenade(GameObject grenade)
    {
        Grenade = grenade;
    }
    public void GetFlashbomb(GameObject flashbomb)
    {
        FlashBomb = flashbomb;
    }
    public void GetFireBomb(GameObject firebomb)
    {
        FireBomb = firebomb;
    }
    public void GetSmokeBomb(GameObject smokeBomb)
    {
        SmokeBomb = smokeBomb;
    }
    //获取曲线
    public void GetXY(AnimationCurve x1, AnimationCurve y1)
    {
        x = x1;
        y = y1;
    }

  
    //克隆方法
    public GameObject InstantiateObjToParent(GameObject origin, Transform parent, Vector3 vector)
    {
        // Instantiate keeps world values and SetParent keeps the world pose, then position is set
        // to vector and rotation and scale are copied from origin's local values, so the clone
        // sits under parent as origin sits under its own parent.
        GameObject obj = GameObject.Instantiate(origin);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = vector;
        obj.transform.localEulerAngles = origin.transform.localEulerAngles;
        obj.transform.localScale = origin.transform.localScale;
        return obj;
    }

    //获取灯光
    public Light GetLight(Light light)
    {
        MyLight = light;
        // Returns the light it was given, so a caller can store and use it in one step.
        return light;
    }

    public void GetCartridge(ParticleSystem par)
    {
        Cartridge = par;
    }

    //获取枪械等级
    public void GetGunLevel(int id)
    {
        // id indexes the saved weapon level list; the weapon models pass 0 for the pistol up to 5
        // for the machine gun.
        GunLevel =  SaveManangr.Get.PlayerInfo.WeaponLevelList[id];
    }

}
