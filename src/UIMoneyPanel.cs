/*
 * Drives a shop panel that offers a free reward every two hours, a larger one every twelve hours,
 * and purchasable items. On first entry GetItem scans the Content children. It wires the two
 * reward entries to their claim handlers and every other entry to a purchase request named after
 * the entry. While the panel is open, two named coroutines count down from the saved claim times
 * and write the remaining time, or "GET", to the entries' labels. The claim handlers check that
 * label, pay out, save the new time and restart the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMoneyPanel : UIBase
{

    public Button btn_Back;
    public ParticleSystem SlideParticle;
    public ParticleSystem MoneyParticle;
    public ParticleSystem CoinsParticle;


    public GameObject Bg;

    public GameObject Content;
    /// <summary>
    /// GetItem fills this once. Because it is no longer null after that, reentering the panel does
    /// not add the button listeners a second time.
    /// </summary>
    List<GameObject> ItemPool;
    CanvasGroup canvasGroup;

    SaveManangr Save;

    Tween tween;

    Text moneyText;
    Button btn_GainGift;

    Text dailyMoneyText;
    Button btn_DailyGain;

    /// <summary>
    /// Times are held as TimeSpans built from DateTime ticks, so subtracting one from another gives
    /// the elapsed time between the two moments.
    /// </summary>
    System.TimeSpan nowTime;
    System.TimeSpan LastTime;

    System.TimeSpan DailyNowTIme;
    System.TimeSpan DailyLastTime;

    double TimeCha;
    double DailyTimeCha;
    int hour;
    int minute;
    int second;

    int dhour;
    int dminute;
    int dsecond;

    bool CanGain;
    bool DailyCanGain;

    UIEventListener BackListener;
    // Start is called before the first frame update
    void Start()
    {
        BackListener = btn_Back.gameObject.AddComponent<UIEventListener>();

        BackListener.OnMouseDown += (GameObject gb) => { ClosePanel(); };
        // Purchase effects requested elsewhere arrive through this event; OnDestroy removes the
        // listener so the event center keeps no reference to a destroyed panel.
        EventCenter.AddListener<int>(EventTypeEnum.ShowMoneyPurchasePar, LoadObjToShow);
    }

    private void OnDestroy() {
        EventCenter.RemoveListener<int>(EventTypeEnum.ShowMoneyPurchasePar, LoadObjToShow);
    }

    void GetItem() {
        if (ItemPool != null) {
            return;
        }
        // Save is fetched here rather than in Start. The countdown coroutines started in OnEnter
        // read it, and on the first push OnEnter runs before Start.
        ItemPool = new List<GameObject>();
        Save = SaveManangr.Get;
        for (int i = 0; i < Content.transform.childCount; i++) {
            ItemPool.Add(Content.transform.GetChild(i).gameObject);
            // Children are matched by GameObject name: the Free and DailyFree entries get the
            // reward handlers and skip the purchase handler.
            if (ItemPool[i].name == "Free") {
                moneyText = ItemPool[i].transform.Find("ChoiceButton/NowStatusText").GetComponent<Text>();
                btn_GainGift = ItemPool[i].transform.Find("ChoiceButton").GetComponent<Button>();
                btn_GainGift.onClick.AddListener(GetFreeReward);
                continue;
            } else if (ItemPool[i].name == "DailyFree") {
                dailyMoneyText = ItemPool[i].transform.Find("ChoiceButton/NowStatusText").GetComponent<Text>();
                btn_DailyGain = ItemPool[i].transform.Find("ChoiceButton").GetComponent<Button>();
                btn_DailyGain.onClick.AddListener(GetDailyReward);
                continue;
            }
            ItemPool[i].transform.Find("ChoiceButton").GetComponent<Button>().onClick.AddListener(SelectItem);
        }
    }
    public override void OnEnter() {

        base.OnEnter();
        // Fetched lazily here because UIManager calls OnEnter right after instantiating the panel,
        // before Unity has run Start.
        if (canvasGroup == null) {
            canvasGroup = this.GetComponent<CanvasGroup>();
        }

        transform.localPosition = Vector3.zero;
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        EventCenter.Broadcast(EventTypeEnum.SetTitleText, "SHOP");
        SetBgEffect(Bg, 1f, 0.04f);
        SlideParticle.transform.localPosition = new Vector3(-Screen.width / 2 - 100, -25);
        // The sweep effect starts 100 units left of the screen's left edge and moves to 200 units
        // past the right edge over 4 seconds, restarting forever at constant speed. With a
        // 1080-pixel width it runs from x = -640 to 740. OnExit kills it.
        tween = SlideParticle.transform.DOLocalMoveX(Screen.width / 2 + 200, 4).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        SetSlideParticleStatus(true);
        // GetItem must run before the coroutines start, because they need Save and the two label
        // Text references that GetItem sets.
        GetItem();
        // Started by name so that ClosePanel can stop them with StopCoroutine using the same
        // string.
        StartCoroutine("waitToGetGift");
        StartCoroutine("waitToGetDailyGift");
    }

    void SetSlideParticleStatus(bool status) {
        SlideParticle.gameObject.SetActive(status);
    }
    public override void OnPause() {
        base.OnPause();
        canvasGroup.blocksRaycasts = false;
    }
    public override void OnResume() {
        base.OnResume();
        canvasGroup.blocksRaycasts = true;
    }
    public override void OnExit() {
        base.OnExit();
        // The background shrinks vertically over 0.04 s; only after that is the panel made
        // invisible and moved to DontShowPos.
        tween.Kill(false);
        SetSlideParticleStatus(false);
        Bg.transform.DOScaleY(0, 0.04f).OnComplete(() =>
        {
            canvasGroup.alpha = 0;
            transform.localPosition = DontShowPos;
        });
    }


    void ClosePanel() {
        AudioMananger.Instance.SoundPlay(DBMusic.Click);
        UIManager.Instance.LoadObjToShow("click", ResourceMananger.GetParticle(GameEnum.ParticleType.ClickParticle).gameObject, 1, this.transform.parent, UIManager.Instance.CurrMousePosition(this.transform, Camera.main), new Vector3(0.02f, 0.02f, 0.02f));
        EventCenter.Broadcast(EventTypeEnum.SetTitleText, "0");
        // Stops the countdowns, which OnExit leaves running; OnEnter starts them again on the next
        // visit.
        StopCoroutine("waitToGetGift");
        StopCoroutine("waitToGetDailyGift");
        UIManager.Instance.PopPanel();
    }

    /// <summary>
    /// 免费领取次数倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator waitToGetGift() {
        // Parses the saved claim time; a string that DateTime.Parse cannot read throws here and
        // ends the coroutine.
        System.DateTime tempTime = System.DateTime.Parse(Save.PlayerInfo.LastGainTime);
        LastTime = new System.TimeSpan(tempTime.Ticks);
        CanGain = false;
        while (true) {
            nowTime = new System.TimeSpan(System.DateTime.Now.Ticks);
            // Seconds left of the 7200-second wait. For example, a last claim 1 h 30 m 15 s ago
            // gives 7200 - 5415 = 1785 seconds left, shown as 00h29m45s.
            TimeCha = 7200 - nowTime.Subtract(LastTime).TotalSeconds;
            if (TimeCha <= 0) {
                moneyText.text = "GET";
                CanGain = true;
                break;
            }
            // The remainder is truncated to whole seconds and split into hours, minutes and
            // seconds for the D2 format.
            hour = (int)TimeCha / 3600;
            minute = ((int)TimeCha - hour * 3600) / 60;
            second = (int)TimeCha - hour * 3600 - minute * 60;
            moneyText.text = string.Format("{0:D2}h{1:D2}m{2:D2}s", hour, minute, second);
            // Updates once per frame until the wait is over.
            yield return null;
        }
    }

    IEnumerator waitToGetDailyGift() {
        System.DateTime tempTime = System.DateTime.Parse(Save.PlayerInfo.LastDailyGainTime);
        DailyLastTime = new System.TimeSpan(tempTime.Ticks);
        DailyCanGain = false;
        while (true) {
            DailyNowTIme = new System.TimeSpan(System.DateTime.Now.Ticks);
            // Same countdown with a 43200-second wait; after 11 hours, 3600 seconds are left,
            // shown as 01h00m00s.
            DailyTimeCha = 43200 - DailyNowTIme.Subtract(DailyLastTime).TotalSeconds;
            if (DailyTimeCha <= 0) {
                dailyMoneyText.text = "GET";
                DailyCanGain = true;
                break;
            }
            dhour = (int)DailyTimeCha / 3600;
            dminute = ((int)DailyTimeCha - dhour * 3600) / 60;
            dsecond = (int)DailyTimeCha - dhour * 3600 - dminute * 60;
            dailyMoneyText.text = string.Format("{0:D2}h{1:D2}m{2:D2}s", dhour, dminute, dsecond);
            yield return null;
        }
    }

    /// <summary>
    /// 领取免费奖励
    /// </summary>
    void GetFreeReward() {
        // The label text is the gate: only "GET", written when the countdown reaches zero, lets
        // the claim through.
        if (moneyText.text != "GET") {
            return;
        }
        MoneyParticle.Play();
        Save.PlayerInfo.money += 500;
        EventCenter.Broadcast(EventTypeEnum.ShowMoney);
        EventCenter.Broadcast(EventTypeEnum.OutSideCloseRed,1);
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.DropMoney);
        // Saving the current time and restarting the coroutine puts the label back on a fresh
        // two-hour countdown, which also blocks a second claim.
        Save.PlayerInfo.LastGainTime = System.DateTime.Now.ToString();
        MonoSingleton<MediumManager>.Instance.LogFreeReward();
        StartCoroutine("waitToGetGift");
    }

    void GetDailyReward() {
        if (dailyMoneyText.text != "GET") {
            return;
        }
        // Plays the pooled money effect and its sound, through the same path the purchase event
        // uses.
        LoadObjToShow(1);
        Save.PlayerInfo.money += 3000;
        EventCenter.Broadcast(EventTypeEnum.ShowMoney);
        EventCenter.Broadcast(EventTypeEnum.OutSideCloseRed,2);
        Save.PlayerInfo.LastDailyGainTime = System.DateTime.Now.ToString();
        MonoSingleton<MediumManager>.Instance.LogDailyReward();
        StartCoroutine("waitToGetDailyGift");
    }

    void LoadObjToShow(int which) {
        // A value of 1 picks the money effect, and any other value picks the coins effect. Each
        // copy is pooled under its own key for 3 seconds and placed where its template sits.
        if (which == 1) {
            UIManager.Instance.LoadObjToShow("MoneyParticle", MoneyParticle.gameObject, 3, MoneyParticle.transform.parent, MoneyParticle.transform.localPosition, MoneyParticle.transform.localScale);
        }
        else {
            UIManager.Instance.LoadObjToShow("CoinsParticle", CoinsParticle.gameObject, 3, CoinsParticle.transform.parent, CoinsParticle.transform.localPosition, CoinsParticle.transform.localScale);
        }
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.DropMoney);
    }

    void SelectItem() {
        string shopID;
        // The product ID is the name of the pressed button's parent, which is the shop entry
        // itself, so each purchasable entry's GameObject name must be its product ID.
        shopID = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.parent.name;
        MonoSingleton<Purchaser>.Instance.BuyProductID(shopID);
        Debug.LogError("我购买的商品是:" + shopID);
    }
}
