using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Colorful;
using Facebook.Unity;

/// <summary>
/// Holds one scene-wide player; Awake stores each new component in the static field, so Instance
/// returns the most recently awakened one and is null before any Awake has run.
/// </summary>
public class CharacterControllerr : MonoBehaviour {
    private static CharacterControllerr instance;
    public static CharacterControllerr Instance
    {
        get
        {
            return instance;
        }
    }

    //动画管理组件
    public Animator ani;
    //动作状态
    public Status status;
    //开枪监控
    public bool IsFire;
    /// <summary>
    /// Seconds since the last shot; a shot may fire only once this reaches ShotSpeed, and Update
    /// stops adding time after that point. Starting at 3 lets the first shot fire at once whenever
    /// ShotSpeed is 3 seconds or less.
    /// </summary>
    private float waitTime = 3f;

    //枪械管理类
    private Gun NowGun;
    /// <summary>
    /// Minimum seconds between shots, copied from the current gun in GetGunInfo and compared with
    /// waitTime by SingleFire, ComputeIsfire and Update.
    /// </summary>
    private float ShotSpeed;
    //身体伤害--用作奖杯击杀
    private float BodyDamage;
    /// <summary>
    /// Set in Start from the stage's LevelHp; every fort health ratio sent to the UI and to
    /// BeHitObjEffect divides by it.
    /// </summary>
    public float MaxFortHp;
    /// <summary>
    /// Player Hp at start, used by BeHit as the denominator of the ratio broadcast with ShowHp.
    /// </summary>
    private float MaxHp;
    private float m_MaxHp;
    /// <summary>
    /// Rounds left in the magazine; it is lowered per shot only while infinite ammo is off, and
    /// refilled by GetGunInfo or ReloadComplete.
    /// </summary>
    public int nowbullet;
    //枪口位置，枪口与相机方向一致
    public GameObject FirePoint;
    //子弹管理
    public GameObject Bullet;
    //子弹集合
    public GameObject BulletPool;
    //瞄准UI
    public GameObject TargetCanvas;
    //UI摄像机
    public GameObject targetCanvasCamera;
    //弹孔效果的三种不同材质表现
    public ParticleSystem EarthBulletHole;
    public ParticleSystem IronBulletHole;
    public ParticleSystem WoodenBulletHole;
    public ParticleSystem BulletTrailPar;
    public ParticleSystem ZombieBloodBoomPar;
    /// <summary>
    /// Templates found under the right hand of weaponList[0] in Start; Grenade picks one and
    /// waitToThrowGrenade copies it into the current weapon's hand.
    /// </summary>
    private GameObject GrenadeOrigin;
    private GameObject SmokeBombOrigin;
    private GameObject FireBombOrigin;
    private GameObject FlashBombOrigin;

    /// <summary>
    /// Children of the FPCamera in child order; a weapon id n is stored at index n - 1, so ids
    /// start at 1 and must not exceed the child count.
    /// </summary>
    private List<GameObject> weaponList = new List<GameObject>();
    //第一人称摄像机
    public Camera FpsCamera;
    //鼠标位置变化坐标
    public Vector3 mousepos;
    //X,Y相应的曲线设置 控制 左右----上下位移
    private AnimationCurve x;
    private AnimationCurve y;

    /// <summary>
    /// Weapon object currently shown, set at the end of GetGunInfo; CameraShake rolls it and
    /// waitToThrowGrenade parents thrown items to its hand bone.
    /// </summary>
    private GameObject NowWeapon;

    //子弹射线的数量，若射击接受射线--修改该参数
    private int RayBulletNum;

    //右上方简易镜位置管理
    public GameObject TargetCamera;
    /// <summary>
    /// Full-screen image that BeFarHit shows in white and fades out over one second.
    /// </summary>
    public UnityEngine.UI.Image FarBeHitImage;
    //爆炸特效
    public ParticleSystem BoomParticle;
    public ParticleSystem FireParticle;
    public ParticleSystem ColdParticle;
    public ParticleSystem FireBombParticle;
    public ParticleSystem InvinParticle;
    //爆炸坐标
    public GameObject Airraids;
    public Transform Boompoint;
    /// <summary>
    /// Filled from Boompoint's children in Start; waitToAirBoom spawns one explosion at each of
    /// them in list order.
    /// </summary>
    public List<Transform> BoomPoints = new List<Transform>();
    //靠近要塞被攻击
    public ParticleSystem BeHitParticle;

    //开场动画--镜头管理
    public GameObject MoveCamera;
    /// <summary>
    /// Becomes true when the three-second opening camera move ends and the first-person camera
    /// takes over.
    /// </summary>
    public bool MoveComplete;
    //子弹变成慢动作物体所绑定的摄像机
    public Camera SlowCamera;


    //---------------------------------------------------*******************--------------------------------------

    private DamageData DamageData;
    /// <summary>
    /// Anchor at the muzzle; CloneBullet places each new bullet at its origin before moving the
    /// bullet under BulletPool.
    /// </summary>
    private GameObject CloneObj;
    private Vector3 vec_ClonePos;
    /// <summary>
    /// True while aimed in; it picks the zoomed branch of CameraShake and the 40 rather than 50
    /// field of view after each shot.
    /// </summary>
    private bool IsZoom;
    private WeaponType weaponType;
    private ParticleSystem GunFire;
    private ParticleSystem Cartridge;
    private GameObject ThrowItem;
    /// <summary>
    /// Gun light color read in GetGunInfo just before any double-fire recolor; restored when double
    /// fire ends or when a swap happens while the light is blue.
    /// </summary>
    private Color lightOriginColor;
    private TrailRenderer bulletTrail;
    private Light gunLight;
    private int gunLevel;
    private int bulletAdd;
    private float reloadTime;
    private int secondHurt;
    private int totalBullet;
    private bool isGunFire;
    /// <summary>
    /// Position on the recoil curves x and y during continuous fire; it grows per shot in
    /// SetRayCast and is reset to 0 by a single shot, a reload or a weapon change.
    /// </summary>
    private float time;

    //攻击动作，抖动相关管理
    private int TotalZombieCount;
    /// <summary>
    /// This group is written only by SetGunProp from the per-weapon table in GetGunInfo, and read
    /// by CameraShake, SetTargetMove and the kick code.
    /// </summary>
    private float ShakeTime;
    private float xcode;
    private float ycode;
    private float xadd;
    private float yadd;
    private float targetA;
    private float targetB;
    private float targetC;
    /// <summary>
    /// Pitch added to this transform on each kick; every value in the weapon table is negative,
    /// which tilts the view upward in Unity's rotation convention.
    /// </summary>
    private float Ymove;
    private float TargetMoveIndex;
    private float WeaponShakeIndex;
    /// <summary>
    /// Part of the last kick already undone by waitToRecoverTweenMove; the next kick adds this
    /// instead of the full Ymove, so the view returns to one kick's height instead of stacking.
    /// </summary>
    private float YRealMove;
    //瞄准镜晃动变化Tween
    private Transform[] TargetObj = new Transform[4];
    private Vector3[] TargetObjPos = new Vector3[4];
    /// <summary>
    /// Working shake values; SetGunProp and CameraStopShake reset them to targetA, targetB and
    /// targetC, and CameraShake nudges them per shot.
    /// </summary>
    private float a = 0.2f;
    private float b = 39.5f;
    private float c = 49.75f;
    private Tween[] TargetMoveTween = new Tween[4];
    private Tween tween;
    /// <summary>
    /// Current BoomShake tween, killed before a new shake starts so two shakes never stack on the
    /// camera.
    /// </summary>
    private Tween tweenBoom;
    //死亡灰度化渐变管理脚本
    private Colorful.Grayscale deathEffect;
    /// <summary>
    /// Lens distortion turned on by the infinite-ammo skill and off again in waitSkillRecover.
    /// </summary>
    private Colorful.LensDistortionBlur infiniteEffect;
    /// <summary>
    /// Shared raycast results: hit is written both by Update's aiming ray and by ShootRay, and
    /// CloneGameobject reads hit.normal and hit.transform later, when a bullet tween ends, so it
    /// uses whichever raycast ran last.
    /// </summary>
    private Ray ray;
    private RaycastHit hit;
    /// <summary>
    /// Surface of the latest non-zombie hit, set in ShootRay and read when the bullet lands to
    /// choose the pooled hole effect and its sound.
    /// </summary>
    private string HoleName;
    private string NowTag;
    /// <summary>
    /// Latest hit point; passed to SlowCameraMove and, after the damage delay, to the zombie's Hit.
    /// </summary>
    private Vector3 pointer;

    /// <summary>
    /// Local position, under the parent of BeHitObj[0], where the fort death fire is placed.
    /// </summary>
    private Vector3 DeathFirePoint = new Vector3(-978, 177f, 395f);

    //玩家属性
    public PlayerData playerdata;
    private WaveDataStage WaveDataStage;

    /// <summary>
    /// True from the moment SetHitInfo sees a blow that will kill the last zombie until the slow
    /// bullet lands; while set, waitToSetDamage holds damage back and CloneBullet takes its
    /// slow-motion branch.
    /// </summary>
    private bool SlowPath;
    /// <summary>
    /// Travel time of the latest bullet: distance / 2400, clamped to 0.02–0.1 seconds.
    /// </summary>
    private float flyTime;
    /// <summary>
    /// Set once the finishing slow-motion bullet is fired; after that CloneBullet and CanFire
    /// return at once.
    /// </summary>
    private bool isSlow = false;
    private GameObject Hole;
    /// <summary>
    /// Field-of-view tween owned by SetZoomDepth, which kills a running one before starting the
    /// next.
    /// </summary>
    private DG.Tweening.Tween ZoomDepth;
    /// <summary>
    /// Filled in Start with every layer except "Enemy"; all raycasts here use it.
    /// </summary>
    private int layerMask;
    //射线数组
    private Ray[] rays = new Ray[8];

    /// <summary>
    /// Which NeedRateBulletNum slot GetGunInfo restores after a swap: 1 for the sub weapon, 0 for
    /// the main one.
    /// </summary>
    private int gunSlot;
    private GameObject NewItem;
    //-------------------------------
    private int down = 0;
    private int forw = 0;

    //----------------无敌技能开关-----------------
    private bool IAmInvincible;
    private bool IAmBulletInfinite;
    private bool IAmFireDouble;
    private bool IAmMoneyDouble;
    /// <summary>
    /// Result of the latest ShootRay; false makes the landing bullet spawn an impact hole.
    /// </summary>
    private bool isZombie = true;

    /// <summary>
    /// Saved main weapon id; MainWeaponId is the id in hand and flips between it and SubWeaponId on
    /// each swap. A SubWeaponId of 0 makes Exchange do nothing.
    /// </summary>
    private int RealMainWeaponId;
    private int MainWeaponId;
    private int SubWeaponId;

