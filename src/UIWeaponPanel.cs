/*
 * Runs the weapon shop panel: it lists the weapon slots under WeaponContent, shows the chosen
 * weapon's stats, rotating model and price, and lets the player buy, upgrade and equip weapons
 * into a main or a sub slot. Start wires the buttons and calls InitShow, which reads Save; Save is
 * set in OnEnter, so OnEnter has to run first. Clicking a slot calls ShowTextAndSlider, which
 * records the shown weapon in equipNum. Buy and Equip then act on equipNum and on nowSelect_Num,
 * the slot picked with the two big buttons. Changes are written into Save.PlayerInfo, where weapon
 * ids are one-based while indexes here are zero-based.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 武器界面
/// </summary>
public class UIWeaponPanel : UIBase
{
    private CanvasGroup canvasGroup;
    public Button btn_Back;
    public Button btn_Buy;
    public Text ReloadNum;
    public Slider ReloadSmallSlider;
    public Slider ReloadSlider;
    public Text ShootSpeedNum;
    public Slider ShootSmallSlider;
    public Slider ShootSlider;
    public Text FireNum;
    public Slider FireSmallSlider;
    public Slider FireSlider;
    public Text BulletNum;
    public Slider BulletSmallSlider;
    public Slider BulletSlider;
    public Text CenterName;
    public Text MainWeaponName;
    public Text SubWeaponName;
    public Text text_Instruction;
    public Text text_NeedMoney;
    public Text text_WeaponLevel;
    public Button btn_Equip;
    public Text text_Equip;

    public GameObject WeaponContent;
    public GameObject CenterImage;
    //现在装备的武器图片
    public Image Image_mainWeapon;
    public Image Image_subWeapon;

    //购买的武器所在按钮
    public Button btn_MainWeapon;
    public Button btn_SubWeapon;

    //选中图片
    public Sprite sprite_BigSelect;
    public Sprite sprite_SmallSelect;
    /// <summary>
    /// Unselected sprites, captured before any selection swaps them, so they can be put back later.
    /// </summary>
    private Sprite Old_BigSprite;
    private Sprite Old_SmallSprite;

    //武器列表
    List<GunData> gunDatas;
    //武器模型
    private GameObject[] weapon_Obj = new GameObject[6];
    /// <summary>
    /// Its children are the weapon models, in the same order as the slots under WeaponContent;
    /// InitShow fills weapon_Obj from them by index.
    /// </summary>
    public GameObject WeaponPos;
    /// <summary>
    /// Slot icons by zero-based index, reused for the main and sub weapon images.
    /// </summary>
    private Sprite[] gunSprites = new Sprite[6];


    private SaveManangr Save;
    /// <summary>
    /// Slot buttons raised by UpAndDown; LastSelect is lowered again when another slot is clicked.
    /// </summary>
    private Transform NowSelect;
    private Transform LastSelect;

    //选中哪个武器
    private int mainWeapon;
    /// <summary>
    /// One-based weapon ids read from the save by InitShow; a sub id of 0 means there is no sub
    /// weapon.
    /// </summary>
    private int subWeapon;
    /// <summary>
    /// 1 when the main slot button is highlighted, 2 for the sub slot; Equip and EquipShow write
    /// into that slot.
    /// </summary>
    private int nowSelect_Num;
    /// <summary>
    /// Zero-based index of the weapon on show; ShowTextAndSlider sets it as its last step, and Buy,
    /// Equip and WeaponShow read it.
    /// </summary>
    private int equipNum;
   
    public ParticleSystem SlideParticle;
    private Tween Dscale;
    private Tween tween;

    //旋转武器
    Vector3 initEuler = new Vector3(270, 180, 0);
    /// <summary>
    /// Added to the model's rotation every frame by WeaponShow: 0.1 degrees about Y, so about 6
    /// degrees a second at 60 frames per second.
    /// </summary>
    Vector3 AddEuler = new Vector3(0, 0.1f, 0);
    /// <summary>
    /// Level of the shown weapon, set by ShowTextAndSlider.
    /// </summary>
    private int level;
    /// <summary>
    /// Upgrade price set by ShowNeedMoney; Buy charges this amount, so it has to belong to the
    /// weapon in equipNum.
    /// </summary>
    private int UpReduceMoney;
    private Tween rotateTween;

    public GameObject ClickImage;
    /// <summary>
    /// Index 0 plays over the main slot, index 1 over the sub slot.
    /// </summary>
    public ParticleSystem[] EquipSliderPar = new ParticleSystem[2];
    /// <summary>
    /// 是否购买
    /// </summary>
    public GameObject BuyObj;
    public GameObject UpgradeObj;
    public GameObject Lock;
    /// <summary>
    /// Image under the buy button that fades in and out while the shown price can be paid;
    /// TweenShake holds that loop so it can be killed.
    /// </summary>
    private Image UpgradeShake;
    private Tween TweenShake;
    //等级上升特效
    public ParticleSystem LevelUpParticle;

    #region--生命周期函数
    void Start()
    {
        // Weapon stats table; row i describes the weapon with one-based id i + 1.
        gunDatas = MyGame.m_gunData;

        // These buttons react on mouse down through a UIEventListener; the slot buttons set up in
        // InitShow use onClick instead.
        UIEventListener buttonListener_Back = btn_Back.gameObject.AddComponent<UIEventListener>();
        UIEventListener buttonListener_Buy = btn_Buy.gameObject.AddComponent<UIEventListener>();
        UIEventListener buttonListener_Equip = btn_Equip.gameObject.AddComponent<UIEventListener>();
        UIEventListener buttonListener_Main = btn_MainWeapon.gameObject.AddComponent<UIEventListener>();
        UIEventListener buttonListener_with = btn_SubWeapon.gameObject.AddComponent<UIEventListener>();

        buttonListener_Back.OnMouseDown += (GameObject gb) =>
        {
            ClosePanel();
        };

        buttonListener_Buy.OnMouseDown += (GameObject gb) =>
        {
            Buy();
        };

        buttonListener_Equip.OnMouseDown += (GameObject gb) =>
        {
            Equip();
        };

    //武器
    buttonListener_Main.OnMouseDown += ((GameObject gb) =>
        {
            // 1 makes the main slot the equip target.
            WhichWasSelect(1);

        });

    buttonListener_with.OnMouseDown +=((GameObject gb) =>
        {
            // 2 makes the sub slot the equip target.
            WhichWasSelect(2);

        });
        // Read before InitShow, whose WhichWasSelect call replaces both big button sprites.
        Old_BigSprite= btn_MainWeapon.image.sprite;
        UpgradeShake = btn_Buy.transform.Find("UpgradeBg/UpgradeShake").GetComponent<Image>();
        // Needs Save, which OnEnter assigns.
        InitShow();
    }
    
    public override void OnEnter()
    {
        base.OnEnter();
        if (this.canvasGroup == null)
        {
            this.canvasGroup = this.GetComponent<CanvasGroup>();
        }
        // OnExit hides the panel by moving it to DontShowPos and clearing its alpha, so entering
        // brings it back and restores alpha and input.
        this.transform.localPosition = Vector3.zero;
     
        this.canvasGroup.alpha = 1;
        this.canvasGroup.blocksRaycasts = true;
       //入场黑色遮罩
        SetBgEffect(this.gameObject, 1,0.1f);
      
        //滑动条启动
        SlideParticle.gameObject.SetActive(true);
        //Finger hand
        Save = SaveManangr.Get;
        // The finger hint shows on the first five entries: the counter goes from 0 to 4 before it
        // reaches 5.
        if (Save.PlayerInfo.EnterWeaponPanel < 5)
        {
            // Started by name so that OnExit can stop it by the same name.
            StartCoroutine("ShowFinger");
            Save.PlayerInfo.EnterWeaponPanel++;
        }
        EventCenter.Broadcast(EventTypeEnum.SetTitleText, "WEAPONS SHOP");
    }

    IEnumerator ShowFinger()
    {
        yield return new WaitForSeconds(0.2f);
        ClickImage.gameObject.SetActive(true);
        ClickImage.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
       // Pulses the hint between 0.8 and full scale without end; the coroutine hides the hint
       // after six seconds and OnExit kills the tween.
       Dscale= ClickImage.transform.DOScale(Vector3.one, 1f).SetLoops(-1, LoopType.Yoyo);
        yield return new WaitForSeconds(6f);
        ClickImage.gameObject.SetActive(false);
    }

    public override void OnPause()
    {
        base.OnPause();
        // Stops clicks reaching this panel while another panel is on top; OnResume gives them
        // back.
        this.canvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        base.OnResume();
        this.canvasGroup.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        Dscale.Kill();
        StopCoroutine("ShowFinger");
        ClickImage.gameObject.SetActive(false);

        // Shrinks the panel vertically in 0.1 seconds, then makes it invisible and moves it to
        // DontShowPos.
        this.transform.DOScaleY(0, 0.1f).OnComplete(() =>
         {
             this.canvasGroup.alpha = 0f;
             this.transform.localPosition = this.DontShowPos;
         });

    }
    #endregion

    #region--按钮响应方法
    /// <summary> 关闭界面 </summary>
    private void ClosePanel()
    {
        // The sliding particle is switched on again in OnEnter.
        SlideParticle.gameObject.SetActive(false);
        AudioMananger.Instance.SoundPlay(DBMusic.Click);
        EventCenter.Broadcast(EventTypeEnum.SetTitleText, "0");
        UIManager.Instance.PopPanel();
    }

    private void InitShow()
    {
        mainWeapon = Save.PlayerInfo.mainWeapon;
        subWeapon = Save.PlayerInfo.subWeapon;
        // Taken from the first slot before UpAndDown swaps any slot sprite, so it is the
        // unselected look shared by the slots.
        Old_SmallSprite = WeaponContent.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite;
        for (int i = 0; i < WeaponContent.transform.childCount; i++)
        {
            weapon_Obj[i] = WeaponPos.transform.GetChild(i).gameObject;
            // Each slot's button sits one level under the slot, and its icon one level under the
            // button.
            Transform trans = WeaponContent.transform.GetChild(i).GetChild(0);
       
            gunSprites[i] = trans.GetChild(0).GetComponent<Image>().sprite;
            //是否购买
            if (Save.PlayerInfo.playerWeaponList[i] == 1)
            {
                // Only owned weapons lose the lock and show their level; unowned slots keep their
                // scene state.
                trans.Find("Lock").gameObject.SetActive(false);
                trans.Find("Lv/Level").GetComponent<Text>().text = Save.PlayerInfo.WeaponLevelList[i].ToString();
                trans.Find("Lv").gameObject.SetActive(true);
            }
            // Slot names hold one-based ids, so a slot named "3" shows index 2. trans is declared
            // inside the loop, so each listener keeps its own slot.
            trans.GetComponent<Button>().onClick.AddListener(() =>
            {
               //0 在表里是第一个 下表从0开始 所以 要-1
               ShowTextAndSlider(int.Parse(trans.name) - 1);
                UpAndDown(trans);
            });
        }
        // The panel opens on the main weapon.
        ShowTextAndSlider(mainWeapon - 1);
        MainWeaponName.text = gunDatas[mainWeapon-1].Name;
        Image_mainWeapon.sprite = gunSprites[mainWeapon- 1];
        // With no sub weapon the sub slot starts highlighted, so the first Equip fills it;
        // otherwise the main slot is highlighted.
        if (subWeapon == 0)
        {
            SubWeaponName.text = "";
            Image_subWeapon.color = Color.clear;
            WhichWasSelect(2);

        }
        else
        {
            SubWeaponName.text = gunDatas[subWeapon-1].Name;
            Image_subWeapon.sprite = gunSprites[subWeapon-1];
            Image_subWeapon.color = Color.white;
            WhichWasSelect(1);
        }

        // Kills a running slide loop before a new one starts.
        tween.Kill();

        // Puts the particle at the start of the slide row; the loop below restarts from here.
        SlideParticle.transform.localPosition = new Vector3(-450f, 45f);
       // Each 4-second pass runs again from -450 to 412.
       tween= SlideParticle.transform.DOLocalMoveX(412f, 4f).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
    }

    /// <summary>
    /// which is a zero-based weapon index. LevelUp is true only after an upgrade, which leaves the
    /// small sliders alone since they already show the level-10 values.
    /// </summary>
    private void ShowTextAndSlider(int which,bool LevelUp=false)
    {

        level = Save.PlayerInfo.WeaponLevelList[which];
        // Text and slider use different scales: with Reload 5 and level 3 the text reads 53 and
        // the slider 8 / 20 = 0.4. Firefate below works the same way.
        ReloadNum.text = (gunDatas[which].Reload * 10 + level).ToString();
        ReloadSlider.value = ((gunDatas[which].Reload+level)) / 20f;

        ShootSpeedNum.text = (gunDatas[which].Firefate * 10+level).ToString();
        ShootSlider.value = ((gunDatas[which].Firefate + level)) / 20f;

        // With n = Clipsize + BulletAdd * level, the value is (n * ShotSpeed + ReloadTime) *
        // (SecondHurt + level) / n, shown to one decimal. Example: Clipsize 10, BulletAdd 2, level
        // 1 gives n = 12; with ShotSpeed 1, ReloadTime 0 and SecondHurt 4 it is 12 * 5 / 12 = 5.0,
        // and the slider is 5 / 50 = 0.1.
        FireNum.text = (((gunDatas[which].BulletAdd * level + gunDatas[which].Clipsize) * gunDatas[which].ShotSpeed + gunDatas[which].ReloadTime) * ((gunDatas[which].SecondHurt + level))
            / (gunDatas[which].BulletAdd * level + gunDatas[which].Clipsize)).ToString("f1");
        FireSlider.value = (((gunDatas[which].BulletAdd * level + gunDatas[which].Clipsize) * gunDatas[which].ShotSpeed + gunDatas[which].ReloadTime) * ((gunDatas[which].SecondHurt + level))
            / (gunDatas[which].BulletAdd * level + gunDatas[which].Clipsize)) / 50f;

        // Magazine size grows by BulletAdd per level; the slider is full at 100.
        BulletNum.text = (gunDatas[which].Clipsize + gunDatas[which].BulletAdd * level).ToString();
        BulletSlider.value = (gunDatas[which].Clipsize + gunDatas[which].BulletAdd * level) / 100f;
        if (!LevelUp)
        {

            // The small sliders use the same formulas at level 10, the highest level ShowNeedMoney
            // and Buy allow.
            BulletSmallSlider.value = (gunDatas[which].Clipsize + gunDatas[which].BulletAdd * 10) / 100f;
            FireSmallSlider.value = (((gunDatas[which].BulletAdd * 10 + gunDatas[which].Clipsize) * gunDatas[which].ShotSpeed + gunDatas[which].ReloadTime) * ((gunDatas[which].SecondHurt + 10))
         / (gunDatas[which].BulletAdd * 10 + gunDatas[which].Clipsize)) / 50f;
            ShootSmallSlider.value = ((gunDatas[which].Firefate+10)) / 20f;
            ReloadSmallSlider.value = ((gunDatas[which].Reload+10)) / 20f;
        }
        text_Instruction.text = gunDatas[which].Instructions + "";
        CenterName.text = gunDatas[which].Name;
        text_WeaponLevel.text = Save.PlayerInfo.WeaponLevelList[which].ToString();


        
        // Stops the previous rotation loop before one starts for this weapon; a coroutine started
        // by name can only be stopped by name.
        StopCoroutine("WeaponShow");
        // WeaponShow runs up to its first yield at once, so it hides weapon_Obj[equipNum] while
        // equipNum still holds the previous weapon; equipNum must only be updated after this call.
        StartCoroutine("WeaponShow", which);

        //显示购买界面
        if (Save.PlayerInfo.playerWeaponList[which] == 1)
        {
            // Owned weapon: show the upgrade state and its price.
            IsBuy(false);
            ShowNeedMoney(which);
            // The save stores one-based ids, so which plus 1 is compared.
            if (Save.PlayerInfo.mainWeapon == which + 1 || Save.PlayerInfo.subWeapon == which + 1)
            {
                text_Equip.text = "EQUIPED";
            }
            else
            {
                text_Equip.text = "EQUIP";
            }
            text_Equip.color = Color.white;
        }
        else
        {
            IsBuy(true);
            text_NeedMoney.text = gunDatas[which].Price + "";
            // Dark equip text marks a weapon that is not owned; EquipShow turns it white.
            text_Equip.color = new Color(0.08627451f, 0.05490196f, 0.047058824f, 1f);


        

          // The buy highlight pulses only while the price can be paid; the old loop is killed
          // first so that only one runs.
          if(Save.PlayerInfo.money >= gunDatas[which].Price)
            {
                TweenShake.Kill();
                UpgradeShake.color = new Color(1, 1, 1, 0);
                TweenShake = UpgradeShake.DOFade(1, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

            }
            else
            {
                UpgradeShake.color = new Color(1, 1, 1, 0);
                TweenShake.Kill();
            }
        }

        // Buy and Equip act on this index from now on.
        equipNum = which;

    }
    //升级或者购买
    private void IsBuy(bool isbuy)
    {
        // true means the weapon is not owned: the buy group and lock are shown and equip is
        // disabled; false shows the upgrade group.
        btn_Equip.interactable = !isbuy;
        Lock.SetActive(isbuy);
        BuyObj.SetActive(isbuy);
        UpgradeObj.SetActive(!isbuy);
    }


    /// <summary>
    /// Shows the upgrade price for weapon index id at its current level and stores it in
    /// UpReduceMoney for Buy.
    /// </summary>
    void ShowNeedMoney(int id)
    {
        string money = "";
        int level = Save.PlayerInfo.WeaponLevelList[id];
        // The table entry at the current level is the price of the next upgrade, so entries 0 to 9
        // are used.
        if (level < 10)
        {
            // Indexes 0 to 5 each pick their own price table, in slot order.
            switch (id)
            {
                case 0:
                    UpReduceMoney = MediumManager.Instance.PistolNeed[level];
                    break;
                case 1:
                    UpReduceMoney = MediumManager.Instance.RifleNeed[level];
                    break;
                case 2:
                    UpReduceMoney = MediumManager.Instance.GunShotNeed[level];
                    break;
                case 3:
                    UpReduceMoney = MediumManager.Instance.SubMachineNeed[level];
                    break;
                case 4:
                    UpReduceMoney = MediumManager.Instance.SniperNeed[level];
                    break;
                case 5:
                    UpReduceMoney = MediumManager.Instance.MachineNeed[level];
                    break;

            }
            money = UpReduceMoney + "";
            // Pulse the highlight only when the upgrade can be paid for.
            if (Save.PlayerInfo.money >= UpReduceMoney)
            {
                TweenShake.Kill();
                UpgradeShake.color = new Color(1, 1, 1, 0);
                TweenShake = UpgradeShake.DOFade(1, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);

            }
            else
            {
                UpgradeShake.color = new Color(1, 1, 1, 0);
                TweenShake.Kill();
            }
        }
        else
        {
            // At level 10 there is nothing left to buy: MAX is shown and the pulse stops.
            money = "MAX";
            UpgradeShake.color = new Color(1, 1, 1, 0);
            TweenShake.Kill();
        }
        text_NeedMoney.text = money;
      
    }

    IEnumerator WeaponShow(int which)
    {
        // Hides the previously shown model; this relies on the call order in ShowTextAndSlider.
        weapon_Obj[equipNum].SetActive(false);
        GameObject weapon = weapon_Obj[which];
        weapon.SetActive(true);
        weapon.transform.localEulerAngles = initEuler;
        // Runs until StopCoroutine("WeaponShow"), turning the model by AddEuler each frame.
        while (true)
        {
            yield return null;
            weapon.transform.localEulerAngles += AddEuler;
        }
    }

    //动画
    private void UpAndDown(Transform obj)
    {
        // Clicking the raised slot again does nothing, so no sound or tween repeats.
        if (NowSelect == obj) { return; }
        AudioMananger.Instance.SoundPlay(DBMusic.Click);
        NowSelect = obj;
        // Raises the clicked slot to y 25 in 0.2 s; the previous one goes back down to 0 in 0.1 s.
        tween_NowSelect=NowSelect.DOLocalMoveY(25f, 0.2f);
       
        NowSelect.GetComponent<Image>().sprite = sprite_SmallSelect;
        if (LastSelect != null)
        {
            LastSelect.DOLocalMoveY(0, 0.1f);
            LastSelect.GetComponent<Image>().sprite = Old_SmallSprite;
        }
        LastSelect = obj;
    }
    Tween tween_NowSelect;
    private void WhichWasSelect(int num)
    {
        AudioMananger.Instance.SoundPlay(DBMusic.Click);
        nowSelect_Num = num;
        // Only the chosen big button gets the selected sprite; the other gets back the sprite
        // saved in Start.
        btn_MainWeapon.image.sprite = (nowSelect_Num == 1 ? sprite_BigSelect : Old_BigSprite);
        btn_SubWeapon.image.sprite = (nowSelect_Num == 2 ? sprite_BigSelect : Old_BigSprite);

 
    }

    private void Buy()
    {
        // An active BuyObj means the shown weapon is not owned yet, so this buys it; otherwise it
        // upgrades it.
        if (BuyObj.activeSelf)
        {
            // The buy sound plays even when the money check below fails.
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Buy);
            Debug.LogError(gunDatas[equipNum].Price);
            if (Save.PlayerInfo.money >= gunDatas[equipNum].Price)
            {
                Save.PlayerInfo.playerWeaponList[equipNum] = 1;
                Save.PlayerInfo.money -= gunDatas[equipNum].Price;
                EventCenter.Broadcast(EventTypeEnum.ShowMoney);
                Debug.LogError(Save.PlayerInfo.playerWeaponList[equipNum] + "    " + equipNum);
                // Switches the panel to the upgrade state and shows the first upgrade price, which
                // also sets UpReduceMoney.
                IsBuy(false);
                ShowNeedMoney(equipNum);
                SetTips("New powerful weapon!");
                // A newly bought weapon goes straight into whichever slot is highlighted.
                EquipShow();
                // Unlocks the matching slot in the list, as InitShow does for owned weapons.
                Transform go = WeaponContent.transform.GetChild(equipNum).GetChild(0);
                Debug.LogError(go.name);
                go.Find("Lock").gameObject.SetActive(false);
                go.Find("Lv/Level").GetComponent<Text>().text = Save.PlayerInfo.WeaponLevelList[equipNum].ToString();
                go.Find("Lv").gameObject.SetActive(true);
                // GetGunInfo takes the one-based id, hence equipNum + 1.
                Debug.LogError(GunDataManager.GetGunInfo(equipNum + 1).Name);
                MediumManager.Instance.LogLockGun(GunDataManager.GetGunInfo(equipNum + 1).Name);
                LogServerManager.Instance.LogLockGun(GunDataManager.GetGunInfo(equipNum + 1).Name);
                
            }
            else
            {
                SetTips("Sorry! Your cash is not enough!");
            }
        }
        else
        {
            // At level 10 nothing happens and no tip is shown.
            if (Save.PlayerInfo.WeaponLevelList[equipNum] <10)
            {
                // UpReduceMoney was set by ShowNeedMoney for this weapon, either when it was shown
                // or after the last upgrade.
                if (Save.PlayerInfo.money >= UpReduceMoney)
                {
                    Save.PlayerInfo.money -= UpReduceMoney;
                    EventCenter.Broadcast(EventTypeEnum.ShowMoney);
                    Save.PlayerInfo.WeaponLevelList[equipNum]++;

                    WeaponContent.transform.GetChild(equipNum).GetChild(0).Find("Lv/Level").GetComponent<Text>().text= Save.PlayerInfo.WeaponLevelList[equipNum].ToString();
                    // Called after the level rises, so the price of the next upgrade (or MAX) is
                    // shown.
                    ShowNeedMoney(equipNum);
                    text_WeaponLevel.text = Save.PlayerInfo.WeaponLevelList[equipNum].ToString();
                    // true keeps the small sliders; this also restarts WeaponShow on the same
                    // model, resetting its rotation.
                    ShowTextAndSlider(equipNum, true);
                    // The level-up effect is cloned under CenterImage at y -300 and scale 0.18,
                    // flies to y 300 in 0.3 s, and is destroyed 0.2 s after it arrives.
                    ParticleSystem particle = MediumManager.Instance.CloneParticle(LevelUpParticle, CenterImage.transform, new Vector3(0, -300,0), new Vector3(0.18f, 0.18f, 0.18f), Vector3.zero);
                    particle.gameObject.SetActive(true);
                    particle.Play();
                    particle.transform.DOLocalMoveY(300, 0.3f).OnComplete(() =>
                    {
                        StartCoroutine(WaitToDes(particle.gameObject));
                    });
                    AudioMananger.GetAudioMananger().SoundPlay(DBMusic.LevelUp);
                }
                else
                {
                    SetTips("Sorry! Your cash is not enough!");
                }
            }
        }
    }

  IEnumerator WaitToDes(GameObject go)
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(go);
    }

    /// <summary>
    /// Equips the shown weapon into the highlighted slot, and swaps the two slots when the weapon
    /// already sits in the other one.
    /// </summary>
    private void Equip()
    {
        //equip if SubWeapon is came
        if (nowSelect_Num==1 &&equipNum+1 == Save.PlayerInfo.subWeapon)
        {
            // Main slot chosen for the current sub weapon: the two swap. With main 2, sub 5 and
            // weapon id 5 shown, main becomes 5 and sub becomes 2.
            Save.PlayerInfo.subWeapon = Save.PlayerInfo.mainWeapon;
            Save.PlayerInfo.mainWeapon = equipNum+1;
            EquipShow(true);

        }
        else if (nowSelect_Num == 2 && equipNum + 1 == Save.PlayerInfo.mainWeapon&& Save.PlayerInfo.subWeapon !=0)
        {
            // Sub slot chosen for the current main weapon: they swap, but only when a sub weapon
            // exists; with no sub, the main weapon stays where it is.
            Save.PlayerInfo.mainWeapon = Save.PlayerInfo.subWeapon;
            Save.PlayerInfo.subWeapon = equipNum+1;
            EquipShow(true);


        }
        // ShowTextAndSlider sets EQUIPED when the weapon is already main or sub, and a swap above
        // sets it too, so in those cases this only plays the sound; otherwise the weapon fills the
        // highlighted slot.
        if (text_Equip.text == "EQUIPED")
        {
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Equip);
        }
        else
        {
            EquipShow();
        }
    }

    /// <summary>
    /// together is true after a swap, and then both slots are redrawn from the save; otherwise the
    /// shown weapon is written into the highlighted slot as id equipNum + 1.
    /// </summary>
    private void EquipShow(bool together = false)
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Equip);
        text_Equip.text = "EQUIPED";
        text_Equip.color = Color.white;
        if (!together)
        {
            if (nowSelect_Num == 1)
            {
                Save.PlayerInfo.mainWeapon = equipNum + 1;
                MainWeaponName.text = gunDatas[equipNum].Name;
                Image_mainWeapon.sprite = gunSprites[equipNum];
                // Plays the sweep over the slot that changed: 0 for main, 1 for sub.
                SetSmallSliderMove(0);
            }
            else
            {
                Save.PlayerInfo.subWeapon = equipNum + 1;
                SubWeaponName.text = gunDatas[equipNum].Name;
                Image_subWeapon.sprite = gunSprites[equipNum];
                // Restores the sub image, which InitShow clears when there is no sub weapon.
                Image_subWeapon.color=Color.white;
                SetSmallSliderMove(1);
            }
        }
        else
        {
            MainWeaponName.text = gunDatas[Save.PlayerInfo.mainWeapon-1].Name;
            Image_mainWeapon.sprite = gunSprites[Save.PlayerInfo.mainWeapon-1];
            SubWeaponName.text = gunDatas[Save.PlayerInfo.subWeapon-1].Name;
            Image_subWeapon.sprite = gunSprites[Save.PlayerInfo.subWeapon-1];
            Image_subWeapon.color = Color.white;
            SetSmallSliderMove(0);
            SetSmallSliderMove(1);
        }
    }

    private void SetSmallSliderMove(int id)
    {
        EquipSliderPar[id].gameObject.SetActive(true);
        EquipSliderPar[id].Play();
        // Sweeps the particle to x 170 in 0.32 s, then hides it and puts it back at x -240, ready
        // for the next sweep.
        EquipSliderPar[id].transform.DOLocalMoveX(170f, 0.32f).SetEase(Ease.Linear).OnComplete(() =>
         {
             EquipSliderPar[id].gameObject.SetActive(false);
             EquipSliderPar[id].transform.localPosition = new Vector3(-240, 0, 0f);
         });
    }
    #endregion
}
