/*
 * Runs the main menu: it shows level, experience, money and the stage page, pages between stage
 * maps by buttons or horizontal swipes, opens a mission's select panel on a SetStage event, and
 * fades to the loading scene on Play. Paging uses the two pooled pages in BgPool, which swap roles
 * on each move while GetItemListInfo refreshes the incoming page's missions. Start adds button and
 * EventCenter listeners that OnDestroy removes, and OnPause/OnResume set IsPause, which Update
 * checks. Two polling coroutines share the red-point badge through isOver and isDailyOver.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMainPanel : UIBase
{
    public Button btn_Weapon;
    public Button btn_Shop;
    public Button btn_Setting;
    public Button btn_Left;
    public Button btn_Right;
    public Button btn_Back;
    public Button btn_Play;
    public Button btn_Money;
    public Button btn_Strength;
    public Text text_Name;
    public Text text_NowLevel;
    public Text text_NowStage;
    public Text text_NowMoney;
    public Text text_Red;
    public Image image_Avatar;
    public Slider slider_Exp;
    public Image image_Play;
    public Image image_RedPoint;
    public GameObject SelectPanel;
    public GameObject FrogParticle;
    public GameObject EffectCamera;
    public Transform TipsPool;
    /// <summary>
    /// Start fills each slot from the StrengthBg child at the same index, so StrengthBg needs at
    /// least as many children as the array has slots.
    /// </summary>
    public Image[] images_Strength = new Image[12];
    /// <summary>
    /// Filled from TipsPool's children in Start only while the saved wave is under 10;
    /// waitToOpenTips then picks one of its three slots at random.
    /// </summary>
    private Transform[] transforms = new Transform[3];
    private CanvasGroup canvasGroup;
    private RectTransform rect;
    /// <summary>
    /// Two page objects that trade roles on every page move; index 0 starts centered and index 1 is
    /// parked one width to the right.
    /// </summary>
    public GameObject[] BgPool = new GameObject[2];

    /// <summary>
    /// Zero-based page index. Init derives it as (wave - 1) / 9, so wave 10 gives page 1, and it
    /// drives the STAGE title and the mission numbers set in GetItemListInfo.
    /// </summary>
    public int WhichBg;//当前场景
    /// <summary>
    /// One overlay per page, indexed like BgPool, faded up and back down during a page swap.
    /// </summary>
    public Image[] BlackImagePool = new Image[2];
    public Image LoadToBattlePanel;
    public Sprite[] RankSprite = new Sprite[12];
    public ParticleSystem SlideParticle;
    public ParticleSystem FailTipsPar;
    /// <summary>
    /// False while a page slide runs; the incoming page's move completing sets it back to true, so
    /// Left and Right ignore input for that second.
    /// </summary>
    bool canclick = true;
    int whichOne;//两个场景的切换
    int lastone; //场景动画里做遮罩做的透明度动画
    List<GameObject> ItemList = new List<GameObject>();
    GameObject Map;
    GameObject NowBg;
    /// <summary>
    /// Read once in Init; GetItemListInfo passes nowWave - 1 to each mission item.
    /// </summary>
    int nowWave;//当前关卡
    int width;    //宽度
    /// <summary>
    /// Holds (width, 0, 0), the offset where the off-screen page is parked on either side.
    /// </summary>
    Vector3 vector;    //宽度
    SaveManangr SaveData;//记录保存数据
    public GameObject StrengthBg;
    bool IsPause;//当前是否在主界面，或在功能界面，暂停点击(功能界面足果放到自己的父亲里，不能直接做到挡住点击事件，点击会穿过功能界面，进入当前界面)
    /// <summary>
    /// Set only when the entry fade finishes; until then SetTitleText("0") does not switch on the
    /// effect toggled by SetFrogEffect.
    /// </summary>
    bool canOpenFrog;
    public GameObject ParisePanel;
    public GameObject PariseConfirmcON;
    public GameObject PariseCut;
    public GameObject YES;
    public GameObject LATER;
    public GameObject GIVE;
    public GameObject PriseButton;
    public GameObject bgClose;
    /// <summary>
    /// Press and drag positions in the local space of rect, so swipe distances are in canvas units
    /// rather than raw pixels.
    /// </summary>
    Vector2 ClickPos;
    Vector2 MovePos;
    bool SlideMove;
    WaveDataStage m_WaveDataStage;
    /// <summary>
    /// Looping move of SlideParticle; OpenStage kills the old one before starting a new one.
    /// </summary>
    Tween tween;
    /// <summary>
    /// Endless yoyo pulse on image_Play started by OpenStage and killed by Back.
    /// </summary>
    Tween PlayDoScale;
    /// <summary>
    /// One flag per reward timer; when both are set the badge text reads "2".
    /// </summary>
    bool isOver;
    bool isDailyOver;
    TimeSpan NowTIme;
    TimeSpan LastTime;
    TimeSpan DailyNowTime;
    TimeSpan DailyLastTime;

    /// <summary>
    /// bgClose, LATER and GIVE call this so that the next EventAdd starts from no handlers.
    /// </summary>
    public void DesEvent()
    {
        UIEventListener.GET(YES).DesOnClickEvent();
        UIEventListener.GET(LATER).DesOnClickEvent();
        UIEventListener.GET(GIVE).DesOnClickEvent();
        UIEventListener.GET(bgClose).DesOnClickEvent();
    }
    /// <summary>
    /// Called each time PriseButton opens the praise panel.
    /// </summary>
    public void EventAdd()
    {
        UIEventListener.GET(bgClose).OnClick += (a) =>
        {
            ParisePanel.SetActive(false);
            // Handlers are added each time the panel opens in EventAdd. They must be removed on
            // close or the next open would stack duplicates.
            DesEvent();
        };
        UIEventListener.GET(YES).OnClick += (a) =>
        {
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
            PariseCut.gameObject.SetActive(true);
            PariseConfirmcON.gameObject.SetActive(false);
            //感谢奖励
            SaveManangr.Get.PlayerInfo.money += 2000;
            ShowMoney();
            // Start passes this key to GetSaveParise to decide PriseButton's visibility; the
            // button is also hidden right away below.
            SaveManangr.Get.SetSaveParise("Praise", 0);
            PriseButton.SetActive(false);
        };
        UIEventListener.GET(LATER).OnClick += (a) =>
        {
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
            ParisePanel.SetActive(false);
            PariseConfirmcON.gameObject.SetActive(false);
            DesEvent();
        };
        UIEventListener.GET(GIVE).OnClick += (a) =>
        {
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
            ParisePanel.SetActive(false);
            // Opens the store page in the platform's browser after closing the panel.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
            DesEvent();
        };
    }
    public override string ToString()
    {
        return base.ToString();
    }

    void Start()
    {
        // Visibility comes from the saved praise flag.
        PriseButton.SetActive(SaveManangr.Get.GetSaveParise("Praise", 1));
        var PriseBtn = PriseButton.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener = btn_Weapon.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener1 = btn_Shop.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener2 = btn_Setting.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener3 = btn_Left.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener4 = btn_Right.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener5 = btn_Back.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener6 = btn_Play.gameObject.AddComponent<UIEventListener>();
        UIEventListener eventListener7 = btn_Money.gameObject.AddComponent<UIEventListener>();
       
        PriseBtn.OnClick+= (a) =>
        {
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
            ParisePanel.SetActive(true);
            // The panel pops in by scaling from zero to full size over 0.3 s.
            ParisePanel.transform.localScale = Vector3.zero;
            ParisePanel.transform.DOScale(Vector3.one, 0.3f);
            PariseConfirmcON.SetActive(true);
            PariseCut.SetActive(false);
            EventAdd();
        };
        
        // Menu buttons act on OnMouseDown, so each action fires on press rather than on release.
        eventListener.OnMouseDown += (gb) =>
        {
            Weapon();
            FailTipsPar.Stop();
        };
        eventListener1.OnMouseDown += (gb) =>
        {
            Shop();
            CloseFailtips();
        };
        eventListener2.OnMouseDown += (gb) =>
        {
            Setting();
            CloseFailtips();
        };
        eventListener3.OnMouseDown += (gb) =>
        {
            Left();
            CloseFailtips();
        };
        eventListener4.OnMouseDown += (gb) =>
        {
            Right();
            CloseFailtips();
        };
        // Back and Play leave the fail tip particle as it is.
        eventListener5.OnMouseDown += (gb) =>
        {
            Back();
        };
        eventListener6.OnMouseDown += (gb) =>
        {
            Play();
        };
        eventListener7.OnMouseDown += (gb) =>
        {
            GotoMoneyPanel();
            CloseFailtips();
        };
        // Fetched lazily here and in OnEnter, so whichever runs first sets it.
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }
        // Each listener here has a matching RemoveListener in OnDestroy.
        EventCenter.AddListener<int>(EventTypeEnum.SetStage, OpenStage);
        EventCenter.AddListener<string>(EventTypeEnum.SetTitleText, SetTitleText);
        EventCenter.AddListener(EventTypeEnum.ShowMoney, ShowMoney);
        EventCenter.AddListener<int>(EventTypeEnum.OutSideCloseRed, ClosePointOutside);
        AudioMananger.GetAudioMananger().BGMPlay("SelectBgm");
        SaveData = SaveManangr.Get;
        // Update converts screen positions into this parent rect's local space to measure swipes.
        rect = transform.parent.GetComponent<RectTransform>();
        for (int i = 0; i < images_Strength.Length; i++)
        {
            images_Strength[i] = StrengthBg.transform.GetChild(i).GetComponent<Image>();
        }
        // SaveData must be assigned before Init, which reads the saved player info.
        Init();
        // Started by name so each coroutine can stop or restart itself by the same string.
        StartCoroutine("waitToComputeRed");
        StartCoroutine("waitToComputeRed2");
        if (SaveData.PlayerInfo.wave < 10)
        {
            for (int i = 0; i < TipsPool.childCount; i++)
            {
                transforms[i] = TipsPool.GetChild(i);
            }
            StartCoroutine(waitToOpenTips());
        }
    }
    void Init()
    {
        // A screen wider than 16:9 uses its own pixel width, e.g. 2400x1080 gives 2400; a
        // 1920x1080 screen is exactly 16:9, not wider, so it gets 1920.
        if ((float)Screen.width / Screen.height > (16f / 9f))
        {
            width = Screen.width;
        }
        else
        {
            width = 1920;
        }
        vector = new Vector3(width, 0, 0);
        NowBg = BgPool[0];//初始场景
        BgPool[1].transform.localPosition = vector;//第二个场景默认放到右边
        nowWave = SaveManangr.Get.PlayerInfo.wave;
        WhichBg = (nowWave - 1) / 9;
        LeftAndRightButton();
        // "0" is the sentinel that makes SetTitleText show "STAGE n" for the current page.
        SetTitleText("0");

        text_NowMoney.text = SaveData.PlayerInfo.money.ToString();
        // At level 101 the bar uses the level's own row instead of the next. Example: level 5 with
        // Exp 150 and a level 6 row of 300 gives a slider of 0.5.
        var m_expData = SaveData.PlayerInfo.Level == 101 ? ExpDataManager.GetExpInfo(SaveData.PlayerInfo.Level) : ExpDataManager.GetExpInfo(SaveData.PlayerInfo.Level + 1);
        var expData = ExpDataManager.GetExpInfo(SaveData.PlayerInfo.Level);
        text_NowLevel.text = SaveData.PlayerInfo.Level.ToString();
        text_Name.text = expData.Name;
        slider_Exp.value = (float)SaveData.PlayerInfo.Exp / m_expData.Exp;
        // RankSprite values are 1-based, so value 1 maps to slot 0.
        image_Avatar.sprite = RankSprite[expData.RankSprite - 1];
        // The shared avatar only changes when it differs, so it ends up equal to the current rank
        // sprite either way.
        MonoSingleton<MediumManager>.Instance.AvatarSprite = MonoSingleton<MediumManager>.Instance.AvatarSprite != RankSprite[expData.RankSprite - 1] ? RankSprite[expData.RankSprite - 1] : MonoSingleton<MediumManager>.Instance.AvatarSprite;
        GetItemListInfo();
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener<int>(EventTypeEnum.SetStage, OpenStage);
        EventCenter.RemoveListener<string>(EventTypeEnum.SetTitleText, SetTitleText);
        EventCenter.RemoveListener(EventTypeEnum.ShowMoney, ShowMoney);
        EventCenter.RemoveListener<int>(EventTypeEnum.OutSideCloseRed, ClosePointOutside);
        UIEventListener.GET(PriseButton).DesOnClickEvent();
    }
    /// <summary>
    /// Restores full alpha and raycast blocking, then starts the entry fade.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;

        WaitToEnterScene();
        Debug.LogError("这里没执行");
    }

    /// <summary>
    /// Another panel is on top: raycasts are blocked and IsPause stops Update from reading swipes.
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();
        IsPause = true;
        canvasGroup.blocksRaycasts = false;
    }
    public override void OnResume()
    {
        base.OnResume();
        IsPause = false;
        canvasGroup.blocksRaycasts = true;
    }
    public override void OnExit()
    {
        base.OnExit();
    }

    public void OnClosePanel()
    {
        UIManager.Instance.PopPanel();
    }

    void Weapon()
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
        UIManager.Instance.PushPanel(UIPanelType.UIWeaponPanel);
    }

    void Shop()
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
        UIManager.Instance.PushPanel(UIPanelType.UIShopPanel);
    }

    void Setting()
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
        UIManager.Instance.PushPanel(UIPanelType.UISettingPanel);
    }

    /// <summary>
    /// The click sound plays even when the move is refused by canclick or by being on page 0.
    /// </summary>
    void Left()
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
        if(!canclick)
        {
            return;
        }
        if (WhichBg == 0)
        {
            return;
        }
        WhichBg--;
        LeftAndRightButton();
        SetLeftOrRight(0);
        SetTitleText("0");
    }

    void Right()
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
        if (!canclick)
        {
            return;
        }
        // The last page is the one LeftAndRightButton hides btn_Right on; a swipe calls this
        // method directly, so the bound is checked here too.
        if (WhichBg >= SaveData.PlayerInfo.MissionSNumList.Count / 10)
        {
            return;
        }
            WhichBg++;
        LeftAndRightButton();
            SetLeftOrRight(1);
            SetTitleText("0");
    }

    /// <summary>
    /// Page 0 is checked first, so its layout wins when the last page is also page 0.
    /// </summary>
    void LeftAndRightButton()
    {
        if (WhichBg == 0)
        {
            btn_Left.gameObject.SetActive(false);
            btn_Right.gameObject.SetActive(true);
            return;
        }
        // The last page is MissionSNumList.Count / 10. With 25 entries that is page 2, and the
        // right button is hidden there and the left one shown.
        if (WhichBg == SaveData.PlayerInfo.MissionSNumList.Count / 10)    //如果当前关卡数等于数量除10向下取整（要注意一下数量是负数除十再向下去整会变成-1）
        {
            btn_Left.gameObject.SetActive(true);
            btn_Right.gameObject.SetActive(false);
            return;
        }
        if (!btn_Left.gameObject.activeSelf)    //都不符合上述情况，左右都打开
        {
            btn_Left.gameObject.SetActive(true);
        }
        if (!btn_Right.gameObject.activeSelf)
        {
            btn_Right.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// A press records the start point; while held, a horizontal drag past 200 units pages once.
    /// Example: press at x 500 and drag to x 250 gives 250 &gt; 200, so Right runs and SlideMove
    /// goes false until the next press.
    /// </summary>
    void Update()
    {
        if (IsPause)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, Input.mousePosition, Camera.main, out ClickPos);
            MovePos = ClickPos;
            SlideMove = true;

        }
        if (Input.GetMouseButton(0) && SlideMove == true)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, Input.mousePosition, Camera.main, out MovePos);

            if ((ClickPos.x - MovePos.x) > 200)
            {
              
                Right();
                SlideMove = false;
            }
            else if ((ClickPos.x - MovePos.x) < -200)
            {
             
                Left();
                SlideMove = false;
            }
        }
  
        if (Input.GetMouseButtonUp(0))
        {
            SlideMove = false;
        }        
    }
    /// <summary>
    /// direc 0 moves to the left page: the incoming page is placed at -width and the outgoing one
    /// slides to +width; direc 1 is the mirror image.
    /// </summary>
    void SetLeftOrRight(int direc)
    {   
        lastone = whichOne;
        canclick = false;
        // whichOne toggles between the two pooled pages. NowBg must be set before
        // GetItemListInfo, which reads missions from the incoming page.
        whichOne = whichOne == 0 ? 1: 0;
        NowBg = BgPool[whichOne];
        GetItemListInfo();

        if (direc == 0)
        {
            BgPool[whichOne].transform.localPosition = -vector;
            // SetUpdate(true) makes the outgoing slide run on unscaled time.
            BgPool[lastone].transform.DOLocalMoveX((vector.x), 1f).SetUpdate(true);
        }
        else
        {
            BgPool[whichOne].transform.localPosition = vector;
            BgPool[lastone].transform.DOLocalMoveX((-vector.x), 1f).SetUpdate(true);
        }

        // Both overlay fades take 0.5 s up and 0.5 s down, matching this 1 s slide.
        BgPool[whichOne].transform.DOLocalMoveX(0, 1f).OnComplete(()=> { canclick = true; });
        //透明遮罩层移动（并且，当场景动画快要结束时候，再switch一下透明度）
        BlackImagePool[whichOne].DOFade(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            BlackImagePool[whichOne].DOFade(0f, 0.5f).SetEase(Ease.Linear);
        });
        BlackImagePool[lastone].DOFade(1f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            BlackImagePool[lastone].DOFade(0f, 0.5f).SetEase(Ease.Linear);
        });
    }

    /// <summary>
    /// Receives the mission number from the SetStage event, loads its wave data and opens the
    /// select panel. The broadcast title reaches SetTitleText, which shows "MISSION n" and turns
    /// the effect off.
    /// </summary>
    void OpenStage(int stage)
    {
        AudioMananger.Instance.SoundPlay(DBMusic.Click, 1f);
        Debug.LogError(stage);
        m_WaveDataStage = ZombiesDataMananger.GetWaveData(stage);
        // Scales between 1 and 1.2 every second, looping forever until Back kills it.
        PlayDoScale = image_Play.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1).SetLoops(-1, LoopType.Yoyo);
        PlayDoScale.Play();
        EventCenter.Broadcast<string>(EventTypeEnum.SetTitleText, "MISSION " + stage);
        SetBgEffect(SelectPanel, 1f, 0.1f, true);
        SelectPanel.gameObject.SetActive(true);
        tween.Kill(false);
        // Screen.width / 2 is integer division. On a 1920-wide screen the particle starts at x
        // -1060 and sweeps to 1160 every 4 s.
        SlideParticle.transform.localPosition = new Vector3(-Screen.width / 2-100, -25, 0);
        tween = SlideParticle.transform.DOLocalMoveX(Screen.width/2+200,4f).SetLoops(-1).SetEase(Ease.Linear);
        SetFrogEffect(false);
    }

    /// <summary>
    /// "0" shows the page title and, once the entry fade is done, the effect; any other text is
    /// shown as given and turns the effect off.
    /// </summary>
    void SetTitleText(string content)
    {
        if (content == "0")
        {
            text_NowStage.text = "STAGE " + (WhichBg + 1);
            if (canOpenFrog==true)
            {
                SetFrogEffect(true);
                return;
            }
        }
        else
        {
            text_NowStage.text = content;
            SetFrogEffect(false);
        }

    }

    /// <summary>
    /// Undoes OpenStage: spawns a click particle at the pointer, stops the Play pulse, resets the
    /// title and hides the select panel.
    /// </summary>
    void Back()
    {
        AudioMananger.Instance.SoundPlay(DBMusic.Click, 1f);
 
        UIManager.Instance.LoadObjToShow("click", ResourceMananger.GetParticle(GameEnum.ParticleType.ClickParticle).gameObject, 1f
           , transform.parent, UIManager.Instance.CurrMousePosition(transform, Camera.main), new Vector3(0.02f, 0.02f, 0.02f));
        SetFrogEffect(true);
        PlayDoScale.Kill(false);

        EventCenter.Broadcast<string>(EventTypeEnum.SetTitleText, "0");
        SetBgEffect(SelectPanel.gameObject, 0f, 0.1f, false);
        SelectPanel.gameObject.SetActive(false);
    }

    void Play()
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
        WaitToJumpScene();
    }

    void GotoMoneyPanel()
    {
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click, 1f);
        UIManager.Instance.PushPanel(UIPanelType.UIMoneyPanel);
    }
    /// <summary>
    /// The particle and its camera are always switched together.
    /// </summary>
    private void SetFrogEffect(bool open)
    {
        FrogParticle.SetActive(open);
        EffectCamera.SetActive(open);
    }

    /// <summary>
    /// The second child of the current page holds the mission items. The list is rebuilt from that
    /// page on each call.
    /// </summary>
    void GetItemListInfo()
    {
        Map = NowBg.transform.GetChild(1).gameObject;
        if (ItemList.Count > 0)
        {
            ItemList.Clear();
        }
        for (int i = 0; i < Map.transform.childCount; i++)
        {
            ItemList.Add(Map.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < ItemList.Count; i++)
        {
            // With WhichBg 1 and i 0 this passes mission 10, compared against nowWave-1 cleared
            // waves.
            ItemList[i].transform.GetComponent<MissionItem>().SetStatus(nowWave - 1, (WhichBg * 9 + i + 1));
        }
    }

    void ShowMoney()
    {      
        text_NowMoney.text = SaveData.PlayerInfo.money.ToString();
    }


    /// <summary>
    /// The loading cover fades to transparent over 1 s. On completion it is hidden, the effect is
    /// allowed, and one fail tip may show.
    /// </summary>
    private void WaitToEnterScene()
    {
        SetFrogEffect(false);
        LoadToBattlePanel.gameObject.SetActive(true);

        LoadToBattlePanel.DOFade(0, 1).SetEase(Ease.InExpo).OnComplete(() =>
        {
            LoadToBattlePanel.gameObject.SetActive(false);
            canOpenFrog = true;
            SetFrogEffect(true);
            // The tip appears only up to wave 30 and while the shared FailedTips flag is set;
            // clearing the flag here means it shows once per setting.
            if (SaveData.PlayerInfo.wave <= 30&&MonoSingleton<MediumManager>.Instance.FailedTips)//！！！！位置根据按钮做动画
            {
                // Random.value picks the weapon or the shop button position with even odds.
                FailTipsPar.transform.localPosition= UnityEngine.Random.value>0.5?btn_Weapon.transform.localPosition: btn_Shop.transform.localPosition;
                MonoSingleton<MediumManager>.Instance.FailedTips = false;
                FailTipsPar.gameObject.SetActive(true);
                FailTipsPar.Play();
            }
        });
    }
    /// <summary>
    /// Fades the cover to opaque over 1 s, then loads the loading scene.
    /// </summary>
    private void WaitToJumpScene()
    {
        SlideParticle.gameObject.SetActive(false);
        SetFrogEffect(false);
        LoadToBattlePanel.gameObject.SetActive(true);

        LoadToBattlePanel.DOFade(1, 1f).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            UIManager.Instance.LoadScene("LoadingScene");
        });
    }
    /// <summary>
    /// 每隔给幸运点（一天，）红点两个（幸运点，资金两个红点）
    /// </summary>
    IEnumerator waitToComputeRed()
    {
        NowTIme = new System.TimeSpan(DateTime.Now.Ticks);
        Debug.LogError(SaveData.PlayerInfo.LastGainTime);
       DateTime timeya = DateTime.Parse(SaveData.PlayerInfo.LastGainTime);
       LastTime = new TimeSpan(timeya.Ticks);
        if (NowTIme.Subtract(LastTime).TotalSeconds >= 7200)
        {
            image_RedPoint.gameObject.SetActive(true);
            if (isDailyOver) { text_Red.text = "2"; }
            isOver = true;
            yield return null;
            StopCoroutine("waitToComputeRed");
        }
        else
        {
            // While waiting, the badge shows "1" if the daily timer already finished, otherwise it
            // is hidden.
            if (isDailyOver) { text_Red.text = "1"; }
            else
            {
                if (image_RedPoint.gameObject.activeSelf) { image_RedPoint.gameObject.SetActive(false); }

            }
            Debug.LogError(NowTIme.Subtract(LastTime).TotalSeconds+ "   时间没走完");
            yield return new WaitForSeconds(30f);
            // Each wait ends by starting a fresh coroutine by name rather than looping.
            StartCoroutine("waitToComputeRed");
        }
    }

    /// <summary>
    /// Same polling as waitToComputeRed, against LastDailyGainTime with a 43200 s (12 hour)
    /// threshold, setting isDailyOver.
    /// </summary>
    IEnumerator waitToComputeRed2()
    {
        DailyNowTime = new System.TimeSpan(DateTime.Now.Ticks);
        Debug.LogError(SaveData.PlayerInfo.LastDailyGainTime);
        DateTime timeya = DateTime.Parse(SaveData.PlayerInfo.LastDailyGainTime);
        DailyLastTime = new TimeSpan(timeya.Ticks);
        if (DailyNowTime.Subtract(DailyLastTime).TotalSeconds >= 43200)
        {
            image_RedPoint.gameObject.SetActive(true);
            if (isOver) { text_Red.text = "2"; }
            isDailyOver = true;
            yield return null; 
            StopCoroutine("waitToComputeRed2");
        }
        else
        {
            if (isOver) { text_Red.text = "1"; }
            else
            {
                if (image_RedPoint.gameObject.activeSelf) { image_RedPoint.gameObject.SetActive(false); }

            }
            Debug.LogError(DailyNowTime.Subtract(DailyLastTime).TotalSeconds + "   时间没走完");
            yield return new WaitForSeconds(30f);
            StartCoroutine("waitToComputeRed2");
        }
    }
    /// <summary>
    /// num 1 clears the 2-hour flag and any other value clears the 12-hour flag. The badge hides
    /// when both are clear, else it shows "1".
    /// </summary>
    void ClosePointOutside(int num)
    {
        if (num == 1) { isOver = false; }
        else { isDailyOver = false; }
        if (isOver == false && isDailyOver == false)
        {
            image_RedPoint.gameObject.SetActive(false);
        }
        else
        {
            text_Red.text = "1";
        }
    }
    /// <summary>
    /// Stops the fail tip particle only if it is playing.
    /// </summary>
    void CloseFailtips()
    {
        if (FailTipsPar.isPlaying)
        {
            FailTipsPar.Stop();
        }
    }

    IEnumerator waitToOpenTips()
    {
        // Random.Range with ints excludes the upper bound, so the index is 0, 1 or 2.
        int whichiwant = UnityEngine.Random.Range(0, transforms.Length);
        Image image_Tips = transforms[whichiwant].GetComponent<Image>();
        // Each tip object needs a child named "TipsText".
        Text text_Tips = transforms[whichiwant].Find("TipsText").GetComponent<Text>();
        switch(whichiwant)
        {
            case 0: text_Tips.text = "There are more skills to choose ！";break;
            case 1: text_Tips.text = "There are more weapons to choose ！"; break;
            case 2: text_Tips.text = "You can buy props and coins here!"; break;
        }
        // Tips start fully transparent, fade in over 0.5 s, and start fading out 4 s later, hiding
        // when the fade completes.
        image_Tips.color = new Color(1, 1, 1, 0);
        text_Tips.color = new Color(1, 1, 1, 0);
        image_Tips.gameObject.SetActive(true);
        image_Tips.DOFade(1, 0.5f);
        text_Tips.DOFade(1, 0.5f);
        yield return new WaitForSeconds(4f);
        text_Tips.DOFade(0, 0.5f);
        image_Tips.DOFade(0, 0.5f).OnComplete(()=> { image_Tips.gameObject.SetActive(false); });
    }
}