    /// <summary>
    /// Saved ammo per slot, index 0 for the main weapon and 1 for the sub weapon, written when that
    /// weapon is swapped out.
    /// </summary>
    private int[] NeedRateBulletNum = new int[2] { -1, -1 }; //默认-1

    /// <summary>
    /// Run totals gathered by SetShotAwared and copied into MediumManager by SendCharactorInfo;
    /// shotDieCount also drives the last-zombie check.
    /// </summary>
    public int shotAwared;
    public int headCount;
    public int shotDieCount;
    public int AweredMoney;

    /// <summary>
    /// Eight pellet offsets from GetRandomVec, one per shotgun ray.
    /// </summary>
    private Vector3[] ShotGunBulletVectors = new Vector3[8];

    private Color fireOriginColor = new Color(1f, 0.7098039f, 0.4784314f, 1f);
    private Color BlueColor = new Color(0f, 0.2196079f, 0.8f);
    private Color YellowTrail = new Color(1f, 0.7843137f, 0f);
    private Color BlueTrail = new Color(0f, 0.2352941f, 1);
    private Vector3 y180 = new Vector3(0,180f,0);

    /// <summary>
    /// Set when fort health first reaches 0 and cleared by Revive; Update and the fire, reload,
    /// zoom and swap methods return at once while it is set.
    /// </summary>
    private bool Death;
    private ParticleSystem deathFire;
    /// <summary>
    /// Latch so the low-fort-health skill opens only once; FortBeHit sets it and OnDestroy clears
    /// it.
    /// </summary>
    private bool super;
    private Tween deathEffectTween;
    private Tween doFpsRotate;
    private Tween doNowWeaponRotate;
    private Tween FieldofView;
    private Tween recoverTween;
    /// <summary>
    /// Guard checked by waitToRecoverTweenMove; CameraStopShake resets it to 0 right before
    /// starting that coroutine.
    /// </summary>
    private int rectime;
    /// <summary>
    /// Set when recoil recovery starts; CanFire adds a vertical kick only while it is set, then
    /// clears it.
    /// </summary>
    private bool FireMore;
    private ZombiesBasic m_ZombiesBasic;
    /// <summary>
    /// Flips between 1 and -1 on every CameraShake call, so consecutive shots roll the camera in
    /// opposite directions.
    /// </summary>
    private int index = 1;


    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Builds the weapon list, loads saved weapon ids, player and stage data, activates the main
    /// weapon before GetGunInfo reads Gun.Instance, caches crosshair pieces, explosion points and
    /// throwable templates, registers listeners and plays the opening camera move.
    /// </summary>
    void Start()
    {

        status = Status.idle;
        // The child named "FPCamera" must exist; every weapon and the image effects are found
        // under it or on it.
        FpsCamera = transform.Find("FPCamera").GetComponent<Camera>();
        for (int i = 0; i < FpsCamera.transform.childCount; i++)
        {
            weaponList.Add(FpsCamera.transform.GetChild(i).gameObject);
        }
        RealMainWeaponId = SaveManangr.Get.PlayerInfo.mainWeapon;
        MainWeaponId = RealMainWeaponId;
        SubWeaponId = SaveManangr.Get.PlayerInfo.subWeapon;
        playerdata = Clone.DeepCopy(PlayerDataManager.GetPlayerInfo());
        // Picks the wave whose ID equals the wave chosen in MediumManager; its LevelHp becomes the
        // fort's full health below.
        WaveDataStage = Clone.DeepCopy(MyGame.m_waveDatas.Find(f => f.ID == MonoSingleton<MediumManager>.Instance.SelectWave));

        //主武器激活
        weaponList[RealMainWeaponId - 1].SetActive(true);
        GetGunInfo();

        bulletTrail = Bullet.GetComponent<TrailRenderer>();
        if (ReadWave._readWave != null)
        {
            TotalZombieCount = ReadWave._readWave.GetEnemyCount;
        }

        MaxHp = playerdata.Hp;
        //要塞的血量
        playerdata.FortHp = MaxFortHp = this.WaveDataStage.LevelHp;

        // Example: if "Enemy" were layer 8, the first line sets only bit 8 and the second flips
        // that to every bit except bit 8.
        layerMask = 1 << LayerMask.NameToLayer("Enemy");
        layerMask = ~layerMask;

        // TargetCanvas needs at least four children; their order fixes which piece SetTargetMove
        // pushes left, right, up or down.
        for (int m = 0; m < TargetObj.Length; m++)
        {
            TargetObj[m] = TargetCanvas.transform.GetChild(m);
            TargetObjPos[m] = TargetObj[m].transform.localPosition;
        }

        for (int i = 0; i < Boompoint.childCount; i++)
        {
            BoomPoints.Add(Boompoint.GetChild(i));
        }
        //绑定手雷的相关信息--用于实例化的源文件
        GrenadeOrigin = weaponList[0].transform.Find("BSP_rig/BSP_rig_RightShoulder/BSP_rig_RightArm/BSP_rig_RightForeArm/BSP_rig_RightHand/Grenade").gameObject;
        SmokeBombOrigin = weaponList[0].transform.Find("BSP_rig/BSP_rig_RightShoulder/BSP_rig_RightArm/BSP_rig_RightForeArm/BSP_rig_RightHand/冷气弹").gameObject;
        FlashBombOrigin = weaponList[0].transform.Find("BSP_rig/BSP_rig_RightShoulder/BSP_rig_RightArm/BSP_rig_RightForeArm/BSP_rig_RightHand/闪光弹").gameObject;
        FireBombOrigin = weaponList[0].transform.Find("BSP_rig/BSP_rig_RightShoulder/BSP_rig_RightArm/BSP_rig_RightForeArm/BSP_rig_RightHand/燃烧弹").gameObject;
        // Both image effects must be on the first-person camera; death and infinite ammo turn them
        // on and off.
        deathEffect = FpsCamera.GetComponent<Colorful.Grayscale>();
        infiniteEffect = FpsCamera.GetComponent<Colorful.LensDistortionBlur>();
        // Six listeners; OnDestroy removes the same six with the same generic signatures.
        EventCenter.AddListener<float>(EventTypeEnum.FortBeHit, FortBeHit);
        EventCenter.AddListener<float>(EventTypeEnum.PlayerBeHit, BeHit);
        EventCenter.AddListener<float>(EventTypeEnum.PlayerAddHp, AddHp);
        EventCenter.AddListener<int,bool,int>(EventTypeEnum.ShotAwared,SetShotAwared);
        EventCenter.AddListener(EventTypeEnum.BeFarHitImage,BeFarHit);
        EventCenter.AddListener(EventTypeEnum.SendCharactorInfo, SendCharactorInfo);

        // The scope camera stays hidden until the opening move is over.
        TargetCamera.gameObject.SetActive(false);
        // Both tweens run three seconds with the same easing; only the rotate tween's completion
        // switches to the first-person camera.
        MoveCamera.transform.DOLocalMoveY(0.255f, 3).SetEase(Ease.OutCirc);
        MoveCamera.transform.DOLocalRotate(Vector3.zero, 3, RotateMode.Fast).SetEase(Ease.OutCirc).OnComplete(() =>
        {
            MoveCamera.SetActive(false);
            FpsCamera.enabled = true;
            MoveComplete = true;
            TargetCamera.gameObject.SetActive(true);
        });
    }



    /// <summary>
    /// Removes each listener added in Start; the type arguments must match the registration for
    /// EventCenter to find it.
    /// </summary>
    private void OnDestroy()
    {
        EventCenter.RemoveListener<float>(EventTypeEnum.FortBeHit, FortBeHit);
        EventCenter.RemoveListener<float>(EventTypeEnum.PlayerBeHit, BeHit);
        EventCenter.RemoveListener<float>(EventTypeEnum.PlayerAddHp, AddHp);
        EventCenter.RemoveListener(EventTypeEnum.BeFarHitImage, BeFarHit);
        EventCenter.RemoveListener(EventTypeEnum.SendCharactorInfo, SendCharactorInfo);
        EventCenter.RemoveListener<int, bool, int>(EventTypeEnum.ShotAwared, SetShotAwared);
        super = false;
    }

    //解决死亡复活武器还原问题
    public void BugCutWeapon()
    {
        // This deactivates the weapon that is currently shown, which may be the sub weapon, and
        // then reactivates the saved main weapon and makes it the one in hand.
        weaponList[MainWeaponId-1].SetActive(false);
        RealMainWeaponId = SaveManangr.Get.PlayerInfo.mainWeapon;
        MainWeaponId = RealMainWeaponId;
        weaponList[RealMainWeaponId - 1].SetActive(true);
        EventCenter.Broadcast(EventTypeEnum.CallBackRevive, false);
        // The default slot of 2 gives the restored main weapon a full magazine.
        GetGunInfo();
    }

