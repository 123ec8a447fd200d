/*
 * Drives the game from the main menu to the Balance screen through the Play harness, then checks
 * the screen's text dump, the star objects, the PlayerInfo held by SaveManangr, the save file and
 * the analytics output. Most tests write battle results straight into MediumManager, and the last
 * one fights a battle to the end. AtMainMenu must come first: it makes the Play and waits for
 * MainScene, and only then does Balance set the results and load the scene.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// After the battle: the Balance screen, the progress saved and read back, the analytics events.
/// </summary>
public class AfterTests
{
    /// <summary>
    /// From the main menu to Balance with the results a battle leaves in MediumManager (as
    /// CharacterControllerr.SendCharactorInfo sets them), loaded the way the game loads it.
    /// </summary>
    static string Balance(Play play, int mission, float finalHp, int zombieMoney, int heads)
    {
        // The fields are set before the load so Balance finds them when it arrives; the 4 s wait
        // covers the load, which takes place at the start of a later frame, and the screen's
        // settling.
        MediumManager medium = MediumManager.Instance;
        medium.SelectWave = mission;
        medium.FinalHp = finalHp;
        medium.ZombieMoney = zombieMoney;
        medium.headCount = heads;
        UIManager.Instance.LoadScene("Balance");
        play.Do("wait 4");
        return play.Screen();
    }

    static Play AtMainMenu()
    {
        var play = new Play();
        // 5 s of play time takes the game from its start to MainScene; the assertion stops the
        // test early if it did not get there.
        play.Do("wait 5");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        return play;
    }

    /// <summary>
    /// Counts the star objects Program.Find finds under the panel, 0 to 3; a star that is not shown
    /// is expected to make Find return null.
    /// </summary>
    static int Stars() { return new[] { "S1", "S2", "S3" }.Count(s => Program.Find("UIBalancePanel/" + s) != null); }

    [Fact]
    public void Winning_the_furthest_mission_pays_medal_kills_and_headshots_levels_up_once_and_opens_the_next()
    {
        using Play play = AtMainMenu();
        PlayerInfo info = SaveManangr.Get.PlayerInfo;
        int money = info.money;
        // Gold (0.8) on mission 1 pays 50; 350 exp would cover two levels (100, then 200).
        string screen = Balance(play, 1, 0.8f, 300, 4);
        // Head shows 4 x 3 = 12, and SingleReward is kills + medal + head bonus: 300 + 50 + 12 =
        // 362, which is also how much the money rises.
        Assert.Contains("text_Mission: MISSION 1", screen);
        Assert.Contains("text_Killed: 300", screen);
        Assert.Contains("text_Head: 12", screen);
        Assert.Contains("text_Reward: 50", screen);
        Assert.Contains("text_SingleReward: 362", screen);
        Assert.Equal(3, Stars());
        Assert.Equal(money + 362, info.money);
        // From level 1 with 0 exp, the first 100 take the level to 2, and the remaining 250 stay
        // as exp even though they exceed level 2's 200.
        Assert.Equal((2, 250), (info.Level, info.Exp));
        // wave 2 opens mission 2; MissionSNumList counts from 0, so index 0 holds mission 1's
        // stars.
        Assert.Equal(2, info.wave);
        Assert.Equal(3, info.MissionSNumList[0]);

        // Leaving by Single returns to the menu, clears the kill money in MediumManager and pays
        // nothing more, so the reward is counted once.
        play.Do("click btn_Single", "wait 2.5");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(0, MediumManager.Instance.ZombieMoney);
        Assert.Equal(money + 362, info.money);
    }

    [Fact]
    public void Double_plays_a_video_and_pays_the_multiple_on_its_label_once()
    {
        using Play play = AtMainMenu();
        PlayerInfo info = SaveManangr.Get.PlayerInfo;
        int money = info.money;
        string screen = Balance(play, 1, 0.5f, 100, 0);
        // Silver on mission 1: 100 + 35.
        Assert.Contains("text_SingleReward: 135", screen);
        // The multiple is read from the Double label's text after ": X", so the expected sum
        // follows whatever the screen offers.
        int multiple = int.Parse(screen.Split('\n').Single(l => l.Contains("/text_Double:")).Split(": X")[1]);
        // Double is clicked twice and Single after it; the money rising by 135 x multiple alone,
        // with no further 135, shows that the later clicks paid nothing.
        string log = ToolsTests.Log(() => play.Do("click btn_Double", "click btn_Double", "click btn_Single"));
        Assert.Contains("video for reward 2 watched", log);
        Assert.Equal(money + 135 * multiple, info.money);
        play.Do("wait 2.5");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(money + 135 * multiple, info.money);
    }

    [Fact]
    public void Replaying_a_mission_after_the_last_pays_its_own_medal_and_keeps_the_better_one()
    {
        using Play play = AtMainMenu();
        PlayerInfo info = SaveManangr.Get.PlayerInfo;
        // Setting wave past the highest mission ID leaves every mission already open, so a win has
        // nothing further to open.
        int last = MyGame.m_waveDatas.Max(w => w.ID);
        info.wave = last + 1;
        info.MissionSNumList[1] = 3;
        int money = info.money;
        // Bronze (0.1) on mission 2 pays mission 2's 30, not another mission's.
        string screen = Balance(play, 2, 0.1f, 10, 0);
        Assert.Contains("text_Reward: 30", screen);
        // 40 is the 10 kills plus the 30 medal; the screen shows one star for this run while the
        // saved three for mission 2 stay, and wave is left as it was.
        Assert.Equal(money + 40, info.money);
        Assert.Equal(1, Stars());
        Assert.Equal(3, info.MissionSNumList[1]);
        Assert.Equal(last + 1, info.wave);
    }

    [Fact]
    public void A_lost_mission_shows_YOU_LOSE_pays_kills_and_headshots_only_and_opens_nothing()
    {
        using Play play = AtMainMenu();
        PlayerInfo info = SaveManangr.Get.PlayerInfo;
        int money = info.money, exp = info.Exp;
        string screen = Balance(play, 1, 0f, 60, 2);
        Assert.Contains("text_Mission: YOU LOSE", screen);
        // 66 = 60 kills + 2 heads x 3, with no medal; exp rises by the kills alone, 60.
        Assert.Contains("text_SingleReward: 66", screen);
        Assert.Equal(0, Stars());
        Assert.Equal((money + 66, exp + 60), (info.money, info.Exp));
        Assert.Equal((1, 0), (info.wave, info.MissionSNumList[0]));
        // FailedTips is left set in MediumManager after the loss.
        Assert.True(MediumManager.Instance.FailedTips);
    }

    [Fact]
    public void Progress_is_saved_on_pause_and_quit_and_read_back_at_the_next_start()
    {
        using Play play = AtMainMenu();
        Balance(play, 1, 0.8f, 300, 4);
        play.Do("click btn_Single", "wait 2.5");
        PlayerInfo won = SaveManangr.Get.PlayerInfo;
        // The save folder belongs to this Play, so the file exists only if this run wrote it.
        string file = System.IO.Path.Combine(play.SaveFolder, "PlayerInfo.json");
        // A pause event with false writes nothing; only the one with true writes the file.
        Host.Broadcast("OnApplicationPause", false);
        Assert.False(System.IO.File.Exists(file));
        Host.Broadcast("OnApplicationPause", true);
        Assert.Contains("\"money\": " + won.money, System.IO.File.ReadAllText(file));

        // Changed after the pause: only the save that quit writes has it.
        won.money += 1;
        // Restart ends this run, whose quit save carries the extra coin, and starts the game
        // again; the 5 s wait reaches the main menu, where the save is read back.
        play.Restart();
        play.Do("wait 5");
        PlayerInfo read = SaveManangr.Get.PlayerInfo;
        // NotSame shows the PlayerInfo was read anew rather than kept in memory across the
        // restart.
        Assert.NotSame(won, read);
        Assert.Equal((won.money, won.Level, won.Exp, won.wave), (read.money, read.Level, read.Exp, read.wave));
        Assert.Equal(won.MissionSNumList, read.MissionSNumList);
        string screen = play.Screen();
        Assert.Contains("text_NowMoney: " + read.money, screen);
        Assert.Contains("text_NowLevel: 2", screen);
        // After the win on mission 1, mission 2's lock is gone and mission 3's is still there.
        Assert.Null(Program.Find("Bg0/Items/M2/Lock"));
        Assert.NotNull(Program.Find("Bg0/Items/M3/Lock"));
    }

    [Fact]
    public void Analytics_events_reach_the_collector_and_TalkingData()
    {
        // Counting the collector's bodies before the run lets the checks look only at bodies this
        // test caused.
        LogCollector.Start(NetEngine.Config.LOGSERVERURL);
        int seen = LogCollector.Bodies.Length;
        // The log is captured while the Play runs, and the Play is disposed inside the lambda; the
        // posts may arrive later, so the wait below polls for up to 5 s.
        string log = ToolsTests.Log(() =>
        {
            using Play play = AtMainMenu();
            Balance(play, 1, 0.8f, 10, 0);
            play.Do("click btn_Double", "wait 0.5");
        });
        const string stage = "{\"stage\":{\"sid\":\"关卡1\"", video = "{\"event\":{\"name\":\"视频奖励\"";
        bool Got(string start) { return LogCollector.Bodies.Skip(seen).Any(b => b.StartsWith(start)); }
        SpinWait.SpinUntil(() => Got(stage) && Got(video), 5000);
        // The stage body for this gold win on mission 1 must carry result 3.
        Assert.Contains(LogCollector.Bodies.Skip(seen), b => b.StartsWith(stage) && b.Contains("\"result\":3"));
        Assert.True(Got(video));
        Assert.Contains("TalkingData start " + NetEngine.Config.TGGAAPPID + " " + NetEngine.Config.TGGACHANNELID, log);
        Assert.Contains("TalkingData event 关卡通关 {关卡=1}", log);
        // The pattern accepts either of two names for the video event.
        Assert.Matches("TalkingData event 视频(双|三)倍奖励 \\{关卡=1\\}", log);
    }

    [Fact]
    public void A_battle_won_from_the_main_menu_ends_on_Balance_with_its_own_results()
    {
        using Play play = AtMainMenu();
        PlayerInfo info = SaveManangr.Get.PlayerInfo;
        int money = info.money;
        // M1 is chosen on the menu, then btn_Play starts the battle.
        play.Do("click M1", "wait 1", "click btn_Play");
        // Each zombie that comes out takes a killing hit on its head, as a bullet lands it.
        for (float t = 0; SceneManager.GetActiveScene().name != "Balance"; t += 0.5f)
        {
            // Each pass of the loop is 0.5 s of play; after 120 s without reaching Balance the
            // test fails.
            Assert.True(t < 120, "no Balance");
            if (ReadWave._readWave != null)
                foreach (ZombiesBasic zombie in ReadWave._readWave.zombiesBasics.Where(z => z.gameObject.activeInHierarchy && !z.m_Stop && z.m_Hp > 0).ToList())
                {
                    // The ToList above takes a snapshot so that kills cannot change the collection
                    // mid-loop; each hit through the head part does one more than the remaining
                    // Hp, so it kills and counts as a headshot.
                    ColliderTriggle head = zombie.GetComponentsInChildren<ColliderTriggle>().First(c => c.tag == "Head");
                    head.GetReHit().Hit("Head", zombie.m_Hp + 1, head.transform.position, false, 0);
                }
            play.Do("wait 0.5");
        }
        MediumManager medium = MediumManager.Instance;
        play.Do("wait 4");
        string screen = play.Screen();
        // The fort ends whole (FinalHp 1), which pays mission 1's gold 50, so money rises by kills
        // + 50 + heads x 3, as in the first test.
        Assert.Equal(1f, medium.FinalHp);
        Assert.True(medium.ZombieMoney > 0);
        Assert.Contains("text_Mission: MISSION 1", screen);
        Assert.Contains("text_Killed: " + medium.ZombieMoney, screen);
        Assert.Equal(3, Stars());
        Assert.Equal(money + medium.ZombieMoney + 50 + medium.headCount * 3, info.money);
        Assert.Equal(2, info.wave);
    }
}
