/*
 * End-of-mission results panel. On Start it hides the medal and buttons and rolls a reward
 * multiplier. DataShow then reads the run's results from MediumManager, picks a medal tier from
 * the remaining health fraction, pays coins and experience into the save, updates mission progress
 * and starts the staged reveal. Single collects the base reward and returns to MainScene. Double
 * shows a video ad, and the BalanceDoubleReward event, handled by DoubleCallBack, adds the
 * multiplied bonus and then runs the Single path.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBalancePanel :UIBase
{
    #region Field
    public GameObject[] SPool = new GameObject[3];
    public Text text_Mission;
    public Text text_Killed;
    public Text text_Head;
    public Text text_Reward;
    public Text text_SingleReward;
    public Text text_DoubleReward;
    public Text text_Double;
    public Sprite sprite_Green;
    public Sprite sprite_Purple;
    public Sprite sprite_Blue;
    public Sprite m_3x;
    public GameObject Title;


    public Image image_Medal;
    public Image JumpImage;
    public Image m_3xImage;
    public Button btn_Single;
    public Button btn_Double;
    public ParticleSystem RotateLightPar;
    public ParticleSystem LightRayPar;
    public ParticleSystem DropMoneyPar;
    CanvasGroup canvasGroup;
    SaveManangr Save;
    ExpData expData;
    Vector3 TitlePos;
    bool YouWin;
    int totalMoney;
    /// <summary>
    /// Set once a reward is claimed, so Single runs its payout and scene load only once.
    /// </summary>
    bool HaveGet;
    /// <summary>
    /// Extra reward multiples paid by the double path: 1 or 2, shown as X2 or X3.
    /// </summary>
    int doubleCount;
    /// <summary>
    /// True after a video reward, which suppresses the interstitial in Single.
    /// </summary>
    bool Seedouble;
    #endregion
    #region Main
    private void Awake()
    {
        // A black overlay fades out over one second to reveal the panel, and Single reuses it to
        // fade back to black.
        JumpImage.color = Color.black;
        JumpImage.gameObject.SetActive(true);
        JumpImage.DOFade(0, 1).OnComplete(() =>
        {
            JumpImage.gameObject.SetActive(false);
        });
    }
    void Start()
    {
        m_3xImage = btn_Double.transform.GetComponent<Image>();
        image_Medal.gameObject.SetActive(false);
        btn_Single.gameObject.SetActive(false);
        btn_Double.gameObject.SetActive(false);
        TitlePos = Title.transform.localPosition;
        // Title starts 300 units above its resting spot so waitToDataShow can slide it down.
        Title.transform.localPosition = TitlePos + new Vector3(0, 300, 0);
        text_Mission.color = new Color(1, 1, 1, 0);
        Save = SaveManangr.Get;
        // The experience needed comes from the next level's entry, except at level 101, where the
        // current entry is reused.
        if (Save.PlayerInfo.Level == 101)
            expData = ExpDataManager.GetExpInfo(Save.PlayerInfo.Level);
        else
            expData = ExpDataManager.GetExpInfo(Save.PlayerInfo.Level + 1);
        // Registered here and removed in OnDestroy, so a destroyed panel no longer receives the
        // double-reward event.
        EventCenter.AddListener(EventTypeEnum.BalanceDoubleReward, DoubleCallBack);
        UIEventListener m_single = btn_Single.gameObject.AddComponent<UIEventListener>();
        UIEventListener m_Double = btn_Double.gameObject.AddComponent<UIEventListener>();
        m_single.OnMouseDown += gb =>
        {
            Single();
        };
        m_Double.OnMouseDown += gb =>
        {
            Double();
        };
        // Random.Range with ints returns 0 to 9, so 4 to 9 give doubleCount 2 (a 60% chance, shown
        // with the 3x sprite) and 0 to 3 give 1.
        doubleCount = UnityEngine.Random.Range(0, 10) >= 4 ? 2 : 1;

        if (doubleCount == 2)
        {
            m_3xImage.sprite = m_3x;
        }
        DataShow();
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener(EventTypeEnum.BalanceDoubleReward, DoubleCallBack);
    }


    #endregion

    #region Func
    public void DataShow()
    {
        text_Double.text = "X" + (doubleCount + 1);
        float value = MonoSingleton<MediumManager>.Instance.FinalHp;
        Debug.LogError(value);
        int moneyCount = 0;
        WaveDataStage waveDatas = ZombiesDataMananger.GetWaveData(MonoSingleton<MediumManager>.Instance.SelectWave);
        int Level = 0;
        // FinalHp acts as a fraction: 0.2 gives the green medal and Level 1, 0.45 the blue medal
        // and Level 2, 0.8 the purple medal and Level 3. Values outside these bands leave Level
        // and moneyCount at 0.
        if (value > 0 && value < 0.3)
        {
            Level = 1;
            moneyCount = waveDatas.Bronze;
            image_Medal.sprite = sprite_Green;
        }
        else if (value >= 0.3 && value < 0.6)
        {
            Level = 2;
            moneyCount = waveDatas.Silver;
            image_Medal.sprite = sprite_Blue;
        }
        else if (value >= 0.6 && value <= 1)
        {
            Level = 3;
            moneyCount = waveDatas.Gold;
            image_Medal.sprite = sprite_Purple;
        }
        YouWin = value <= 0 ? false : true;
        MonoSingleton<LogServerManager>.Instance.LogMissionPassEvent("关卡" + MonoSingleton<MediumManager>.Instance.SelectWave, Level);
        for (int i = 0; i < SPool.Length; i++)
        {
            if (i <= Level - 1)
            {
                SPool[i].transform.localScale = new Vector3(3, 3, 3);
                // Each shown entry starts at triple scale and drops in after 1.9, 2.2 and 2.5
                // seconds in turn.
                StartCoroutine(waitToShowEffect(SPool[i], 0.3f * i, 1.9f));
            }
        }

        StartCoroutine(waitToDataShow());
        Help.TextRollShow(text_Killed, 0, MonoSingleton<MediumManager>.Instance.ZombieMoney, 0.4f, 0.3f);
        Help.TextRollShow(text_Head, 0, MonoSingleton<MediumManager>.Instance.headCount * 3, 0.4f, 0.6f);
        Help.TextRollShow(text_Reward, 0, moneyCount, 0.4f, 0.9f);
        // Example: ZombieMoney 50, medal money 100 and 4 headshots give 50 + 100 + 12 = 162, and
        // with doubleCount 2 the double label rolls to 3 * 162 = 486.
        totalMoney = MonoSingleton<MediumManager>.Instance.ZombieMoney + moneyCount + MonoSingleton<MediumManager>.Instance.headCount * 3;
        if (YouWin)
        {
            text_Mission.text = "MISSION " + MonoSingleton<MediumManager>.Instance.SelectWave;
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.GameOver);
            Help.TextRollShow(text_SingleReward, 0, MonoSingleton<MediumManager>.Instance.ZombieMoney + moneyCount + MonoSingleton<MediumManager>.Instance.headCount * 3, 0.5f, 1.2f);
            Help.TextRollShow(text_DoubleReward, 0, (doubleCount+1) * (MonoSingleton<MediumManager>.Instance.ZombieMoney + moneyCount + MonoSingleton<MediumManager>.Instance.headCount * 3), 0.5f, 1.2f);
            // Clearing the newest unlocked mission stores the better Level and unlocks the next
            // one, while replaying an earlier mission only raises its best Level.
            if (Save.PlayerInfo.wave == MonoSingleton<MediumManager>.Instance.SelectWave)
            {
                Save.PlayerInfo.MissionSNumList[Save.PlayerInfo.wave - 1]= Save.PlayerInfo.MissionSNumList[Save.PlayerInfo.wave - 1] < Level ? Level : Save.PlayerInfo.MissionSNumList[Save.PlayerInfo.wave - 1];
                MonoSingleton<MediumManager>.Instance.logLevel(Save.PlayerInfo.wave);
                Save.PlayerInfo.wave++;

            }
            else if (Save.PlayerInfo.wave > MonoSingleton<MediumManager>.Instance.SelectWave)
            {
                Save.PlayerInfo.MissionSNumList[MonoSingleton<MediumManager>.Instance.SelectWave - 1] =
                    Save.PlayerInfo.MissionSNumList[MonoSingleton<MediumManager>.Instance.SelectWave - 1] < Level ? Level : Save.PlayerInfo.MissionSNumList[MonoSingleton<MediumManager>.Instance.SelectWave - 1];
            }
           
        }
        else
        {
            Help.TextRollShow(text_SingleReward, 0, MonoSingleton<MediumManager>.Instance.ZombieMoney + moneyCount + MonoSingleton<MediumManager>.Instance.headCount * 3, 0.5f, 1.2f);
            Help.TextRollShow(text_DoubleReward, 0, (doubleCount + 1) * (MonoSingleton<MediumManager>.Instance.ZombieMoney + moneyCount + MonoSingleton<MediumManager>.Instance.headCount * 3), 0.5f, 1.2f);
            text_Mission.text = "YOU LOSE";
            LightRayPar.gameObject.SetActive(false);
            RotateLightPar.gameObject.SetActive(false);
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.lose);
            image_Medal.color = Color.clear;
            MonoSingleton<MediumManager>.Instance.FailedTips = true;
        }
        // The base reward is paid here whether or not a button is pressed. DoubleCallBack later
        // adds totalMoney * doubleCount, making doubleCount + 1 times the base in all.
        SaveManangr.Get.PlayerInfo.money += moneyCount + MonoSingleton<MediumManager>.Instance.ZombieMoney + MonoSingleton<MediumManager>.Instance.headCount * 3;
        // Experience leaves out the headshot bonus.
        Save.PlayerInfo.Exp += moneyCount + MonoSingleton<MediumManager>.Instance.ZombieMoney;
        // At most one level is gained per result. At level 101 the level holds, but the threshold
        // is still subtracted from Exp.
        if (Save.PlayerInfo.Exp >= expData.Exp)
        {
            Save.PlayerInfo.Level += Save.PlayerInfo.Level == 101 ? 0 : 1;
            Save.PlayerInfo.Exp = Save.PlayerInfo.Exp - expData.Exp;
        }
    }

    /// <summary>
    /// Staged reveal: the title slides down in 0.3 s, and the mission text blinks through five
    /// chained 0.04 s fades. The medal appears 1.2 s later, and after another 0.4 s both buttons
    /// are scheduled to drop in from triple scale, with input enabled again 0.5 s after that.
    /// </summary>
    IEnumerator waitToDataShow()
    {
        Title.transform.DOLocalMoveY(TitlePos.y, 0.3f);
        yield return new WaitForSeconds(0.3f);
        text_Mission.DOFade(1, 0.04f).OnComplete(() =>
        {
            text_Mission.DOFade(0, 0.04f).OnComplete(() =>
            {
                text_Mission.DOFade(1, 0.04f).OnComplete(() =>
                {
                    text_Mission.DOFade(0, 0.04f).OnComplete(() =>
                    {
                        text_Mission.DOFade(1, 0.04f);
                    });
                });
            });
        });
        yield return new WaitForSeconds(1.2f);
        image_Medal.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        btn_Single.interactable = false;
        btn_Double.interactable = false;
        btn_Single.transform.localScale = new Vector3(3, 3, 3);
        btn_Double.transform.localScale = new Vector3(3, 3, 3);
        StartCoroutine(waitToShowEffect(btn_Single.gameObject, 0.3f, 0.3f));
        StartCoroutine(waitToShowEffect(btn_Double.gameObject, 0.4f, 0.4f));
        yield return new WaitForSeconds(0.5f);
        btn_Single.interactable = true;
        btn_Double.interactable = true;
    }

    /// <summary>
    /// Waits time plus BigTime, activates the object, plays the fall sound and bounces its scale to
    /// one. Callers set the enlarged start scale first.
    /// </summary>
    IEnumerator waitToShowEffect(GameObject go, float time, float BigTime)
    {
        yield return new WaitForSeconds(time + BigTime);
        go.SetActive(true);
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.StarFall);
        go.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBounce);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // The CanvasGroup is looked up on first entry and cached. OnPause, OnResume and OnExit use
        // it without a null check.
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }
        transform.localPosition = Vector3.zero;
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
        SetBgEffect(this.gameObject, 1f, 0.1f);

    }

    public override void OnPause()
    {
        base.OnPause();
        canvasGroup.blocksRaycasts = false;
    }
    public override void OnResume()
    {
        base.OnResume();
        canvasGroup.blocksRaycasts = true;
    }
    public override void OnExit()
    {
        base.OnExit();
        // Shrinks the panel vertically, then hides it and parks it at DontShowPos rather than
        // deactivating it.
        transform.DOScaleY(0, 0.1f).OnComplete(() => { canvasGroup.alpha = 0; transform.localPosition = DontShowPos; });
    }
    void ClosePanel()
    {
        UIManager.Instance.PopPanel();
    }

    void Single()
    {
        if (HaveGet)
            return;
        HaveGet = true;
        // A 35% interstitial chance applies only from wave 3 on, and only when no reward video was
        // watched.
        if (!Seedouble&&Save.PlayerInfo.wave >= 3 && UnityEngine.Random.value < 0.35f)
        {
            MopubAdManager.Instance.ShowInterstitial ();
        }
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click);
        btn_Single.interactable = false;
        btn_Double.interactable = false;
        DropMoneyPar.Play();
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.DropMoney);
        JumpImage.gameObject.SetActive(true);
        MonoSingleton<MediumManager>.Instance.RecoverAward();
        JumpImage.DOFade(1, 2).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            UIManager.Instance.LoadScene("MainScene");
        });

    }

    void Double()
    {
        // HaveGet is not set here, so the payout happens only when the ad reports back through
        // DoubleCallBack.
        if (HaveGet)
            return;
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Click);
        MonoSingleton<MediumManager>.Instance.WhichAds = 2;
        MopubAdManager.Instance.ShowVideo();

    }

    void DoubleCallBack()
    {
        Save.PlayerInfo.money += totalMoney * doubleCount;
        // Seedouble is set before Single so that path shows no interstitial after a rewarded
        // video.
        Seedouble = true;
        Single();
        // The multiplier decides which reward event MediumManager logs, and both branches log the
        // video to LogServerManager.
        if (doubleCount == 1)
        {
            MonoSingleton<MediumManager>.Instance.LogVideoReward();
            MonoSingleton<LogServerManager>.Instance.LogRewardVideo();
        }
        else
        {
            MonoSingleton<MediumManager>.Instance.LogThirdReward();
            MonoSingleton<LogServerManager>.Instance.LogRewardVideo();
        }
    }
    #endregion
}