    /// <summary>
    /// Copies the current gun's stats from Gun.Instance into fields, then sets the magazine, damage
    /// per hit, bullet UI and recoil values; Start, the revive path and each swap call it after
    /// activating the weapon to use.
    /// </summary>
    private void GetGunInfo(int slot=2)
    {
        NowGun = Gun.Instance;
        ani = NowGun.Ani;
        ShotSpeed = NowGun.ShotSpeed;
        
        CloneObj = NowGun.ClonePos;
        weaponType = NowGun.weaponType;
        GunFire = NowGun.GunFire;
        
        gunLight = NowGun.MyLight;
        lightOriginColor = gunLight.color;
        // If double fire is running when a weapon comes out, the new gun's light and muzzle
        // particle turn blue too.
        if (IAmFireDouble)
        {
            if (gunLight.color != BlueColor)
            {
                gunLight.color = BlueColor;
                GunFire.startColor = BlueColor;
            }
        }
        Cartridge = NowGun.Cartridge;
        gunLevel = NowGun.GunLevel;
        bulletAdd = NowGun.BulletAdd;
        reloadTime = NowGun.ReloadTime;
        secondHurt = NowGun.SecondHurt;
        // Magazine size is BulletNum + BulletAdd * GunLevel. With slot == 2 (the default) the
        // magazine is full; with 0 or 1 the count saved in NeedRateBulletNum for that slot is
        // restored, and -1 in a slot means it was never saved, so the magazine is full then too.
        nowbullet = slot==2? bulletAdd * gunLevel + NowGun.BulletNum: NeedRateBulletNum[slot] == -1? bulletAdd * gunLevel + NowGun.BulletNum : NeedRateBulletNum[slot];
        //身体的伤害值 = （每一个子弹的射速+换弹时间） * 子弹的一秒伤害 / 装弹数
        BodyDamage = ((bulletAdd * gunLevel + NowGun.BulletNum)*ShotSpeed+ reloadTime) * (secondHurt + gunLevel) /(bulletAdd * gunLevel + NowGun.BulletNum);
        // Example: BulletNum 10, BulletAdd 2 and GunLevel 3 give a magazine of 16; with ShotSpeed
        // 0.1, reloadTime 2 and SecondHurt 5, BodyDamage = (16 × 0.1 + 2) × (5 + 3) / 16 = 1.8.
        totalBullet= bulletAdd * gunLevel + NowGun.BulletNum;
        EventCenter.Broadcast(EventTypeEnum.ShowNowBullet, nowbullet);
        EventCenter.Broadcast(EventTypeEnum.ShowTotalBullet, bulletAdd * gunLevel + NowGun.BulletNum);

        // Recoil curves sampled by continuous fire in SetRayCast.
        x = NowGun.x;
        y = NowGun.y;
        time = 0;
        //获取伤害属性
        DamageData = new DamageData();
        DamageData = Clone.DeepCopy(DamageDataManager.GetDamageInfo(weaponType));

        // Weapon ids 2 and 4 get a small extra pitch on top of the 180 degree turn; other ids get
        // only the turn.
        weaponList[MainWeaponId - 1].transform.localEulerAngles = MainWeaponId==2? y180+new Vector3(-0.9f, 0, 0) : MainWeaponId==4? y180 + new Vector3(0.8f, 0, 0) : y180;
        NowWeapon = weaponList[MainWeaponId - 1];

        // Shotguns cast eight rays, other weapons one; SetRayCast also has a mode 2 that CanFire
        // uses regardless of this value.
        RayBulletNum = weaponType == WeaponType.Shotgun?8:1;

        // The spread is drawn once per weapon load, so every blast uses the same pattern until the
        // next GetGunInfo; dividing by 8 makes a blast with all pellets on one part worth one full
        // body shot.
        if (RayBulletNum == 8)
        {
            GetRandomVec();
            BodyDamage /= 8;
        }

        mousepos = Vector3.zero;
        // Argument order is shake time, xcode, ycode, targetA, targetB, targetC, TargetMoveIndex,
        // Ymove, WeaponShakeIndex; a weapon type not listed keeps the previous weapon's values.
        switch (weaponType)
        {
            case WeaponType.Pistol:
                SetGunProp(0.2f, 1f, 1f, 0.5f, 39f, 49.5f,13f,-0.5f,0.5f);
                break;
            case WeaponType.Rifle:
                SetGunProp(0.1f, 0.3f, 0.4f, 0.5f, 39.5f, 49.5f,10f,-0.5f,0.4f);
                break;
            case WeaponType.Shotgun:
                SetGunProp(0.3f, 1f, 1f, 10f, 39f, 49.5f,15f, -0.8f, 5);
                break;
            case WeaponType.Submachine:
                SetGunProp(0.1f, 0.2f, 0.5f, 0.5f, 39.5f, 49.5f,12f, -0.6f, 0.2f);
                break;
            case WeaponType.Sniper:
                SetGunProp(0.4f, 1f, 1f, 10f, 39f, 49.5f,16f, -1.2f, 3);
                break;
            case WeaponType.Machinegun:
                SetGunProp(0.1f, 0.5f, 0.4f, 0.5f, 39.5f, 49.5f,15f, -0.6f, 0.4f);
                break;
            default:
                break;
    }

    }

    /// <summary>
    /// Stores one weapon's recoil profile and also resets a, b and c, so the first shot with the
    /// new weapon starts from that weapon's baseline.
    /// </summary>
    void SetGunProp(
        float shaketime, float xc,
         float yc, float ta,
         float tb, float tc,
         float tmi, float ym, float wsi)
    {
        ShakeTime = shaketime;
        xcode = xc;
        ycode = yc;
        targetA = ta;
        targetB = tb;
        targetC = tc;
        TargetMoveIndex = tmi;
        Ymove = ym;
        WeaponShakeIndex = wsi;
        a = targetA;
        b = targetB;
        c = targetC;
    }


    /// <summary>
    /// Each frame while alive, casts a ray from the muzzle so the aimed zombie shows its health,
    /// and advances the fire cooldown; waitTime may pass ShotSpeed by one frame's time before it
    /// stops growing.
    /// </summary>
    void Update()
    {
        if (Death)
        {
            return;
        }
        if (Physics.Raycast(new Ray(FirePoint.transform.position, FirePoint.transform.forward), out hit, Mathf.Infinity, layerMask))
        {
            ShowZombiesHP(hit);
        }

        if (waitTime < ShotSpeed)
        {
            waitTime += Time.deltaTime;
        }
    }


    /// <summary>
    /// Each offset has x and y in [-0.03, 0.03]; added to the unit forward vector, 0.03 tilts a
    /// pellet about 1.7 degrees, and a corner offset about 2.4 degrees.
    /// </summary>
    private void GetRandomVec()
    {
        float x = 0;
        float y = 0;
        for (int i = 0; i < ShotGunBulletVectors.Length; i++)
        {
            x = Random.Range(-0.03f, 0.03f);
            y = Random.Range(-0.03f, 0.03f);
            ShotGunBulletVectors[i] = (new Vector3(x,y,0));
        }
    }

    void ComputeStatus()
    {
        switch (status)
        {
            case Status.idle:
                break;
            case Status.fire:
                break;
            case Status.walk:
                break;
            case Status.run:
                break;
            case Status.continuousFire:
                break;
            case Status.reload:
                break;
            case Status.zoom:
                break;
            case Status.exchange:
                break;
        }
    }

    void DownHand()
    {
        IsFire = true;
    }

    /// <summary>
    /// Releases the trigger: clears both fire flags, and only from the fire or continuous-fire
    /// state goes back to zoom or idle through a named coroutine that Zoom can stop by name.
    /// Reload, zoom and idle return early, and other states are left unchanged.
    /// </summary>
    public void UpHand()
    {
        IsFire = false;
        ani.SetBool("Fire", false);
        ani.SetBool("FireFire", false);
        if (status == Status.reload || status == Status.zoom || status == Status.idle) return;

        if (status == Status.continuousFire || status == Status.fire)
        {
            
            if (IsZoom)
            {
                StartCoroutine("SetZoom");
            }
            else
            {
                StartCoroutine("SetIdle");
            }
        }


        
    }

    /// <summary>
    /// Hold-to-fire entry; each call fires at most one round, and only once the cooldown has run
    /// out.
    /// </summary>
    public void FireFire()
    {
        if (status == Status.fire || status == Status.continuousFire || status == Status.idle || status == Status.zoom)
        {
            DownHand();
            ComputeIsfire();
        }
    }

    /// <summary>
    /// One shot per call: checks cooldown and ammo, fires this weapon's rays, counts the round,
    /// adds the pitch kick, then shakes the camera, which also starts the kick recovery.
    /// </summary>
    public void SingleFire()
    {

        if (waitTime < ShotSpeed || Death)
        {
            return;
        }
        // An empty magazine starts a reload instead of a shot.
        if (nowbullet <= 0)
        {
            Reload();
            return;
        }
        // Clears continuous-fire drift so a single shot aims straight along the muzzle.
        time = 0;
        mousepos = Vector3.zero;

        DownHand();
        status = Status.fire;
        ani.SetBool("Fire", true);
        StartCoroutine(waitToSetParticle(isGunFire, GunFire));
        SetRayCast(RayBulletNum);
        waitTime = 0;
        if (!IAmBulletInfinite)
        {
            nowbullet--;
            EventCenter.Broadcast(EventTypeEnum.ShowNowBullet, nowbullet);
        }
        else
        {
            EventCenter.Broadcast(EventTypeEnum.ShowNowBulletString, "∞");
        }
        if (weaponType == WeaponType.Rifle || weaponType == WeaponType.Pistol)
        {
            Cartridge.Play();
        }

        // Example with Ymove -0.5: a shot tilts by -0.5; if three recovery frames have undone 0.15
        // when the next shot fires, YRealMove is -0.15 and the view goes back to -0.5 rather than
        // -1.
        if (YRealMove != 0)
        {
            transform.localEulerAngles += new Vector3(YRealMove, 0, 0);
        }
        else
        {
            transform.localEulerAngles += new Vector3(Ymove, 0, 0);
        }
        YRealMove = 0;
        rectime = 0;
        FireMore = false;
        // These weapons drop the Fire flag 0.2 seconds after the shot; the other types keep it
        // until UpHand.
        if (weaponType == WeaponType.Pistol || weaponType == WeaponType.Shotgun || weaponType == WeaponType.Sniper)
        {
            StartCoroutine(waitToChangeAni(0.2f, "Fire", false));
        }
        // The last round starts a reload right away, so the next press does not find an empty gun.
        if (nowbullet <= 0)
        {
            Debug.LogError(" xiao yu 0");
            Reload();
        }
        CameraShake();
    }

    /// <summary>
    /// Sets an animator bool after a delay counted in scaled time.
    /// </summary>
    IEnumerator waitToChangeAni(float time,string name,bool status)
    {
        yield return new WaitForSeconds(time);
        ani.SetBool(name,status);
    }

    /// <summary>
    /// Mode 1 is one straight ray, mode 2 one ray bent by the recoil curves, and mode 8 the shotgun
    /// pellets; any other count fires no ray.
    /// </summary>
    void SetRayCast(int rayNum)
    {
        if (rayNum == 1)
        {
            ray = new Ray(FirePoint.transform.position, FirePoint.transform.forward);

            ShootRay();
        }
        else if (rayNum == 2)
        {
            // Curve time grows by the physics step per shot, not by elapsed time; with Unity's
            // default step of 0.02 s the tenth shot samples the curves at 0.2.
            time += Time.fixedDeltaTime;
            xadd = x.Evaluate(time) * xcode;
            yadd = y.Evaluate(time) * ycode;
            // Horizontal drift adds up over a burst while vertical drift is replaced each shot.
            // Example: curve values 0.5 and 0.2 with xcode 0.3 and ycode 0.4 add 0.15 to x and set
            // y to 0.08.
            mousepos.x += x.Evaluate(time) * xcode;
            mousepos.y = y.Evaluate(time) * ycode;
            ray = new Ray(FirePoint.transform.position, FirePoint.transform.forward + mousepos);
            ShootRay();
        }
        else if (rayNum == 8)
        {
            // Each pellet runs ShootRay on its own, so one blast can hit several parts, or the
            // same zombie up to eight times.
            for (int i = 0; i < rayNum; i++)
            {
                rays[i] = new Ray(FirePoint.transform.position, FirePoint.transform.forward + ShotGunBulletVectors[i]);
                ray = rays[i];
                ShootRay();
            }
        }
    }

