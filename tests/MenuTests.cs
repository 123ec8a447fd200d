/*
 * Each test launches a fresh run through Play, which has its own save folder, and drives it with
 * the same text commands the game's start accepts: wait, click, drag, slide and screen. The tests
 * then check the active scene, UI text looked up by object path, and fields of the live PlayerInfo
 * save. Save fields set straight after construction and before the first wait are expected to show
 * up in the menus at boot. Restart quits, which writes the save, and relaunches on the same
 * folder, so the asserts that follow it check what was persisted.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menus, each run from the start with the player's commands: boot, main menu, weapon
/// shop, skill shop, cash shop, settings, tips, loading.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// The tip text each shop is expected to show when a purchase is refused for lack of money.
    /// </summary>
    const string NoCash = "Sorry! Your cash is not enough!";

    /// <summary>
    /// The getter re-reads SaveManangr.Get on every use, so after a Restart it returns the new
    /// run's record.
    /// </summary>
    static PlayerInfo Save { get { return SaveManangr.Get.PlayerInfo; } }

    static T Get<T>(string path) { return Program.Find(path).GetComponent<T>(); }

    static string Text(string path) { return Get<Text>(path).text; }

    /// <summary>
    /// Used to check that panels have opened or closed: true only when Program.Find resolves the
    /// path.
    /// </summary>
    static bool Shown(string path) { return Program.Find(path) != null; }

    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    [Fact]
    public void Boot_FillsTheLoginBarAndOpensTheMainMenuFromTheSave()
    {
        using var play = new Play();
        Assert.Equal(6, MyGame.m_gunData.Count);
        // These are set before the first wait, so the boot that runs during the waits reads them.
        Save.money = 1234;
        Save.Level = 3;
        Save.Exp = 150;
        play.Do("wait 1");
        Assert.Equal("Login", Scene);
        Assert.EndsWith("%", Text("UILoginPanel/text_Num"));
        // The main scene is expected 3 seconds after launch, after 1 second spent on the login
        // bar.
        play.Do("wait 2");
        Assert.Equal("MainScene", Scene);
        Assert.NotNull(UIManager.Instance.GetUI(UIPanelType.UIMainPanel));
        string screen = play.Screen();
        Assert.Contains("text_NowStage: STAGE 1", screen);
        Assert.Contains("text_NowMoney: 1234", screen);
        Assert.Contains("text_NowLevel: 3", screen);
        Assert.Contains("text_Name: Corporal", screen);
        // The test expects Exp 150 at level 3 to fill exactly half the experience bar.
        Assert.Equal(0.5f, Get<Slider>("slider_Exp").value);
        // The avatar sprite is named after the player's level.
        Assert.Equal("3", Get<Image>("image_Avatar").sprite.name);
    }

    [Fact]
    public void Boot_StartsANewPlayerOnAnUnreadableSave()
    {
        // A unique folder keeps the corrupt save from reaching other runs; Dispose deletes it
        // afterwards.
        string folder = Path.Combine(Path.GetTempPath(), "zd-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "PlayerInfo.json"), "{ not json");
        using var play = new Play(folder);
        play.Do("wait 3");
        Assert.Contains("text_NowMoney: 0", play.Screen());
        // The replacement player starts owning the first weapon.
        Assert.Equal(1, Save.playerWeaponList[0]);
    }

    [Fact]
    public void MainMenu_TurnsPagesAndOpensAndClosesAnOpenMission()
    {
        using var play = new Play();
        Save.wave = 3;
        Save.MissionSNumList.AddRange(new int[6]); // ten missions: two pages
        // Each 1.1-second wait lets the page turn finish. The drag comes after btn_Right has
        // already reached the last page, and the test expects the menu to stay on STAGE 2.
        play.Do("wait 3", "click btn_Right", "wait 1.1", "drag -300 0", "wait 1.1");
        Assert.Contains("text_NowStage: STAGE 2", play.Screen());
        play.Do("click btn_Left", "wait 1.1");
        Assert.Contains("text_NowStage: STAGE 1", play.Screen());
        play.Do("drag -300 0", "wait 1.1");
        Assert.Contains("text_NowStage: STAGE 2", play.Screen());
        play.Do("drag 300 0", "wait 1.1");
        Assert.Contains("text_NowStage: STAGE 1", play.Screen());

        // With wave 3 the third mission is open and the fourth is locked, so clicking M4 opens
        // nothing.
        Assert.False(Shown("Bg0/Items/M3/Lock"));
        play.Do("click Bg0/Items/M4");
        Assert.False(Shown("SelectPanel"));
        play.Do("click Bg0/Items/M3");
        Assert.True(Shown("SelectPanel"));
        Assert.Contains("text_NowStage: MISSION 3", play.Screen());
        // Opening a mission records its number as the wave to play.
        Assert.Equal(3, MediumManager.Instance.SelectWave);
        play.Do("click btn_Back");
        Assert.False(Shown("SelectPanel"));
        Assert.Contains("text_NowStage: STAGE 1", play.Screen());
    }

    [Fact]
    public void MainMenu_PlayFadesOutAndTheLoadingScreenOpensTheMissionsScene()
    {
        using var play = new Play();
        // Half a second after Play the fade is still running in MainScene; by 1.1 seconds the
        // loading scene is active.
        play.Do("wait 3", "click Bg0/Items/M1", "click btn_Play", "wait 0.5");
        Assert.Equal("MainScene", Scene);
        play.Do("wait 0.6");
        Assert.Equal("LoadingScene", Scene);
        string tip = Text("UILoadingPanel/text_Tips");
        Assert.Contains(MyGame.m_tipsDatas, t => t.Content == tip);
        play.Do("wait 3");
        // The mission scene's name is a fixed prefix followed by the wave type of mission 1.
        Assert.Equal("场景" + ZombiesDataMananger.GetWaveType(1), Scene);
    }

    [Fact]
    public void MainMenu_PraisePromptPaysOnceAndLaterAndGiveClose()
    {
        using var play = new Play();
        // LATER and GIVE only close the prompt; the money checked after GIVE is still 0.
        play.Do("wait 3", "click PriseButton", "wait 0.3", "click LATER");
        Assert.False(Shown("ParisePanel"));
        play.Do("click PriseButton", "wait 0.3", "click GIVE");
        Assert.False(Shown("ParisePanel"));
        Assert.Equal(0, Save.money);
        // Only YES pays, once, and it removes the prompt button; after the restart the button
        // stays hidden and the 2000 is kept.
        play.Do("click PriseButton", "wait 0.3", "click YES");
        Assert.Equal(2000, Save.money);
        Assert.Contains("text_NowMoney: 2000", play.Screen());
        Assert.True(Shown("PariseCut"));
        Assert.False(Shown("PriseButton"));
        play.Do("click bgClose");
        Assert.False(Shown("ParisePanel"));

        play.Restart();
        play.Do("wait 3");
        Assert.False(Shown("PriseButton"));
        Assert.Equal(2000, Save.money);
    }

    [Fact]
    public void WeaponShop_BuysUpgradesToTenEquipsAndRefusesWithoutCash()
    {
        using var play = new Play();
        // Money is exactly the rifle's price plus every rifle upgrade cost, so buying it and
        // maxing it leave 0.
        Save.money = MyGame.m_gunData[1].Price + MediumManager.Instance.RifleNeed.Sum();
        play.Do("wait 3", "click btn_Weapon", "wait 0.3");
        Assert.Contains("UIWeaponPanel(Clone)/CenterName: Pistol", play.Screen());
        Assert.Equal("50", Text("ReloadNum"));
        play.Do("click W2/2");
        Assert.Equal("Rifle", Text("CenterName"));
        Assert.Equal("500", Text("text_NeedMoney"));
        play.Do("click btn_Buy", "wait 1.1");
        Assert.Equal(1, Save.playerWeaponList[1]);
        Assert.Equal(2, Save.subWeapon);
        Assert.Equal("Rifle", Text("SubWeaponName"));
        // After the purchase the price field shows the next upgrade cost, 400, instead of the 500
        // purchase price.
        Assert.Equal("400", Text("text_NeedMoney"));
        // Eleven clicks are one more than needed; the extra click at MAX changes nothing, so the
        // level stays at 10.
        play.Do(Enumerable.Repeat("click btn_Buy", 11).ToArray());
        Assert.Equal(10, Save.WeaponLevelList[1]);
        Assert.Equal(0, Save.money);
        Assert.Equal("MAX", Text("text_NeedMoney"));
        Assert.Equal("90", Text("ShootSpeedNum"));

        // With 0 money the third weapon is refused and stays unowned.
        play.Do("click W3/3", "click btn_Buy");
        Assert.Equal(0, Save.playerWeaponList[2]);
        Assert.Contains("text_Tips: " + NoCash, play.Screen());
        // Equipping the rifle as the main weapon moves the pistol, weapon 1, into the sub slot.
        play.Do("wait 1.1", "click btn_MainWeapon", "click W2/2", "click btn_Equip");
        Assert.Equal(2, Save.mainWeapon);
        Assert.Equal(1, Save.subWeapon);
        play.Do("click UIWeaponPanel/btn_Back", "wait 0.2");
        Assert.Contains("text_NowStage: STAGE 1", play.Screen());

        play.Restart();
        play.Do("wait 3", "click btn_Weapon", "wait 0.3");
        Assert.Equal("Rifle", Text("MainWeaponName"));
        Assert.Equal("Pistol", Text("SubWeaponName"));
        Assert.Equal("10", Text("W2/2/Lv/Level"));
        Assert.Equal(0, Save.money);
    }

    [Fact]
    public void SkillShop_UnlocksUpgradesToTwentyChoosesIntoSlotsAndRefusesWithoutCash()
    {
        using var play = new Play();
        // Money covers exactly the prices of skills 5, 1 and 2 plus every upgrade of one skill.
        Save.money = new[] { 5, 1, 2 }.Sum(id => SkillDataManager.GetSkillInfo(id).Price) + MediumManager.Instance.SkillNeed.Sum();
        play.Do("wait 3", "click btn_Shop", "wait 0.3", "click 5/BuyButton", "click 1/BuyButton", "click 2/BuyButton");
        // SkillLevelList is indexed by skill id minus one: 0 means bought but not upgraded, and -1
        // means not owned.
        Assert.Equal(0, Save.SkillLevelList[4]);
        Assert.Equal("300", Text("5/Bg/MoneyText"));
        // A second click on an equipped skill does not add it again, so the pool stays [5, 0].
        play.Do("click 5/ChoiceButton", "click 5/ChoiceButton");
        Assert.Equal(new[] { 5, 0 }, Save.SkillPool);
        Assert.Equal("EQUIPPED", Text("5/NowStatusText"));
        Assert.Equal("Grenade", Get<Image>("SkillImage0").sprite.name);
        // Choosing 1 and then 2 is expected to leave [2, 1]: the newest choice is in slot 0 and
        // skill 5 has dropped out.
        play.Do("click 1/ChoiceButton", "click 2/ChoiceButton", "click 2/ChoiceButton");
        Assert.Equal(new[] { 2, 1 }, Save.SkillPool);
        Assert.Equal("DoubleMoney", Get<Image>("SkillImage0").sprite.name);
        Assert.Equal("CHOICE", Text("5/NowStatusText"));

        // Twenty-one clicks against a cap of 20; the last click finds MAX and spends nothing.
        play.Do(Enumerable.Repeat("click 5/Bg/UpgradeButton", 21).ToArray());
        Assert.Equal(20, Save.SkillLevelList[4]);
        Assert.Equal(0, Save.money);
        Assert.Equal("MAX", Text("5/Bg/MoneyText"));
        play.Do("click 8/BuyButton");
        Assert.Equal(-1, Save.SkillLevelList[7]);
        Assert.Contains("text_Tips: " + NoCash, play.Screen());

        play.Restart();
        play.Do("wait 3", "click btn_Shop", "wait 0.3");
        Assert.Equal("20", Text("5/Bg/LevelText"));
        Assert.Equal("DoubleMoney", Get<Image>("SkillImage0").sprite.name);
        Assert.Equal("Invincible", Get<Image>("SkillImage1").sprite.name);
    }

    [Fact]
    public void CashShop_FreeRewardsPayWhenDueAndClearTheBadgeAndPacksGrantNothing()
    {
        using var play = new Play();
        // Both rewards are overdue here, three and thirteen hours old, so the badge counts 2.
        Save.LastGainTime = DateTime.Now.AddHours(-3).ToString();
        Save.LastDailyGainTime = DateTime.Now.AddHours(-13).ToString();
        play.Do("wait 3");
        Assert.Equal("2", Text("image_RedPoint/text_Red"));
        // The second click on Free pays nothing: 500 is paid once and its timer restarts at
        // 01h59m.
        play.Do("click btn_Money", "wait 0.1", "click Free/ChoiceButton", "click Free/ChoiceButton");
        Assert.Equal(500, Save.money);
        Assert.StartsWith("01h59m", Text("Free/ChoiceButton/NowStatusText"));
        Assert.Equal("1", Text("image_RedPoint/text_Red"));
        // These two clicks raise money by 3000. Per the test name the pack grants nothing, and the
        // badge disappears once no reward is due.
        play.Do("click DailyFree/ChoiceButton", "click coins0.99/ChoiceButton");
        Assert.Equal(3500, Save.money);
        Assert.StartsWith("11h59m", Text("DailyFree/ChoiceButton/NowStatusText"));
        Assert.False(Shown("image_RedPoint"));
    }

    [Fact]
    public void CashShop_RewardsNotYetDueCountDownAndPayNothing()
    {
        using var play = new Play();
        // At one and eleven hours old, both rewards are expected to have 59 minutes left and to
        // pay nothing when clicked.
        Save.LastGainTime = DateTime.Now.AddHours(-1).ToString();
        Save.LastDailyGainTime = DateTime.Now.AddHours(-11).ToString();
        play.Do("wait 3");
        Assert.False(Shown("image_RedPoint"));
        play.Do("click btn_Money", "wait 0.1", "click Free/ChoiceButton", "click DailyFree/ChoiceButton");
        Assert.Equal(0, Save.money);
        Assert.StartsWith("00h59m", Text("Free/ChoiceButton/NowStatusText"));
        Assert.StartsWith("00h59m", Text("DailyFree/ChoiceButton/NowStatusText"));
    }

    [Fact]
    public void Settings_MuteMusicAndSoundAndStoreTheSensitivityOnBack()
    {
        using var play = new Play();
        play.Do("wait 3", "click btn_Setting", "wait 0.2");
        Assert.Contains("text_NowStage: SETTING", play.Screen());
        Assert.Equal("50%", Text("text_NumSHow"));
        // The slider value 0.73 shows as 73% at once, but limit is asserted only after leaving the
        // panel.
        play.Do("click btn_Check", "click btn_Check1", "slide SenSlider 0.73");
        Assert.True(Save.BGMMute);
        Assert.True(Save.AudioMute);
        Assert.Equal("73%", Text("text_NumSHow"));
        play.Do("wait 1.1", "click UISettingPanel/btn_Back", "wait 0.1");
        Assert.Equal(0.73f, Save.limit);
        Assert.Contains("text_NowStage: STAGE 1", play.Screen());
        // The first source is expected to be muted music; no other source should be playing.
        AudioSource[] sources = AudioMananger.Instance.GetComponentsInChildren<AudioSource>();
        Assert.True(sources[0].mute);
        Assert.DoesNotContain(sources.Skip(1), s => s.isPlaying);
    }

    [Fact]
    public void Tips_ShowsTheTextOnTopAndClosesItselfAfterASecond()
    {
        using var play = new Play();
        // The sixth weapon costs more than the 0 money a new player has, so the refusal tip opens
        // above the shop.
        play.Do("wait 3", "click btn_Weapon", "wait 0.3", "click W6/6", "click btn_Buy", "wait 0.5");
        Assert.Contains("UITipsPanel(Clone)/TipsBg/text_Tips: " + NoCash, play.Screen());
        // While the tip is shown, the shop's back button cannot be clicked.
        Assert.StartsWith("cannot reach", play.Do("click UIWeaponPanel/btn_Back"));
        // At 1.1 seconds after the tip opened it has closed itself, so the same click now prints
        // nothing.
        play.Do("wait 0.6");
        Assert.DoesNotContain("text_Tips", play.Screen());
        Assert.Equal("", play.Do("click UIWeaponPanel/btn_Back"));
    }
}
