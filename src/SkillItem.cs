/*
 * Drives one skill card. The card's GameObject name is parsed as the skill ID, and that ID indexes
 * the saved level list at ID minus one and the card registry in MediumManager. Start finds the
 * child widgets by path, registers the card, wires the buttons and calls Init. Init draws either
 * the locked card with its unlock price, or the level-scaled stats, the next upgrade cost and
 * whether the skill sits in one of the two equipped slots. Upgrade spends money, raises the level
 * and redraws through Init. Choice puts the skill into a free slot or replaces an equipped one,
 * and resets the replaced card through CloseChoice.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkillItem : MonoBehaviour
{
    private Text text_Name;
    private Text text_Money;
    private Text text_LevelTitle;
    private Text text_Level;
    private Text text_CD;
    private Text text_CDTitle;
    private Text text_PropTitle;
    private Text text_Prop1;
    private Text text_Prop2;
    private Text text_Prop2Title;
    private Text text_BtnNow;
    private Button btn_Upgrade;
    private Button btn_Choice;
    private Button btn_Unlock;
    private GameObject Image_Equipped;
    private Image ItemImage;
    private Image UpgradeShake;
    private Transform LockImage;

    private SkillData MySkill;
    private int id;
    private int money;

    /// <summary>
    /// The looping fade on the upgrade highlight is killed before any restart, so only one runs per
    /// card.
    /// </summary>
    private Tween ShakeTween;
    /// <summary>
    /// Filled in OnEnable with the first two children of ClickPool, which are the finger hints.
    /// </summary>
    Transform[] transforms = new Transform[2];
    private float y;

    void Start()
    {
        text_Name = transform.Find("Bg/Name").GetComponent<Text>();
        text_Money = transform.Find("Bg/MoneyText").GetComponent<Text>();
        text_LevelTitle = transform.Find("Bg/Lv").GetComponent<Text>();
        text_Level = transform.Find("Bg/LevelText").GetComponent<Text>();
        text_CDTitle = transform.Find("Bg/CD").GetComponent<Text>();
        text_CD = transform.Find("Bg/CDText").GetComponent<Text>();
        text_PropTitle = transform.Find("Bg/Prop").GetComponent<Text>();
        text_Prop2Title = transform.Find("Bg/Prop2").GetComponent<Text>();
        text_Prop2 = transform.Find("Bg/Prop2Text").GetComponent<Text>();
        text_Prop1 = transform.Find("Bg/Prop1Text").GetComponent<Text>();
        btn_Choice = transform.Find("ChoiceButton").GetComponent<Button>();
        btn_Upgrade = transform.Find("Bg/UpgradeButton").GetComponent<Button>();
        btn_Unlock = transform.Find("BuyButton").GetComponent<Button>();
        text_BtnNow = transform.Find("NowStatusText").GetComponent<Text>();
        Image_Equipped = transform.Find("Image").gameObject;
        ItemImage = transform.Find("Bg/Item").GetComponent<Image>();
        LockImage = transform.Find("Bg/LockImage");
        UpgradeShake = transform.Find("Bg/UpgradeShake").GetComponent<Image>();

        // The card name must be an integer string or int.Parse throws. Dictionary.Add throws on a
        // duplicate ID, so each card needs a unique name.
        id = int.Parse(this.transform.name);
        MySkill = SkillDataManager.GetSkillInfo(id);
        MonoSingleton<MediumManager>.Instance.SkillDic.Add(id, this.gameObject);
        btn_Choice.onClick.AddListener(Choice);
        btn_Upgrade.onClick.AddListener(Upgrade);
        Init();
    }

    private void OnEnable()
    {
        // On card 11 only, the finger hint plays on each enable while the saved counter is below
        // five, and the counter rises by one each time. OnEnable runs before Start, so this code
        // finds its own children and does not use the fields set in Start.
        if (SaveManangr.Get.PlayerInfo.EnterSkillPanel < 5)
        {
            if(transform.name=="11")
            {
                for (int i = 0; i < transforms.Length; i++)
                {
                    transforms[i] = this.transform.Find("ClickPool").GetChild(i);
                }

                StartCoroutine(FingerDoScale());
                SaveManangr.Get.PlayerInfo.EnterSkillPanel++;
            }
            
        }
    }


    void Init()
    {
        // A level below zero means the skill is locked. Skill ID 1 reads the first entry.
        int level = SaveManangr.Get.PlayerInfo.SkillLevelList[id - 1];
        
        text_Name.text = MySkill.Name;
        if (level < 0)
        {
            LockImage.gameObject.SetActive(true);
            text_CDTitle.text = "";
            text_CD.text = "";
            text_LevelTitle.text = "";
            text_Level.text = "";
            text_Prop1.text = "";
            text_PropTitle.text = "";
            text_Prop2Title.text = "";
            text_Prop2.text = "";
            text_BtnNow.text = "";

            money = MySkill.Price;
            text_Money.text = money.ToString();
            btn_Choice.gameObject.SetActive(false);
            btn_Upgrade.gameObject.SetActive(false);
            btn_Unlock.gameObject.SetActive(true);
            // While the card is locked, the unlock button also calls Upgrade. It charges the Price
            // set just above and raises the level from -1 to 0.
            btn_Unlock.onClick.AddListener(Upgrade);
        }
        else
        {
            // Only the first redraw after an unlock swaps the locked buttons for the normal ones.
            if (LockImage.gameObject.activeSelf)
            {
                btn_Unlock.gameObject.SetActive(false);
                LockImage.gameObject.SetActive(false);
                btn_Choice.gameObject.SetActive(true);
                btn_Upgrade.gameObject.SetActive(true);
            }
            text_CDTitle.text = "CD:";
            text_LevelTitle.text = "Lv.";
            // CD falls linearly over 20 levels. With CD 10, FinalCD 5 and level 4, the value is 10
            // - 5/20*4 = 9.0.
            text_CD.text = (MySkill.CD - (MySkill.CD - MySkill.FinalCD) / 20f * level).ToString("f1");
            // Which stat is shown depends on the data. Length alone shows LENGTH, Hurt alone shows
            // HURT, and both show LENGTH for FireBomb and HURT otherwise. When both are zero, the
            // stat text is left as it was.
            if (MySkill.Length != 0 && MySkill.Hurt == 0)
            {
                text_PropTitle.text = "LENGTH:";
                text_Prop1.text = (MySkill.Length + (MySkill.FinalLength - MySkill.Length) / 20f * level).ToString("f1");
            }
            else if (MySkill.Length == 0 && MySkill.Hurt != 0)
            {
                text_PropTitle.text = "HURT:";
                if (MySkill.SkillType == SkillType.Blood)
                {
                    // For Blood, Hurt is a fraction scaled by 100 with no fixed decimals before
                    // the % sign. For example, Hurt 0.2, FinalHurt 0.6 and level 5 give about 0.3,
                    // shown as about 30%.
                    text_Prop1.text = ((MySkill.Hurt + (MySkill.FinalHurt - MySkill.Hurt) / 20f * level) * 100).ToString() + "%";
                }
                else
                {
                    text_Prop1.text = (MySkill.Hurt + (MySkill.FinalHurt - MySkill.Hurt) / 20f * level).ToString("f1");
                }
            }
            else if (MySkill.Length != 0 && MySkill.Hurt != 0)
            {

                if (MySkill.SkillType == SkillType.FireBomb)
                {
                    text_PropTitle.text = "LENGTH:";
                    text_Prop1.text = (MySkill.Length + (MySkill.FinalLength - MySkill.Length) / 20f * level).ToString("f1");
                }
                else
                {
                    text_PropTitle.text = "HURT:";
                    text_Prop1.text = (MySkill.Hurt + (MySkill.FinalHurt - MySkill.Hurt) / 20f * level).ToString("f1");
                }

            }
            text_Level.text = level.ToString();
            // Level 20 is the cap. SkillNeed[level] is the cost of the next level, so SkillNeed
            // needs entries for levels 0 to 19.
            if (level < 20)
            {
                money = MonoSingleton<MediumManager>.Instance.SkillNeed[level];
                text_Money.text = money.ToString();
            }
            else
            {
                text_Money.text = "MAX";
            }
            // SkillPool holds the two equipped skill IDs, and 0 marks an empty slot. index2 is the
            // slot this skill occupies.
            if (SaveManangr.Get.PlayerInfo.SkillPool[0] == id || SaveManangr.Get.PlayerInfo.SkillPool[1] == id)
            {
                int index2 = SaveManangr.Get.PlayerInfo.SkillPool[0] == id ? 0 : 1;
                Image_Equipped.SetActive(true);
                text_BtnNow.text = "EQUIPPED";
                EventCenter.Broadcast(EventTypeEnum.ShowSkillImage, ItemImage.sprite, index2, false);
                // The highlight pulses only on an equipped skill that the player can afford and
                // that is below level 20. The fade runs from alpha 0 to 1 over one second and
                // back, endlessly.
                if (SaveManangr.Get.PlayerInfo.money >= money && level < 20)
                {
                    UpgradeShake.color = new Color(1, 1, 1, 0);
                    ShakeTween.Kill();
                    ShakeTween = UpgradeShake.DOFade(1f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuint);
                }
                else
                {
                    ShakeTween.Kill();
                    UpgradeShake.color = new Color(1, 1, 1, 0);
                }
            }
            else
            {
                UpgradeShake.color = new Color(1, 1, 1, 0);
                text_BtnNow.text = "CHOICE";
            }
        }
    }
    
    /// <summary>
    /// 升级按钮
    /// </summary>
    void Upgrade()
    {
        // Upgrade also unlocks the skill, taking the level from -1 to 0. At level 20 it only plays
        // the fail sound.
        if (SaveManangr.Get.PlayerInfo.SkillLevelList[id - 1] < 20)
        {
            if (SaveManangr.Get.PlayerInfo.money >= money)
            {
                SaveManangr.Get.PlayerInfo.money -= money;
                EventCenter.Broadcast(EventTypeEnum.ShowMoney);
                SaveManangr.Get.PlayerInfo.SkillLevelList[id - 1] += 1;
                if (SaveManangr.Get.PlayerInfo.SkillLevelList[id - 1] < 20)
                {
                    AudioMananger.GetAudioMananger().SoundPlay(DBMusic.LevelUp);
                    // After a level-up below the cap, the next cost is read for the new level. For
                    // example, reaching level 3 reads SkillNeed[3].
                    money = MonoSingleton<MediumManager>.Instance.SkillNeed[SaveManangr.Get.PlayerInfo.SkillLevelList[id - 1]];
                    text_Money.text = money.ToString();
                }
                else
                {
                    text_Money.text = "---";
                }
                // Init redraws the card, which also writes MAX over the cost once the level
                // reaches 20.
                Init();
                LevelUpEffect();
            }
            else
            {
                // When money is short, the card shows a tip in the shop panel and changes nothing.
                UIManager.Instance.GetUI(UIPanelType.UIShopPanel).SetTips("Sorry! Your cash is not enough!");
            }
        }
        else
        {
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.ClickFail);
        }
    }

    private void LevelUpEffect()
    {
        // The particle is cloned under this card at a fixed local offset and scale. It rises to
        // local y 280 over 0.3 s and is destroyed 0.2 s after that.
        var LevelUpPar = MonoSingleton<MediumManager>.Instance.CloneParticle(ResourceMananger.GetParticle(GameEnum.ParticleType.LevelUpParticle), transform, new Vector3(20, -180), new Vector3(0.18f, 0.18f, 0.18f));
        LevelUpPar.gameObject.SetActive(true);
        LevelUpPar.Play();

        LevelUpPar.transform.DOLocalMoveY(280, 0.3f).OnComplete(delegate ()
        {

            StartCoroutine(waitDes(LevelUpPar.gameObject));

        });
    }

    IEnumerator waitDes(GameObject go)
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(go);
    }

    /// <summary>
    /// 选择按钮
    /// </summary>
    void Choice()
    {
        int poolIndex = 0;

        // A skill already in either slot stays where it is, so no slot holds a copy of it.
        if (SaveManangr.Get.PlayerInfo.SkillPool[0] == id || SaveManangr.Get.PlayerInfo.SkillPool[1] == id)
        {
            return;
        }
        // Slot 0 is filled first, then slot 1. When both are taken, the slot at SkillFill is
        // replaced and SkillFill flips, so replacements alternate. For example, with slots [3,5]
        // and SkillFill 0, choosing 7 resets card 3 and gives [7,5] with SkillFill 1; choosing 9
        // next gives [7,9] with SkillFill 0.
        if (SaveManangr.Get.PlayerInfo.SkillPool[0] == 0)
        {
            SaveManangr.Get.PlayerInfo.SkillPool[0] = id;
            poolIndex = 0;
        }
        else if (SaveManangr.Get.PlayerInfo.SkillPool[1] == 0)
        {
            SaveManangr.Get.PlayerInfo.SkillPool[1] = id;
            poolIndex = 1;
        }
        else if (SaveManangr.Get.PlayerInfo.SkillPool[0] != 0 && SaveManangr.Get.PlayerInfo.SkillPool[1] != 0)
        {
            if (SaveManangr.Get.PlayerInfo.SkillPool[MonoSingleton<MediumManager>.Instance.SkillFill] == id)
            {
                return;
            }
            // The replaced skill's card is looked up in SkillDic, so its Start must already have
            // registered it.
            SelectClose(SaveManangr.Get.PlayerInfo.SkillPool[MonoSingleton<MediumManager>.Instance.SkillFill]);
            SaveManangr.Get.PlayerInfo.SkillPool[MonoSingleton<MediumManager>.Instance.SkillFill] = id;
            poolIndex = MonoSingleton<MediumManager>.Instance.SkillFill;
            MonoSingleton<MediumManager>.Instance.SkillFill = MonoSingleton<MediumManager>.Instance.SkillFill == 0 ? 1 : 0;

        }
        Debug.LogError(SkillDataManager.GetSkillInfo(id).Name);
        MonoSingleton<MediumManager>.Instance.LogChoiceSkill(SkillDataManager.GetSkillInfo(id).Name);
        MonoSingleton<LogServerManager>.Instance.LogChoiceSkill(SkillDataManager.GetSkillInfo(id).Name);
        Image_Equipped.SetActive(true);
        text_BtnNow.text = "EQUIPPED";
        if (SaveManangr.Get.PlayerInfo.money >= money && SaveManangr.Get.PlayerInfo.SkillLevelList[id - 1] < 20)
        {
            UpgradeShake.color = new Color(1, 1, 1, 0);
            ShakeTween.Kill();
            ShakeTween = UpgradeShake.DOFade(1f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InQuint);
        }
        else
        {
            ShakeTween.Kill();
            UpgradeShake.color = new Color(1, 1, 1, 0);
        }
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Select);
        // poolIndex tells listeners which slot image to update.
        EventCenter.Broadcast(EventTypeEnum.ShowSkillImage, ItemImage.sprite, poolIndex, true);
    }

    /// <summary>
    /// 如果在场取消
    /// </summary>
    void SelectClose(int ID)
    {
        MonoSingleton<MediumManager>.Instance.SkillDic[ID].GetComponent<SkillItem>().CloseChoice();
    }

    IEnumerator FingerDoScale()
    {
        // Integer Random.Range picks hint 0 or 1. The hint grows from 0.8 to full scale and back
        // for five seconds, then is hidden and its tween killed.
        int fingerIndex = UnityEngine.Random.Range(0, transforms.Length);
        transforms[fingerIndex].localScale = new Vector3(0.8f, 0.8f, 0.8f);
        transforms[fingerIndex].gameObject.SetActive(true);
        Tween fingerTween = transforms[fingerIndex].DOScale(Vector3.one, 1).SetEase(Ease.InQuad).SetLoops(-1, LoopType.Yoyo);
        yield return new WaitForSeconds(5f);
        transforms[fingerIndex].gameObject.SetActive(false);
        fingerTween.Kill();
    }

    /// <summary>
    /// Only resets this card's look; Choice writes the new ID into SkillPool.
    /// </summary>
    public void CloseChoice()
    {
        ShakeTween.Kill();
        UpgradeShake.color = new Color(1, 1, 1, 0);
        Image_Equipped.SetActive(false);
        text_BtnNow.text = "CHOICE";
    }

}