    /// <summary>
    /// Casts the prepared ray. A tagged body part gets damage through SetHitInfo, a surface tag
    /// records which impact effect to play, and a fire bottle is hit at once; then a bullet visual
    /// flies to the hit point. A miss sends a bullet along the muzzle direction instead.
    /// </summary>
    void ShootRay()
    {
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            Debug.DrawLine(ray.origin, hit.point, Color.red);
            pointer = hit.point;
            //此处可以添加BUFF给特定标签的物体
            switch (hit.transform.tag)
            {
                case "L":
                    SetHitInfo(hit.transform, "L", BodyDamage* DamageData.Chest, hit.distance);
                    isZombie = true;
                    break;
                case "Head":
                    SetHitInfo(hit.transform, "Head", BodyDamage * DamageData.Head, hit.distance);
                    isZombie = true;
                    break;
                case "R":
                    SetHitInfo(hit.transform, "R",  BodyDamage * DamageData.Chest, hit.distance);
                    isZombie = true;
                    break;
                case "middle":
                    SetHitInfo(hit.transform, "middle",  BodyDamage * DamageData.Abdomen, hit.distance);
                    isZombie = true;
                    break;
                // Leg hits report the side tags "L" and "R" to the zombie but use the Leg
                // multiplier; arm hits keep their own tags.
                case "legL":
                    SetHitInfo(hit.transform, "L",  BodyDamage * DamageData.Leg, hit.distance);
                    isZombie = true;
                    break;
                case "armL":
                    SetHitInfo(hit.transform, "armL", BodyDamage * DamageData.Arm, hit.distance);
                    isZombie = true;
                    break;
                case "legR":
                    SetHitInfo(hit.transform, "R",  BodyDamage * DamageData.Leg, hit.distance);
                    isZombie = true;
                    break;
                case "armR":
                    SetHitInfo(hit.transform, "armR", BodyDamage * DamageData.Arm, hit.distance);
                    isZombie = true;
                    break;
                case "Wooden":
                    HoleName = WoodenBulletHole.name;
                    NowTag = "Wooden";
                    isZombie = false;
                    break;
                case "Iron":
                    HoleName = IronBulletHole.name;
                    NowTag = "Iron";
                    isZombie = false;
                    break;
                case "Earth":
                    HoleName = EarthBulletHole.name;
                    NowTag = "Earth";
                    isZombie = false;
                    break;
                // Fire bottles take plain BodyDamage with no body-part multiplier and no
                // double-fire bonus; the component is added on the first hit if the object lacks
                // it.
                case "FireBottle":
                    if (hit.transform.GetComponent<FireBottle>())
                    {
                        hit.transform.GetComponent<FireBottle>().BeHit(BodyDamage, BoomParticle, FireParticle);
                    }
                    else
                    {
                        hit.transform.gameObject.AddComponent<FireBottle>().BeHit(BodyDamage, BoomParticle, FireParticle);
                    }
                    isZombie = false;
                    break;
                // Untagged surfaces use the earth hole under the tag "Default", which
                // CloneGameobject plays with no sound.
                default:
                    HoleName = EarthBulletHole.name;
                    NowTag = "Default";
                    isZombie = false;
                    break;
            }
            CloneBullet(hit.point, isZombie, true);
        }
        else
        {
            // With haveTarget false the position is ignored, and CloneBullet sends the bullet
            // along the muzzle direction.
            CloneBullet(FirePoint.transform.forward, false, false);
        }

    }


    /// <summary>
    /// Doubles damage while double fire is on, then checks for the finishing blow: if exactly one
    /// zombie is left and this hit is at least its remaining positive health, slow motion starts.
    /// Example: 20 zombies, 19 killed, 12 health left and 15 damage triggers it.
    /// </summary>
    void SetHitInfo(Transform transform,string tag, float damage,float dir)
    {
        if (IAmFireDouble)
        {
            damage *= 2;
        }
        if (TotalZombieCount - shotDieCount == 1 )
        {
            // Each body-part collider needs a ColliderTriggle whose GetReHit returns the zombie.
            if (damage >= transform.GetComponent<ColliderTriggle>().GetReHit().GetHp()&&transform.GetComponent<ColliderTriggle>().GetReHit().GetHp() > 0)
            {
                SlowPath = true;
                SlowCameraMove(transform, pointer);
            }
            StartCoroutine(waitToSetDamage(transform, tag, damage));
        }
        else
        {
            StartCoroutine(waitToSetDamage(transform, tag, damage));
        }
    }

    /// <summary>
    /// Applies damage after a 0.06 second delay, or, on the finishing shot, once the slow bullet
    /// has landed and cleared SlowPath. pointer is read only when the wait ends, so the zombie
    /// receives the latest hit point at that moment.
    /// </summary>
    IEnumerator waitToSetDamage(Transform transform,string tag, float damage)
    {
        if (!SlowPath)
        {
            yield return new WaitForSeconds(0.06f);
        }
        else
        {
            yield return new WaitUntil(() => { return !SlowPath; });
        }
        transform.GetComponent<ColliderTriggle>().GetReHit().Hit(tag, damage,pointer,IAmMoneyDouble, 0f);
    }

    //弹痕识别打击 true 为重击 false 为弹痕
    void CloneBullet(Vector3 pos,bool isZombie=true, bool haveTarget = true)
    {
        // No new bullets during the slow-motion shot or after death.
        if (isSlow || Death)
        {
            return;
        }
        GameObject bullet;
        float FlyTime;
        // FlyTime is only the value passed to the pool: 0.2 normally and 3 for the finishing shot,
        // while missed shots pass 1.1. The travel time is worked out below.
        if (!SlowPath)
        {
            FlyTime = 0.2f;
        }
        else
        {
            FlyTime = 3f;
        }
        if (haveTarget)
        {
            bullet = ObjectPool.Instance.CreateObject("bullet", Bullet, FlyTime);
        }
        else
        {
            bullet = ObjectPool.Instance.CreateObject("farbullet", Bullet, 1.1f);
        }
        // Parenting to the muzzle anchor with a zero local position puts the bullet at the muzzle;
        // moving it under BulletPool keeps that world position but stops it following the gun.
        bullet.transform.SetParent(CloneObj.transform);
        bullet.transform.localPosition = Vector3.zero;
        bullet.transform.localEulerAngles = y180;

        TrailRenderer trail = bullet.transform.GetComponent<TrailRenderer>();
        // Pooled bullets keep their last trail color, so the color is set on every reuse.
        if (IAmFireDouble)
        {
            if (trail.startColor != BlueColor)
            {
                trail.startColor = BlueColor;
            }
        }
        else
        {
            if(trail.startColor != YellowTrail)
            trail.startColor = YellowTrail;
        }
        bullet.gameObject.SetActive(true);
        bullet.transform.SetParent(BulletPool.transform);

        // Example: a hit 120 units away gives 120 / 2400 = 0.05 s; 12 units gives 0.005, raised to
        // 0.02; 480 units gives 0.2, cut to 0.1.
        flyTime = Mathf.Abs(Vector3.Distance(bullet.transform.position, pos)) / 2400;
        flyTime = (flyTime < 0.02f) ? 0.02f : (flyTime > 0.1f) ? 0.1f : flyTime;

        if (!SlowPath)
        {
            if (haveTarget)
            {
                // HoleName and NowTag are read when the tween ends, so they hold the values from
                // the latest ShootRay at that time.
                bullet.transform.DOMove(pos, flyTime).SetEase(Ease.Linear).OnComplete(() =>
                {
                    if (!isZombie)
                    {
                        CloneGameobject(Vector3.zero, HoleName, 2, bullet.transform, BulletPool.transform, Vector3.zero);
                    }
                });
            }
            else
            {
                // The target is 400000 units along the muzzle direction, measured from the world
                // origin, reached over ten times the normal travel time.
                bullet.transform.DOMove(FirePoint.transform.forward * 400000 , flyTime*10).SetEase(Ease.Linear);
            }
            StartCoroutine(waitToSetTrailTime(trail,flyTime));
        }
        else
        {
            // Finishing shot: hides health displays, marks the win, shows the help canvas,
            // releases the trigger and sets isSlow so nothing else fires.
            DamaHpManager._instance.CloseAllShow();
            MonoSingleton<MediumManager>.Instance.IAmWinner = true;
            EventCenter.Broadcast(EventTypeEnum.HelpCanvas);
            StartCoroutine(waitToSetTrailTime(trail, 2f));
            UpHand();
            isSlow = true;
            BulletTrailPar.transform.SetParent(bullet.transform);
            BulletTrailPar.transform.localPosition = Vector3.zero;
            BulletTrailPar.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
            BulletTrailPar.gameObject.SetActive(true);
            // SetUpdate(true) lets the tween run on unscaled time, so the bullet takes two real
            // seconds while the world is slowed. On arrival it stops the camera tracking, parks
            // the trail particle, bursts blood at the bullet, sets time back to normal and clears
            // SlowPath, which lets waitToSetDamage apply the killing damage.
            bullet.transform.DOMove(pos, 2).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
            {
                if (!isZombie)
                {
                    CloneGameobject(Vector3.zero, HoleName, 2, bullet.transform, BulletPool.transform, Vector3.zero);
                }
                StopCoroutine("waitToSeeTarget");
                BulletTrailPar.transform.SetParent(BulletPool.transform);
                BulletTrailPar.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                BulletTrailPar.Stop();
                ZombieBloodBoomPar.transform.position = bullet.transform.position;
                ZombieBloodBoomPar.transform.localScale = ZombieBloodBoomPar.transform.localScale * 2;
                ZombieBloodBoomPar.gameObject.SetActive(true);
                Time.timeScale = 1;
                AudioMananger.GetAudioMananger().SoundPlay(DBMusic.LastShot, 1, null, 1);
                bullet.SetActive(false);
                SlowPath = false;
            });
            Debug.LogError("慢镜头");
        }
    }

    /// <summary>
    /// The value 2 comes only from the slow branch and gets a longer trail; normal travel times are
    /// at most 0.1. The trail is switched off after the given time, counted in scaled time.
    /// </summary>
    IEnumerator waitToSetTrailTime(TrailRenderer trail, float time)
    {
        if (time == 2)
        {
            trail.time = 0.2f;
        }
        else
        {
            trail.time = 0.04f;
        }
        trail.enabled = true;
        trail.startWidth = 1f;
        trail.endWidth = 0.1f;
        yield return new WaitForSeconds(time);
        trail.time = 0;
        trail.enabled = false;
    }

    /// <summary>
    /// Spawns the pooled impact effect for NowTag at the landed bullet: it is placed at the bullet,
    /// turned to face along the hit normal, then moved under the second parent so it stays after
    /// the bullet is pooled.
    /// </summary>
    void CloneGameobject(Vector3 pos, string name, float time, Transform parent,Transform parent2, Vector3 zero)
    {
        switch (NowTag)
        {
            case "Earth":
                Hole = ObjectPool.Instance.CreateObject(name, EarthBulletHole.gameObject, time);
                AudioMananger.GetAudioMananger().SoundPlay(DBMusic.hit_rock,1,hit.transform,1);
                break;
            case "Wooden":
                Hole = ObjectPool.Instance.CreateObject(name, WoodenBulletHole.gameObject, time);
                AudioMananger.GetAudioMananger().SoundPlay(DBMusic.hit_wood, 1,hit.transform,1);
                break;
            case "Iron":
                Hole = ObjectPool.Instance.CreateObject(name, IronBulletHole.gameObject, time);
                AudioMananger.GetAudioMananger().SoundPlay(DBMusic.hit_metal, 1, hit.transform, 1);
                break;
            case "Default":
                Hole = ObjectPool.Instance.CreateObject(name, EarthBulletHole.gameObject, time);
                break;
            default:
                break;
        }

        Hole.transform.SetParent(parent);
        Hole.transform.localPosition = zero;
        //生成的特效的子节点的 z轴对着击中的盔甲，且与胸甲所在的平面平行
        Hole.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
        Hole.transform.SetParent(parent2);
        Hole.SetActive(true);
        Hole.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Fires only while the trigger is held and the cooldown has passed.
    /// </summary>
    void ComputeIsfire()
    {
        if (IsFire && waitTime >= ShotSpeed)
        {
            CanFire();
        }
    }

    /// <summary>
    /// Continuous-fire version of SingleFire: the ray bends along the recoil curves, the view turns
    /// sideways by the curve drift, and the vertical kick applies only when FireMore is set.
    /// </summary>
    void CanFire()
    {
        if (isSlow||Death)
        {
            return;
        }
        if (nowbullet <= 0)
        {
            Reload();
            return;
        }

        ani.SetBool("FireFire", true);
        status = Status.continuousFire;
        ani.SetBool("Fire", true);
        StartCoroutine(waitToSetParticle(isGunFire, GunFire));
        SetRayCast(2);
        waitTime = 0;
        if (!IAmBulletInfinite)
        {
            nowbullet--;
            EventCenter.Broadcast(EventTypeEnum.ShowNowBullet, nowbullet);
        }
        else
        {
            EventCenter.Broadcast(EventTypeEnum.ShowNowBulletString, "∞");
        }

        if (weaponType == WeaponType.Rifle)
        {
            Cartridge.Play();
        }

        // Example: xadd 0.006 turns the view 0.6 degrees in the negative yaw direction.
        transform.localEulerAngles += new Vector3(0, -xadd * 100, 0);
        // FireMore is set as soon as CameraStopShake restarts recovery, because StartCoroutine
        // runs the coroutine up to its first yield, so in a burst the kick normally follows every
        // shot.
        if (FireMore)
        {
            if (YRealMove != 0)
            {
                transform.localEulerAngles += new Vector3(YRealMove, 0, 0);
            }
            else
            {
                transform.localEulerAngles += new Vector3(Ymove, 0, 0);
            }
            YRealMove = 0;
            FireMore = false;
            rectime = 0;
        }
        if (nowbullet <= 0)
        {
            Debug.LogError(" xiao yu 0");
            Reload();
        }
        CameraShake();
    }

    /// <summary>
    /// 1 checks the base-layer Idle state; any other value checks ZoomIdle.
    /// </summary>
    public bool GetAniName(int i)
    {
        if(i==1)
        return ani.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Idle");
        return ani.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.ZoomIdle");
    }

    //p:换弹是否监控
    public void Reload(bool need=false)
    {
        // need true is a player request, honored only while the Idle or ZoomIdle animation plays;
        // false, used when the magazine is empty, always reloads. Either way the recoil drift is
        // reset.
        if (Death)
        {
            return;
        }
        if (need)
        {
            if(GetAniName(0) || GetAniName(1))
            {
                AutoReload();
            }
        }
        else
        {
            AutoReload();
        }
        time = 0;
        mousepos = Vector3.zero;
    }

    /// <summary>
    /// Leaves zoom and shake, enters reload, lowers the trigger, eases the view back to 50, and
    /// starts ReloadComplete by name so InterruptReload can stop it.
    /// </summary>
    void AutoReload()
    {
        IsZoom = false;
        CameraStopShake();
        status = Status.reload;
        IsFire = false;
        if (FpsCamera.fieldOfView != 50)
        {
            SetZoomDepth(50,0.3f);
        }

        if (weaponType == WeaponType.Shotgun)
        {
            // Shotguns load shell by shell: with 8 rounds per magazine and 3 left, the animator
            // gets 5.
            ani.SetInteger("Reload", (totalBullet-nowbullet));
        }
        else
        {
            ani.SetBool("Reload", true);
        }
        StartCoroutine("ReloadComplete");
    }

    /// <summary>
    /// Waits the reload time, counted per shell for shotguns (0.5 s × 5 shells = 2.5 s), then
    /// clears animator flags, refills the magazine and returns to idle. If the coroutine is stopped
    /// before the wait ends, the refill never runs.
    /// </summary>
    IEnumerator ReloadComplete()
    {
        if (weaponType == WeaponType.Shotgun)
        {
            yield return new WaitForSeconds((reloadTime * (totalBullet-nowbullet)));
            Debug.LogError((reloadTime * (totalBullet - nowbullet)) + "  " + totalBullet + "   " + nowbullet);
        }
        else
        {
            yield return new WaitForSeconds(reloadTime);
            Debug.LogError(reloadTime);
        }
        ani.SetBool("FireFire",false);
        ani.SetBool("Fire", false);
        ani.SetBool("Zoom", false);
        TargetCanvas.SetActive(true);
        if (weaponType == WeaponType.Shotgun)
        {
            ani.SetInteger("Reload", 0);
        }
        else
        {
            ani.SetBool("Reload", false);
        }
        // Same magazine size as in GetGunInfo, read from the gun again.
        nowbullet = NowGun.BulletNum + NowGun.GunLevel * NowGun.BulletAdd;
        if (!IAmBulletInfinite)
        {
            EventCenter.Broadcast(EventTypeEnum.ShowNowBullet, nowbullet);
        }
        StartCoroutine(SetIdle());
    }

    /// <summary>
    /// Cancels a pending reload by name, which keeps the old round count, and zeroes the shotgun's
    /// shell counter.
    /// </summary>
    void InterruptReload()
    {
        Debug.LogError(" --------------------- status:" + status);
        StopCoroutine("ReloadComplete");
        if (weaponType == WeaponType.Shotgun)
        {
            ani.SetInteger("Reload", 0);
        }
    }

    /// <summary>
    /// Eases the view to 50 and keeps the current status until the animator reaches Idle; only then
    /// does the status become idle and the crosshair show.
    /// </summary>
    IEnumerator SetIdle()
    {
        SetZoomDepth(50,0.3f);
        yield return new WaitUntil(() => { return GetAniName(1); });
        status = Status.idle;
        TargetCanvas.SetActive(true);
    }

    /// <summary>
    /// Toggles aiming: idle goes to toZoom and zoom to fromZoom, and pressing again during either
    /// transition reverses it. Any other status ignores the call. The crosshair is hidden while
    /// zooming in and shown again by SetIdle.
    /// </summary>
    public void Zoom()
    {
        if (Death)
        {
            return;
        }
        if (status == Status.idle)
        {
            status = Status.toZoom;
            ani.SetBool("Zoom", true);
            StopCoroutine("SetIdle");
            TargetCanvas.SetActive(false);
            StartCoroutine("SetZoom");
            IsZoom = true;
        }
        else if (status == Status.zoom)
        {
            status = Status.fromZoom;
            ani.SetBool("Zoom", false);
            StopCoroutine("SetZoom");
            StartCoroutine("SetIdle");
            IsZoom = false;
        }
        else if (status == Status.toZoom)
        {
            ani.SetBool("Zoom", false);
            StopCoroutine("SetZoom");
            IsZoom = false;
            StartCoroutine("SetIdle");
            status = Status.fromZoom;
            return;
        }
        else if (status == Status.fromZoom)
        {
            ani.SetBool("Zoom", true);
            StopCoroutine("SetIdle");
            TargetCanvas.SetActive(false);
            IsZoom = true;
            StartCoroutine("SetZoom");
            status = Status.toZoom;
        }

    }

    /// <summary>
    /// Narrows the view to 40, then marks zoom once the animator reaches ZoomIdle.
    /// </summary>
    IEnumerator SetZoom()
    {
        SetZoomDepth(40,0.3f);
        yield return new WaitUntil(()=> { return GetAniName(0); });
        status = Status.zoom;
    }

    //p::是尝试封装
    void SetZoomDepth(float targetNum,float time)
    {
        // Killing the running tween keeps two field-of-view tweens from fighting over the camera.
        if(ZoomDepth != null && ZoomDepth.IsPlaying())
        {
            ZoomDepth.Kill();
        }
        ZoomDepth = DOTween.To(()=> FpsCamera.fieldOfView,x=> FpsCamera.fieldOfView = x,targetNum,time).SetEase(Ease.Linear);
    }

    //备用武器管理--用换枪来控制
    public void Exchange()
    {
        if (Death)
        {
            return;
        }
        // Swapping is allowed only from idle, zoom or reload, and only with a sub weapon; the
        // weapons change 0.2 seconds later in waitToChangeStatus_Exchange.
        if (status == Status.idle || status == Status.zoom || status == Status.reload)
        {
            if (SubWeaponId == 0)
            {
                return;
            }
            //状态为换弹打断
            if (status == Status.reload)
            {
                InterruptReload();
            }
            ani.SetBool("Exchange", true);
            ani.SetBool("Reload", false);
            TargetCanvas.SetActive(true);
            
            status = Status.exchange;
            IsZoom = false;
            // Restarting by name leaves one pending swap even if Exchange is called twice quickly.
            StopCoroutine("waitToChangeStatus_Exchange");
            StartCoroutine("waitToChangeStatus_Exchange");
            SetZoomDepth(50, 0.2f);
        }
    }


    //武器交换等待
    IEnumerator waitToChangeStatus_Exchange()
    {
        // Waits for the first part of the exchange animation, then saves the outgoing ammo, flips
        // MainWeaponId, swaps the active objects, loads gun data for the restored slot and returns
        // to idle.
        yield return new WaitForSeconds(0.2f);
        ani.SetBool("Exchange", false);

        //p:代替temp
        int mainWeaponId = MainWeaponId;
        //位于主武器--切换调副武器
        if (RealMainWeaponId == MainWeaponId)
        {
            // Stores the outgoing weapon's ammo in its slot, and gunSlot tells GetGunInfo which slot
            // to restore for the incoming weapon.
            NeedRateBulletNum[0] = nowbullet;
            MainWeaponId = SubWeaponId;
            gunSlot = 1;
        }
        else
        {
            NeedRateBulletNum[1] = nowbullet;
            MainWeaponId = RealMainWeaponId;
            gunSlot = 0;
        }
        // Example: main 3 and sub 5. The first swap saves the ammo in slot 0, hides weaponList[2],
        // shows weaponList[4] and restores slot 1, which gives a full magazine the first time
        // because it holds -1.
        weaponList[mainWeaponId - 1].gameObject.SetActive(false);
        weaponList[MainWeaponId - 1].gameObject.SetActive(true);
        // The light goes back to normal before GetGunInfo reads the incoming gun, which turns it
        // blue again if double fire is still on.
        if (gunLight.color == BlueColor)
        {
            gunLight.color = lightOriginColor;
            GunFire.startColor = fireOriginColor;
        }
        GetGunInfo(gunSlot);
        // takein lasts until SetIdle sees the Idle animation.
        status = Status.takein;
        StartCoroutine(SetIdle());
    }

    //手雷技能
    public void Grenade(SkillType skillType)
    {
        // Throwing is allowed only from idle, zoom or reload; the template is picked by skill
        // type, and a type not listed keeps the previously chosen template.
        if (status == Status.idle || status == Status.zoom|| status == Status.reload)
        {
            //状态为换弹打断
            if (status == Status.reload)
            {
                InterruptReload();
            }
            ani.SetBool("Grenade", true);
            ani.SetBool("Reload", false);
            TargetCanvas.SetActive(true);
            
            status = Status.grenade;
            if (IsZoom)
                IsZoom = false;
            // The field of view jumps to 50 instead of easing.
            FpsCamera.fieldOfView = 50;
            if (skillType == SkillType.Grenade)
                ThrowItem = GrenadeOrigin;
            else if (skillType == SkillType.SmokeBomb)
                ThrowItem = SmokeBombOrigin;
            else if (skillType == SkillType.FlashBomb)
                ThrowItem = FlashBombOrigin;
            else if (skillType == SkillType.FireBomb)
                ThrowItem = FireBombOrigin;
            StartCoroutine(waitToThrowGrenade(skillType));
        }
    }

    IEnumerator waitToThrowGrenade(SkillType skillType)
    {
        // Waits for either throw animation, then copies the template into the current weapon's
        // hand at the template's local position and spins it; it is let go 0.26 s later, and after
        // another 0.22 s the arm returns to idle.
        yield return new WaitUntil(()=>
        {
            return ani.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.GrenadeThrow")|| ani.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.GrenadeThrow1");
        });
        if (ani.GetBool("Zoom"))
        {
            ani.SetBool("Zoom", false);
        }
        // The same hand bone path must exist on the current weapon, not only on weaponList[0].
        NewItem = Gun.Instance.InstantiateObjToParent(ThrowItem, NowWeapon.transform.Find("BSP_rig/BSP_rig_RightShoulder/BSP_rig_RightArm/BSP_rig_RightForeArm/BSP_rig_RightHand"),ThrowItem.transform.localPosition);
        NewItem.SetActive(true);
        // Incremental loops add 20 degrees on x and z every 0.2 seconds with no end, and keep
        // going after release.
        NewItem.transform.DOLocalRotate(new Vector3(20,0,20), 0.2f).SetLoops(-1,LoopType.Incremental);
        yield return new WaitForSeconds(0.26f);
        CloneGrenadeToThrow(skillType);
        yield return new WaitForSeconds(0.22f);
        ani.SetBool("Grenade", false);
        StartCoroutine(SetIdle());
    }

    void CloneGrenadeToThrow(SkillType skillType)
    {
        NewItem.transform.SetParent(BulletPool.transform);
        // forw and down are ints, so their tweens move in whole steps.
        forw = 8000;
        NewItem.GetComponent<Rigidbody>().AddForce((TargetCamera.transform.forward+new Vector3(0.08f,0,0)) * forw);
        forw = 500;
        DOTween.To(()=>forw,x=>forw = x,-100,1f);
        down = -200;
        DOTween.To(()=>down,x=>down = x,100,1).SetEase(Ease.OutQuad).OnComplete(()=>
        {
            StopCoroutine("ToDown");
        });
        StartCoroutine("ToDown");

        // Detonation is handed to the item's own component; grenades and flash bombs both get
        // BoomParticle.
        if (skillType == SkillType.Grenade)
        {
            NewItem.GetComponent<Grenade>().Boom(BoomParticle);
        }
        else if(skillType== SkillType.SmokeBomb)
        {
            NewItem.GetComponent<SmokeBomb>().Boom(ColdParticle);
        }
        else if(skillType==SkillType.FireBomb)
        {
            NewItem.GetComponent<FireBomb>().Boom(FireBombParticle);
        }
        else if(skillType==SkillType.FlashBomb)
        {
            NewItem.GetComponent<FlashBomb>().Boom(BoomParticle);
        }
    }

    /// <summary>
    /// Runs every frame until stopped by name; NewItem must keep its Rigidbody.
    /// </summary>
    IEnumerator ToDown()
    {
        while (true)
        {
            NewItem.GetComponent<Rigidbody>().AddForce(TargetCamera.transform.forward * forw + new Vector3(0.055f, 0, 0) * 100);
            NewItem.GetComponent<Rigidbody>().AddForce(-TargetCamera.transform.up * down);
            yield return null;
        }
    }

    /// <summary>
    /// With isUseSkill the id is a skill id; otherwise it is an index into the player's SkillPool.
    /// </summary>
    SkillData GetSkillInfo(int id, bool isUseSkill = false)
    {
        if (isUseSkill)
        {
            return SkillDataManager.GetSkillInfo(id);
        }
        return SkillDataManager.GetSkillInfo(SaveManangr.Get.PlayerInfo.SkillPool[id]);
    }

    /// <summary>
    /// Level of the skill in SkillPool slot id; SkillLevelList is indexed by skill id minus 1.
    /// </summary>
    int GetSkillLevel(int id)
    {
        return SaveManangr.Get.PlayerInfo.SkillLevelList[SaveManangr.Get.PlayerInfo.SkillPool[id]-1];
    }

    /// <summary>
    /// Skill time grows from Length toward FinalLength across 20 levels: Length 5, FinalLength 15
    /// and level 10 give 5 + (10 / 20) × 10 = 10 seconds of scaled time.
    /// </summary>
    IEnumerator waitSkillRecover(SkillType skill,SkillData skillData,int level)
    {
        yield return new WaitForSeconds(skillData.Length+ ((skillData.FinalLength - skillData.Length) / 20f) * level);
        switch (skill)
        {
            case SkillType.Invincible://无敌
                IAmInvincible = false;
                break;
            case SkillType.DoubleMoney://双倍金钱
                IAmMoneyDouble = false;
                MonoSingleton<MediumManager>.Instance.IsDoubleMoney = IAmMoneyDouble;
                break;
            case SkillType.BulletInfinite://无限子弹
                IAmBulletInfinite = false;
                infiniteEffect.enabled = false;
                break;
            case SkillType.DoubleFire://火力全开
                IAmFireDouble = false;
                // Resets the template trail; CloneBullet also sets each bullet's color from
                // IAmFireDouble.
                bulletTrail.startColor = YellowTrail;
                if(gunLight.color!= lightOriginColor)
                {
                    gunLight.color = lightOriginColor;
                    GunFire.startColor = fireOriginColor;
                }
                break;
            default:
                break;
        }
    }

    IEnumerator waitSkillParStop(ParticleSystem particle,SkillData skillData)
    {
        // Uses the level saved for this skill.
        yield return new WaitForSeconds(skillData.Length + ((skillData.FinalLength - skillData.Length) / 20f) * SaveManangr.Get.PlayerInfo.SkillLevelList[skillData.ID - 1]);
        // Stops emission, gives live particles one second, then hides the object.
        particle.Stop();
        yield return new WaitForSeconds(1);
        particle.gameObject.SetActive(false);
    }

    //无敌技能
    public void Invincible(int id)
    {
        // The flag blocks only FortBeHit; BeHit still lowers player Hp.
        IAmInvincible = true;//开启特效
        InvinParticle.gameObject.SetActive(true);
        InvinParticle.Play();
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.invincible,1,null,1);
        // id is a SkillPool slot; the particle timer and the flag timer both use the length
        // formula from waitSkillRecover.
        StartCoroutine(waitSkillParStop(InvinParticle, GetSkillInfo(id)));
        StartCoroutine(waitSkillRecover(GetSkillInfo(id).SkillType, GetSkillInfo(id), GetSkillLevel(id)));
    }

    //无限子弹
    public void BulletInfinite(int id)
    {
        // nowbullet is not lowered while this is on, so the magazine keeps its count for after the
        // skill; the distortion snaps to -2 and eases to 0 over one second while the effect stays
        // on.
        IAmBulletInfinite = true;//开启特效
        infiniteEffect.CubicDistortion = - 2f;
        DOTween.To(() => infiniteEffect.CubicDistortion, x => infiniteEffect.CubicDistortion = x, 0f, 1f);
        infiniteEffect.enabled = true;
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Double, 1, null, 1);
        EventCenter.Broadcast(EventTypeEnum.ShowNowBulletString, "∞");
        StartCoroutine(waitSkillRecover(GetSkillInfo(id).SkillType, GetSkillInfo(id), GetSkillLevel(id)));
    }

    //火力全开
    public void FireDouble(int id)
    {
        // Damage is doubled in SetHitInfo; trail, gun light and muzzle flash turn blue until
        // waitSkillRecover resets them.
        IAmFireDouble = true;//开启特效
        bulletTrail.startColor = BlueTrail;
        if (gunLight.color != BlueColor)
        {
            gunLight.color = BlueColor;
            GunFire.startColor = BlueColor;
        }
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Double, 1, null, 1);
        StartCoroutine(waitSkillRecover(GetSkillInfo(id).SkillType, GetSkillInfo(id), GetSkillLevel(id)));
    }

    //双倍金钱
    public void MoneyDouble(int id)
    {
        // The flag is mirrored to MediumManager; SetShotAwared and the air raid read it here.
        IAmMoneyDouble = true;//开启特效
        MonoSingleton<MediumManager>.Instance.IsDoubleMoney = IAmMoneyDouble;
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Double, 1, null, 1);
        StartCoroutine(waitSkillRecover(GetSkillInfo(id).SkillType, GetSkillInfo(id), GetSkillLevel(id)));
    }

    //空袭
    public void AirRaids(int id,bool IsUse=false)
    {
        // The plane flies in a straight line over 4 seconds between two fixed local points at its
        // current height, then hides. With IsUse the id is a skill id and full level is used.
        Airraids.transform.localPosition = new Vector3(-3000, Airraids.transform.localPosition.y, -2000);
        Airraids.SetActive(true);
        Airraids.transform.DOLocalMove(new Vector3(3100, Airraids.transform.localPosition.y, 9400), 4).SetEase(Ease.Linear).OnComplete(() =>
        {
            Airraids.SetActive(false);
        });
        StartCoroutine(waitToAirBoom(GetSkillInfo(id, IsUse),IsUse));
    }

    IEnumerator waitToAirBoom(SkillData skillData, bool isUse = false)
    {
        yield return new WaitForSeconds(1.5f);
        // A one-second tween of a local int acts as a timer for the damage broadcast while the
        // loop below spawns explosions. Example: Hurt 100, FinalHurt 300 and level 5 give 100 +
        // (200 / 20) × 5 = 150.
        int a = 0;
        DOTween.To(()=>a,x=>a=x,1,1).OnComplete(()=> {
            // The hurt value grows from Hurt toward FinalHurt with the skill's saved level. When
            // IsUse is set, full level 20 is used, which gives FinalHurt.
            EventCenter.Broadcast(EventTypeEnum.ZomAllDamage, (skillData.Hurt + ((skillData.FinalHurt - skillData.Hurt) / 20f) *(isUse?20:SaveManangr.Get.PlayerInfo.SkillLevelList[skillData.ID - 1])) ,IAmMoneyDouble);
        });
        for (int i=0;i< BoomPoints.Count;i++)
        {
            // Each explosion is positioned under Boompoint, then moved under BulletPool keeping
            // its world position; waits of 0.1–0.2 s space them, so ten points take one to two
            // seconds.
            GameObject particle = ObjectPool.Instance.CreateObject("AirBoom", BoomParticle.gameObject, 3);
            particle.transform.SetParent(Boompoint);
            particle.transform.localPosition = this.BoomPoints[i].localPosition;
            particle.transform.localScale = BoomParticle.transform.localScale;
            float time = Random.Range(0.1f, 0.2f);
            yield return new WaitForSeconds(time);
            BoomShake(time, 0.5f, 1f);
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Grenade_Explosion, 1, null, 1);
            particle.transform.SetParent(BulletPool.transform);
            particle.SetActive(true);
            particle.transform.GetComponent<ParticleSystem>().Play();
        }
    }


    /// <summary>
    /// Plays the muzzle particle, flashes the gun light for 0.02 seconds, then waits until the
    /// particle stops.
    /// </summary>
    IEnumerator waitToSetParticle(bool isUsing, ParticleSystem particle)
    {
        if(!isUsing)
        {
            isUsing = true;
            particle.Play();
            StartCoroutine(waitToCloseLight());
            yield return new WaitUntil(()=> { return !particle.isPlaying; });
            isUsing = false;
        }
    }

    IEnumerator waitToCloseLight()
    {
        gunLight.enabled = true;
        yield return new WaitForSeconds(0.02f);
        gunLight.enabled = false;
    }

    /// <summary>
    /// Player Hp has no lower limit here and never sets Death; only fort health does.
    /// </summary>
    void BeHit(float damage)
    {
        playerdata.Hp -= damage;
        BoomShake(0.5f, 0.3f, 0.5f);
        EventCenter.Broadcast(EventTypeEnum.ShowHp, playerdata.Hp / MaxHp);
    }

    //被要塞打击
    void FortBeHit(float damage)
    {
        // While invincible the fort takes no damage and cannot fall.
        if (IAmInvincible)
        {
            return;
        }
        playerdata.FortHp -= damage;
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.FortBeHit,1, null, Random.Range(0.7f, 1));
        EventCenter.Broadcast(EventTypeEnum.ShowFortHp, playerdata.FortHp / MaxFortHp);
        BeHitObjEffect(playerdata.FortHp / MaxFortHp);
        // Death runs once: it hides zombie health, releases the trigger, lights the death fire,
        // broadcasts SendCharactorInfo so run totals reach MediumManager, and fades the screen to
        // gray after a one-second delay.
        if (playerdata.FortHp <= 0&&!Death)
        {
            Death = true;
            EventCenter.Broadcast<ZombiesBasic, Vector3, float>(EventTypeEnum.ShowZombiesHp, null, Vector3.zero, 0f);
            DamaHpManager._instance.CloseAllShow();
            UpHand();
            // The fire is created once and reused on later deaths; Revive stops it.
            if (deathFire == null)
            {
                deathFire = MonoSingleton<MediumManager>.Instance.CloneParticle(FireBombParticle, BeHitObj[0].transform.parent, DeathFirePoint, Vector3.zero, BeHitParticle.transform.localEulerAngles);
            }
            deathFire.gameObject.SetActive(true);
            deathFire.Play();
            deathFire.transform.DOScale(new Vector3(90,90,90), 0.1f);
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Flame,1, null, 1);
            deathEffect.Amount = 0;
            deathEffect.enabled = true;
            EventCenter.Broadcast(EventTypeEnum.SendCharactorInfo);

            deathEffectTween = DOTween.To(
                ()=> deathEffect.Amount,
                x=> deathEffect.Amount = x,1, 0.4f
                ).SetAutoKill(true).SetDelay(1).SetEase(Ease.InQuad);
        }
        // Example: with MaxFortHp 1000 the skill button opens the first time fort health is 300 or
        // less.
        if (playerdata.FortHp <= MaxFortHp * 0.3f&&!super)
        {
            super = true;
            //开启要塞BUFF按钮可用按钮
            EventCenter.Broadcast(EventTypeEnum.OpenHpSKill);
        }
    }

    /// <summary>
    /// 0 means a full heal; any other value adds and caps at MaxFortHp. The fort pieces then tilt
    /// back to match the new ratio.
    /// </summary>
    void AddHp(float addnum)
    {
        if (addnum == 0)
        {
            playerdata.FortHp = MaxFortHp;
        }
        else
        {
            playerdata.FortHp += addnum;
            playerdata.FortHp = (playerdata.FortHp > MaxFortHp) ? MaxFortHp : playerdata.FortHp;
        }
        Debug.LogError(playerdata.FortHp+"    "+ MaxFortHp);
        BeHitObjEffect(playerdata.FortHp / MaxFortHp,true);
        EventCenter.Broadcast(EventTypeEnum.ShowFortHp, playerdata.FortHp / MaxFortHp);
    }

    void BeFarHit()
    {
        // Killing the running fade lets a new hit restart from full white.
        if (tween != null)
        {
            tween.Kill();
        }
        FarBeHitImage.gameObject.SetActive(true);
        FarBeHitImage.color = Color.white;
        tween = FarBeHitImage.DOFade(0, 1).OnComplete(() =>
        {
            FarBeHitImage.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Fort health ratio; FortHp is not clamped at 0, so after a large hit this can be negative.
    /// </summary>
    public float GetHpRatio()
    {
        Debug.LogError(playerdata.FortHp+"  --------    "+ MaxFortHp);
        return playerdata.FortHp / MaxFortHp;
    }

    /// <summary>
    /// One call per kill: adds shots, counts a headshot if flagged, counts the kill and adds money.
    /// With double money, 10 adds 20 to AweredMoney and 20 to MediumManager's DoubleMoney.
    /// </summary>
    public void SetShotAwared(int count,bool isHead,int money)
    {
        shotAwared += count;
        if (isHead)
        {
            headCount++;
        }
        shotDieCount++;
        AweredMoney += money* (IAmMoneyDouble ? 2 : 1);
        if (IAmMoneyDouble)
        {
            MonoSingleton<MediumManager>.Instance.DoubleMoney+= money * 2;
        }
    }

    /// <summary>
    /// Copies the run totals into MediumManager; it runs on the SendCharactorInfo event, which
    /// FortBeHit sends on death.
    /// </summary>
    void SendCharactorInfo()
    {
        MonoSingleton<MediumManager>.Instance.FinalHp = GetHpRatio();
        MonoSingleton<MediumManager>.Instance.shotAwared = shotAwared;
        MonoSingleton<MediumManager>.Instance.headCount = headCount;
        MonoSingleton<MediumManager>.Instance.shotDieCount = shotDieCount;
        MonoSingleton<MediumManager>.Instance.ZombieMoney = AweredMoney;
    }

    //慢放相机移动
    void SlowCameraMove(Transform tf,Vector3 pos)
    {
        // Starts the finishing-shot camera: hides crosshair and UI, halves time, keeps the slow
        // camera looking at the zombie, and moves it over two unscaled seconds to an offset from
        // the hit point.
        TargetCanvas.SetActive(false);
        targetCanvasCamera.SetActive(false);
        EventCenter.Broadcast(EventTypeEnum.CloseButtonPanel, false);
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.LastShot, 1, null, 1);
        Time.timeScale = 0.5f;
        // Started by name so the slow bullet's completion can stop it.
        StartCoroutine("waitToSeeTarget",tf);
        SlowCamera.transform.SetParent(BulletPool.transform);
        SlowCamera.transform.DOMove(pos-new Vector3(90,-30,-50),2).SetDelay(0.02f).SetUpdate(true).SetEase(Ease.Linear);
        SlowCamera.gameObject.SetActive(true);
    }

    IEnumerator waitToSeeTarget(Transform tf)
    {
        // nowtime grows by 0.04 per frame whatever the frame time, so after 15 frames time drops
        // to a tenth; the loop runs until stopped.
        float nowtime = 0;
        while (true)
        {
            SlowCamera.transform.LookAt(tf);
            nowtime += 0.04f;
            if(nowtime>=0.6f)
            {
                Time.timeScale = 0.1f;
            }
            yield return null;
        }
    }

    /// <summary>
    /// One recoil pulse per shot: rolls camera and weapon, and in hip fire pushes the crosshair out
    /// and lowers the field of view slightly. CameraStopShake at the end resets a, b and c, so each
    /// shot starts from the weapon's base values.
    /// </summary>
    void CameraShake()
    {
        if (!IsZoom)
        {
            // Example with targetA 0.5: a becomes 0.499, times index; with index 1 the camera
            // rolls 0.12475 in hip fire, and the next shot rolls -0.12475 because index has
            // flipped.
            a = a < 0 ? a + 0.001f : a == 0 ? 0 : a - 0.001f;
            a *= index;
            index = -1 * index;
            NowWeapon.transform.localEulerAngles = new Vector3(NowWeapon.transform.localEulerAngles.x,
        NowWeapon.transform.localEulerAngles.y, 0);
            FpsCamera.transform.localEulerAngles = new Vector3(FpsCamera.transform.localEulerAngles.x, FpsCamera.transform.localEulerAngles.y, 0);
            FpsCamera.transform.localEulerAngles = FpsCamera.transform.localEulerAngles + new Vector3(0, 0, a / 4);

            //双方向震动
            NowWeapon.transform.localEulerAngles = NowWeapon.transform.localEulerAngles + new Vector3(0, 0, WeaponShakeIndex / 2);

            //设置瞄准器移动

            SetTargetMove(TargetMoveIndex);
            // Example: pistol targetC 49.5 gives 49.51, so the view dips just under 50 and
            // CameraStopShake eases it back over 0.3 seconds.
            c += 0.01f;
            FpsCamera.fieldOfView = (c < 50) ? c : 50;

            waittoSetFireEffect();
        }
        else
        {
            a = a < 0 ? a + 0.001f : a == 0 ? 0 : a - 0.001f;
            a *= index;
            index = -1 * index;
            NowWeapon.transform.localEulerAngles = new Vector3(NowWeapon.transform.localEulerAngles.x,
        NowWeapon.transform.localEulerAngles.y, 0);
            FpsCamera.transform.localEulerAngles = new Vector3(FpsCamera.transform.localEulerAngles.x, FpsCamera.transform.localEulerAngles.y, 0);
            FpsCamera.transform.localEulerAngles = FpsCamera.transform.localEulerAngles + new Vector3(0, 0, a);

            //双方向震动
            NowWeapon.transform.localEulerAngles = NowWeapon.transform.localEulerAngles + new Vector3(0, 0, WeaponShakeIndex);

            b += 0.02f;
            FpsCamera.fieldOfView = (b < 40) ? b : 40;

            waittoSetFireEffect();
        }

        CameraStopShake();
    }

    /// <summary>
    /// Starts tweens that bring field of view and roll back within ShakeTime; CameraStopShake,
    /// which CameraShake calls next, kills them and starts its own 0.1-second roll reset.
    /// </summary>
    void waittoSetFireEffect()
    {
        FieldofView.Kill();
        doFpsRotate.Kill();
        doNowWeaponRotate.Kill();
        if(IsZoom)
            FieldofView = DOTween.To(() => FpsCamera.fieldOfView, x => FpsCamera.fieldOfView = x, 40, 0.1f);
        else
            FieldofView = DOTween.To(() => FpsCamera.fieldOfView, x => FpsCamera.fieldOfView = x, 50, 0.1f);
        doFpsRotate = FpsCamera.transform.DOLocalRotate(new Vector3(FpsCamera.transform.localEulerAngles.x, FpsCamera.transform.localEulerAngles.y,0), ShakeTime);
        doNowWeaponRotate = NowWeapon.transform.DOLocalRotate(new Vector3(NowWeapon.transform.localEulerAngles.x, NowWeapon.transform.localEulerAngles.y,0), ShakeTime);
    }

    /// <summary>
    /// Ends the recoil pulse: restarts the kick recovery coroutine, stops the shake tweens, snaps
    /// the view to 40 when zoomed and not reloading or eases it to 50 otherwise, resets the shake
    /// values, and levels roll within 0.1 seconds.
    /// </summary>
    void CameraStopShake()
    {
        rectime = 0;
        StopCoroutine("waitToRecoverTweenMove");
        StartCoroutine("waitToRecoverTweenMove");
        doFpsRotate.Kill();
        doNowWeaponRotate.Kill();
        FieldofView.Kill();
        if(status!=Status.reload && IsZoom)
        {
            FpsCamera.fieldOfView = 40;
        }
        else
        {
            SetZoomDepth(50,0.3f);
        }
        b = targetB;
        c = targetC;
        a = targetA;
        xadd = 0;
        FpsCamera.transform.DOLocalRotate(new Vector3(FpsCamera.transform.localEulerAngles.x, FpsCamera.transform.localEulerAngles.y,0), 0.1f);
        NowWeapon.transform.DOLocalRotate(new Vector3(NowWeapon.transform.localEulerAngles.x, NowWeapon.transform.localEulerAngles.y,0), 0.1f);


    }

    //使镜头角度移动恢复原位--之前使用渐变复位效果不理想
    IEnumerator waitToRecoverTweenMove()
    {
        // Undoes the kick by a tenth of Ymove per frame while z, stepping 0.02 per frame, stays
        // under 0.2, and records the undone part in YRealMove, never more than one full Ymove. At
        // the end YRealMove is 0, so the next shot kicks by the full amount.
        float z = 0.02f;
        int ztime = 0;
        if (rectime == 0)
        {
            FireMore = true;
            rectime++;
            while (true)
            {
                yield return null;
                if (z < 0.2f)
                {
                    z += 0.02f;
                    ztime++;
                    transform.localEulerAngles -= new Vector3(Ymove / 10, 0, 0);
                    YRealMove += Ymove / 10;
                    YRealMove = (YRealMove < Ymove) ? Ymove : YRealMove;
                }
                else
                {
                    YRealMove = 0;
                    break;
                }
            }
        }
        else
        {
            yield return null;
        }
    }
    //使瞄准器移动
    void SetTargetMove(float moveIndex)
    {
        // Moves the four pieces out from the center by moveIndex × 0.003 (pistol 13 gives 0.039),
        // left, right, up and down, then eases them back to their rest positions over 0.3 seconds.
        for (int i=0;i< TargetMoveTween.Length; i++)
        {
            TargetMoveTween[i].Kill();
        }
        TargetObj[0].transform.localPosition = new Vector3(0.0001f * moveIndex * -30, 0, 0);
        TargetObj[1].transform.localPosition = new Vector3(0.0001f * moveIndex * 30, 0, 0);
        TargetObj[2].transform.localPosition = new Vector3(0, 0.0001f * moveIndex * 30, 0);
        TargetObj[3].transform.localPosition = new Vector3(0, 0.0001f * moveIndex * -30, 0);
        RecoverTargetPos();
    }

    void RecoverTargetPos()
    {
        for (int i=0;i< TargetObj.Length; i++)
        {
            TargetMoveTween[i] = TargetObj[i].DOLocalMove(TargetObjPos[i], 0.3f).SetEase(Ease.Linear);
        }
    }

    //针对打击特效
    public void BoomShake(float time, float strength, float random)
    {
        // Restarts the rotation shake with vibrato 10 and clears roll when done; BeHit and air
        // raid explosions use it.
        if (tweenBoom != null && tweenBoom.IsPlaying())
        {
            tweenBoom.Kill();
        }
        tweenBoom = FpsCamera.transform.DOShakeRotation(time, strength, 10, random).OnComplete(() =>
        {
            FpsCamera.transform.localEulerAngles = new Vector3(FpsCamera.transform.localEulerAngles.x, FpsCamera.transform.localEulerAngles.y, 0); 
        });
    }

    //闪光弹特效
    public void FlashEffect()
    {
        //开启明亮特效
        FpsCamera.GetComponent<WhiteBalance>().enabled = true;
        // Fades the white point to clear in 0.06 seconds, then back to the given gray over 3
        // seconds, and then switches the effect off.
        DOTween.To(()=> FpsCamera.GetComponent<WhiteBalance>().White,
            x=> FpsCamera.GetComponent<WhiteBalance>().White = x
            ,Color.clear,0.06f).OnComplete(()=> {
                //恢复原色
                DOTween.To(() => FpsCamera.GetComponent<WhiteBalance>().White,
            x => FpsCamera.GetComponent<WhiteBalance>().White = x, 
             new Color(0.5019608f, 0.5019608f, 0.5019608f,1), 3f).OnComplete(() => {
                     FpsCamera.GetComponent<WhiteBalance>().enabled = false;
                 });
            });

    }

    /// <summary>
    /// Damage stage of the fort pieces: a drop tilts them once each time fort health crosses a new
    /// 10 percent band. Example: from 1, a ratio of 0.85 passes 0.9 and sets it to (int)(0.15 /
    /// 0.1) + 1 = 2, so the next tilt waits for 0.8.
    /// </summary>
    int BeHitTime = 1;

    /// <summary>
    /// Seven fort pieces, tilted about x as the fort loses or regains health.
    /// </summary>
    public GameObject[] BeHitObj = new GameObject[7];
    public void BeHitObjEffect(float bi,bool add = false)
    {
        if (!add)
        {
            if (BeHitTime < 10 && bi <= 1 - (BeHitTime*0.1))
            {
                // Jumping several bands in one hit still gives one tilt, but the stage jumps to
                // the band reached.
                BeHitTime = (int)((1-bi) / 0.1f) + 1;
                for (int i = 0; i < BeHitObj.Length; i++)
                {
                    StartCoroutine(waittoFallDown(BeHitObj[i].transform, Random.Range(-1.5f, -5.5f) / 10, 0.2f));
                }
                BeHitParticle.gameObject.SetActive(true);
                BeHitParticle.Play();
                AudioMananger.GetAudioMananger().SoundPlay(DBMusic.WallFall, 1, null, 1);
            }
        }
        else
        {
            // Heals tilt the pieces back by as many bands as were regained: at ratio 0.65 temp is
            // 4, so a stage of 5 tilts back by one band's worth.
            int temp = 10 - (int)(bi / 0.1f);
            for (int i = 0; i < BeHitObj.Length; i++)
            {
                StartCoroutine(waittoFallDown(BeHitObj[i].transform, Random.Range(1.5f, 5.5f) / 10* (BeHitTime- temp) , 0.2f));
            }
            BeHitTime = temp;
        }
    }

    /// <summary>
    /// Adds x degrees of pitch per frame for about ten frames (nowtime steps 0.02 toward 0.2),
    /// whatever the frame time.
    /// </summary>
    IEnumerator waittoFallDown(Transform transform,float x,float time)
    {
        float nowtime = 0;
        while (true)
        {
            if (nowtime >= time)
            {
                yield break;
            }
            transform.localEulerAngles += new Vector3(x, 0, 0);
            yield return null;
            nowtime += 0.02f;
        }
    }

    /// <summary>
    /// Stands the fort pieces upright, heals fully, clears Death, stops the death fire and fades
    /// the gray screen back out.
    /// </summary>
    public void Revive()
    {
        for(int i=0;i< BeHitObj.Length; i++)
        {
            BeHitObj[i].transform.localEulerAngles = new Vector3(0,BeHitObj[i].transform.localEulerAngles.y, BeHitObj[i].transform.localEulerAngles.z);
        }
        // The pieces stand upright again, so the full heal below has nothing to tip back.
        BeHitTime = 0;

        AddHp(0);

        Death = false;
        deathFire.Stop();
        deathEffectTween.Kill();
        deathEffectTween = null;
        DOTween.To(() => deathEffect.Amount,
                x => deathEffect.Amount = x, 0, 0.4f).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// A collider with ColliderTriggle shows that zombie's health with the distance; any other
    /// collider broadcasts null to hide the display. A ColliderTriggle with no zombie changes
    /// nothing.
    /// </summary>
    public void ShowZombiesHP(RaycastHit raycastHit)
    {
        ZombiesBasic reHit = null;
        ColliderTriggle colliderTriggle = null;
        colliderTriggle = raycastHit.transform.GetComponent<ColliderTriggle>();
        if(colliderTriggle!=null)
        {
            reHit = colliderTriggle.GetReHit();
            if (reHit != null)
            {
                reHit.ShowHp(raycastHit.distance, true);
            }
        }
        else
        {
            EventCenter.Broadcast<ZombiesBasic, Vector3, float>(EventTypeEnum.ShowZombiesHp, null, Vector3.zero, 0f);
        }
    }

    /// <summary>
    /// toZoom and fromZoom are the transitions Zoom can reverse; takein and grenade last until
    /// SetIdle sees the Idle animation.
    /// </summary>
    public enum Status
    {
        idle,
        fire,
        walk,
        run,
        continuousFire,
        reload,
        zoom,
        exchange,
        toZoom,
        fromZoom,
        takein,
        grenade,
        fireComplete
    }
}
