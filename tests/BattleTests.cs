/*
 * Plays missions from the main menu through the Play harness, with the loadout and the open
 * missions written into the save before the menu is used. It then checks the rig, the HUD, the
 * zombies and the time scale as each command acts. Battle starts each mission, and Until turns
 * every wait into polling in 0.1 s steps of play time. AimAt turns the muzzle by a computed screen
 * drag, and ShootAt aims, waits for a clear line and fires, with OnTarget repeating the shot's
 * raycast. Alive, NearerThan and Part choose targets and points on them, and Fall lets the fort
 * fall until the revive page shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The player's side of a battle, played from the main menu: aim, fire, reload, zoom, weapons,
/// throwables and skills, pause, lose and revive, win, scenery.
/// </summary>
public class BattleTests
{
    static CharacterControllerr Rig { get { return CharacterControllerr.Instance; } }

    static UICharacterPanel Hud { get { return (UICharacterPanel)UnityEngine.Object.FindObjectOfType(typeof(UICharacterPanel)); } }

    /// <summary>
    /// A mission played from the main menu with the loadout (weapon ids, skill ids in the two slots)
    /// and the open missions put in the save at the login; returns once the intro is over and the
    /// controls answer.
    /// </summary>
    static Play Battle(int main = 1, int sub = 0, int skill0 = 0, int skill1 = 0, int mission = 1)
    {
        var play = new Play();
        PlayerInfo info = SaveManangr.Get.PlayerInfo;
        // The loadout is written right after the Play is made, before the menu is reached, so the
        // battle starts with it.
        info.mainWeapon = main;
        info.subWeapon = sub;
        info.SkillPool[0] = skill0;
        info.SkillPool[1] = skill1;
        // Skill ids count from 1 and SkillLevelList from 0, so each chosen skill's level is set to
        // 0; a slot of 0 holds no skill and is skipped.
        foreach (int skill in new[] { skill0, skill1 }.Where(s => s != 0)) info.SkillLevelList[skill - 1] = 0;
        // Raising wave to the mission opens it, and Max never closes a mission the save already
        // had open.
        info.wave = Math.Max(info.wave, mission);
        Until(play, () => Program.Find("M" + mission) != null, 10);
        play.Do("click M" + mission, "click btn_Play");
        // Waiting for both the rig's entry move and the fire button's UIEventListener keeps the
        // first commands from landing during the intro.
        Until(play, () => Rig != null && Rig.MoveComplete && Hud.btn_Fire.GetComponent<UIEventListener>() != null, 20);
        return play;
    }

    /// <summary>
    /// Waits in steps of 0.1 s until the condition holds; fails after max seconds.
    /// </summary>
    static void Until(Play play, Func<bool> condition, float max)
    {
        // t counts play time, not wall time: each failed check adds 0.1 and waits 0.1 s, so a max
        // of 10 allows about 100 checks.
        for (float t = 0; !condition(); t += 0.1f)
        {
            Assert.True(t < max, "timed out");
            play.Do("wait 0.1");
        }
    }

    /// <summary>
    /// Maps an Euler angle in 0 to 360 into -180 to 180 (350 becomes -10), so small turns either
    /// way compare as small numbers.
    /// </summary>
    static float Signed(float angle) { return angle > 180 ? angle - 360 : angle; }

    /// <summary>
    /// Drags the screen so that the muzzle points at the world point: a drag of 9 moved steps turns
    /// by (step / 120) * limit of yaw and (step / 160) * limit of pitch each (limit 10 at the save's
    /// sensitivity 0.5).
    /// </summary>
    static void AimAt(Play play, Vector3 target)
    {
        Vector3 d = target - Rig.FirePoint.transform.position;
        // Yaw is measured from +z towards +x; pitch is negated because a positive x rotation tips
        // the view down.
        float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
        float pitch = -(float)(Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
        Vector3 now = Rig.transform.localEulerAngles;
        // These are rates of 0.075 degrees of yaw and 0.05625 of pitch per unit of drag, so a drag
        // of 200 turns 15 degrees, as the first test checks; the negated dy means a drag in +y
        // lowers the pitch angle, which raises the view.
        float dx = (yaw - Signed(now.y)) / 0.075f, dy = -(pitch - Signed(now.x)) / 0.05625f;
        // Invariant formatting keeps a decimal point in the numbers whatever the culture, because
        // the command is given as text.
        play.Do(FormattableString.Invariant($"drag {dx} {dy}"));
    }

    /// <summary>
    /// The zombies on the field and alive, nearest first.
    /// </summary>
    static List<ZombiesBasic> Alive()
    {
        // A zombie counts when it is below z 1000, above 0 Hp and not stopped; sorting by z puts
        // the one nearest the fort first.
        return ReadWave._readWave.zombiesBasics.Where(z => z.m_Hp > 0 && !z.m_Stop && z.transform.position.z < 1000)
            .OrderBy(z => z.transform.position.z).ToList();
    }

    /// <summary>
    /// The middle of the zombie's bone collider tagged so (Head, middle, legL, ...).
    /// </summary>
    static Vector3 Part(ZombiesBasic z, string tag)
    {
        BoxCollider box = z.GetComponentsInChildren<BoxCollider>().First(c => c.tag == tag);
        // Rotates the box's local centre into world space and adds the bone's position.
        return box.transform.position + box.transform.rotation * box.center;
    }

    /// <summary>
    /// The nearest zombie, once one is nearer to the fort than z.
    /// </summary>
    static ZombiesBasic NearerThan(Play play, float z = 1000, float max = 40)
    {
        // Alive is evaluated afresh on each check and once more for the result, so the zombie
        // returned is the nearest at that moment.
        Until(play, () => Alive().Count > 0 && Alive()[0].transform.position.z < z, max);
        return Alive()[0];
    }

    /// <summary>
    /// Aims at the zombie's part, waiting while something else (a fallen zombie) is in the line of
    /// fire, and fires one shot; returns the Hp it lost.
    /// </summary>
    static float ShootAt(Play play, ZombiesBasic zombie, string tag)
    {
        AimAt(play, Part(zombie, tag));
        // Up to 20 re-aims 0.3 s apart (6 s) while the raycast hits something else; after that the
        // shot is fired anyway.
        for (int i = 0; i < 20 && OnTarget() != zombie; i++)
        {
            play.Do("wait 0.3");
            AimAt(play, Part(zombie, tag));
        }
        float hp = zombie.m_Hp;
        // The 0.4 s wait lets the hit land before Hp is read again, and the difference is the
        // damage.
        play.Do("click btn_Fire", "wait 0.4");
        return hp - zombie.m_Hp;
    }

    /// <summary>
    /// The zombie whose part the crosshair is on, as the shot's own raycast finds it.
    /// </summary>
    static ZombiesBasic OnTarget()
    {
        Transform muzzle = Rig.FirePoint.transform;
        // The mask ~(1 << Enemy) passes through the Enemy layer and stops at other colliders; a
        // hit on a ColliderTriggle part gives its zombie through GetReHit.
        if (!Physics.Raycast(new Ray(muzzle.position, muzzle.forward), out RaycastHit hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("Enemy")))) return null;
        ColliderTriggle part = hit.transform.GetComponent<ColliderTriggle>();
        return part == null ? null : part.GetReHit();
    }

    // ---- Aim, fire, reload, zoom, switch ----

    [Fact]
    public void Aim_by_drag_hold_to_fire_the_rifle_reload_zoom_and_switch_to_the_pistol()
    {
        using Play play = Battle(main: 2, sub: 1);
        ZombiesBasic zombie = NearerThan(play);
        // At 0.075 degrees a unit, the drag of 200 turns 15 degrees, checked to one decimal place.
        play.Do("drag 200 0");
        Assert.Equal(15, Signed(Rig.transform.localEulerAngles.y), 1);
        AimAt(play, Part(zombie, "middle"));

        // Held for 0.5 s, the rifle fires several rounds, leaving 20 to 26 of 30; 0.3 s more
        // spends more, while after release the count stops changing.
        play.Do("down btn_Fire", "wait 0.5");
        int held = Rig.nowbullet;
        Assert.InRange(held, 20, 26);
        Assert.True(zombie.m_Hp < zombie.heroesData.Hp);
        play.Do("wait 0.3");
        Assert.True(Rig.nowbullet < held);
        play.Do("up btn_Fire", "wait 0.3");
        int released = Rig.nowbullet;
        play.Do("wait 0.5");
        Assert.Equal(released, Rig.nowbullet);
        Assert.Equal(CharacterControllerr.Status.idle, Rig.status);

        // The reload refills the 30 within 1.6 s, and the HUD text follows.
        play.Do("click btn_Reload");
        Assert.Equal(CharacterControllerr.Status.reload, Rig.status);
        play.Do("wait 1.6");
        Assert.Equal(30, Rig.nowbullet);
        Assert.Contains("text_NowBullet: 30", play.Screen());

        // Zoom narrows the field of view from 50 to 40, and a second click restores it.
        play.Do("click btn_Zoom", "wait 0.5");
        Assert.Equal((CharacterControllerr.Status.zoom, 40f), (Rig.status, Rig.FpsCamera.fieldOfView));
        play.Do("click btn_Zoom", "wait 0.5");
        Assert.Equal((CharacterControllerr.Status.idle, 50f), (Rig.status, Rig.FpsCamera.fieldOfView));

        // The pistol's 12-round magazine shows as /12, and a single click fires one round.
        play.Do("click btn_Exchange", "wait 0.5");
        Assert.Equal(WeaponType.Pistol, Gun.Instance.weaponType);
        Assert.Equal(CharacterControllerr.Status.idle, Rig.status);
        Assert.Contains("text_Total: /12", play.Screen());
        play.Do("click btn_Fire", "wait 0.5");
        Assert.Equal(11, Rig.nowbullet);
    }

    // ---- The rules under firing ----

    [Fact]
    public void A_pistol_shot_deals_the_gun_damage_times_the_part_multiplier()
    {
        // Pistol at level 0: (12 x 0.3 s + 1.1 s) x 60 / 12 = 23.5 a shot; abdomen 1, leg 0.8, head 3.
        using Play play = Battle();
        // Each ShootAt returns the Hp lost: 23.5 x 1 on the abdomen, then 23.5 x 0.8 = 18.8 on the
        // left leg, to three decimal places.
        ZombiesBasic first = NearerThan(play, 500);
        Assert.Equal(23.5f, ShootAt(play, first, "middle"), 3);
        Assert.Equal(18.8f, ShootAt(play, first, "legL"), 3);
        // The first zombie survives 23.5 + 18.8 = 42.3, so the head shot on a second one, 23.5 x 3
        // = 70.5, is the only kill and takes all its Hp; both counts end at 1.
        ZombiesBasic second = Alive().First(z => z != first);
        Assert.Equal(second.heroesData.Hp, ShootAt(play, second, "Head"));
        Assert.Equal((1, 1), (Rig.shotDieCount, Rig.headCount));
    }

    [Fact]
    public void An_emptied_magazine_reloads_by_itself_and_the_reload_button_waits_for_the_idle_pose()
    {
        using Play play = Battle();
        // A reload pressed while the fire button is held is refused, and the status stays fire.
        play.Do("down btn_Fire", "click btn_Reload");
        Assert.Equal(CharacterControllerr.Status.fire, Rig.status);
        // Held, the pistol fires one round, leaving 11; eleven clicks 0.35 s apart then empty it,
        // the rig starts reloading by itself, and it is full again at 12 within 0.8 s.
        play.Do("up btn_Fire", "wait 1.5");
        Assert.Equal(11, Rig.nowbullet);
        for (int i = 0; i < 11; i++) play.Do("click btn_Fire", "wait 0.35");
        Assert.Equal((CharacterControllerr.Status.reload, 0), (Rig.status, Rig.nowbullet));
        play.Do("wait 0.8");
        Assert.Equal(12, Rig.nowbullet);
        Assert.Contains("text_NowBullet: 12", play.Screen());
    }

    [Fact]
    public void The_shotgun_fires_eight_pellets_of_an_eighth_and_reloads_shell_by_shell_the_sniper_waits_two_seconds()
    {
        using Play play = Battle(main: 3, sub: 5);
        var hits = new List<float>();
        // Each pellet that hits raises ShowZombiesHitDamage with its damage, so hits collects one
        // value per pellet.
        EventCenter.AddListener<float, bool, Vector3>(EventTypeEnum.ShowZombiesHitDamage, (d, die, at) => hits.Add(d));
        ZombiesBasic zombie = NearerThan(play, 300);
        float lost = ShootAt(play, zombie, "middle");
        // (6 x 0.6 s + 0.8 s) x 100 / 6 / 8 = 9.17 a pellet, times the part's multiplier (at most 2).
        Assert.InRange(hits.Count, 2, 8);
        Assert.All(hits, d => Assert.InRange(d, 7.3f, 18.4f));
        // The Hp lost equals the pellets' sum unless that exceeds the zombie's Hp, compared to two
        // decimals.
        Assert.Equal(Math.Min(hits.Sum(), zombie.heroesData.Hp), lost, 2);
        // A second shot leaves 4 of the 6 shells; 1.5 s into the reload the rig is still reloading
        // at 4, and 0.2 s later it holds 6.
        play.Do("wait 0.3", "click btn_Fire", "wait 0.7", "click btn_Reload", "wait 1.5");
        Assert.Equal((CharacterControllerr.Status.reload, 4), (Rig.status, Rig.nowbullet));
        play.Do("wait 0.2");
        Assert.Equal(6, Rig.nowbullet);

        play.Do("wait 0.5", "click btn_Exchange", "wait 0.5");
        Assert.Equal(WeaponType.Sniper, Gun.Instance.weaponType);
        // The first sniper shot leaves 4; a click 1.5 s later is refused, and the one 1.5 + 0.6 =
        // 2.1 s after the shot fires, leaving 3.
        play.Do("wait 2", "click btn_Fire", "wait 1.5", "click btn_Fire");
        Assert.Equal(4, Rig.nowbullet);
        play.Do("wait 0.6", "click btn_Fire");
        Assert.Equal(3, Rig.nowbullet);
    }

    [Fact]
    public void Each_weapon_keeps_its_magazine_and_pose_across_switches_and_a_switch_cancels_a_reload()
    {
        using Play play = Battle(main: 2, sub: 1);
        // A 0.3 s burst leaves the rifle 20 to 29 rounds, and that count is kept while the pistol
        // is in hand.
        play.Do("down btn_Fire", "wait 0.3", "up btn_Fire", "wait 0.3");
        int rifle = Rig.nowbullet;
        Assert.InRange(rifle, 20, 29);
        play.Do("click btn_Exchange", "wait 0.5", "click btn_Fire", "wait 0.5");
        Assert.Equal(11, Rig.nowbullet);
        play.Do("click btn_Exchange", "wait 0.5");
        Assert.Equal((WeaponType.Rifle, rifle), (Gun.Instance.weaponType, Rig.nowbullet));
        // A switch right after Reload cancels it: 2 s later the pistol still has 11, and back on
        // the rifle the count is still the burst's, so the cancelled reload filled neither gun.
        play.Do("click btn_Reload", "click btn_Exchange", "wait 2");
        Assert.Equal(11, Rig.nowbullet);
        play.Do("click btn_Zoom", "wait 0.5", "click btn_Exchange", "wait 0.5");
        Assert.Equal((WeaponType.Rifle, rifle), (Gun.Instance.weaponType, Rig.nowbullet));
        // The pistol, put away zoomed, comes back in its idle pose.
        play.Do("click btn_Exchange", "wait 0.5");
        Assert.Equal((WeaponType.Pistol, CharacterControllerr.Status.idle), (Gun.Instance.weaponType, Rig.status));
    }

    [Fact]
    public void Skill_length_and_cooldown_follow_the_level_and_a_busy_rig_spends_no_throwable()
    {
        using Play play = Battle(skill0: 3, skill1: 5);
        // Index 2 is skill 3, the infinite bullets in slot 1, set to level 10 after Battle set it
        // to 0.
        SaveManangr.Get.PlayerInfo.SkillLevelList[2] = 10;
        // The grenade in slot 2, asked for while firing, is refused and starts no cooldown; once
        // the rig is idle it is used and the cooldown text shows.
        play.Do("down btn_Fire", "click btn_Skill2");
        Assert.Equal(CharacterControllerr.Status.fire, Rig.status);
        Assert.DoesNotContain("btn_Skill2/LostTimeText", play.Screen());
        play.Do("up btn_Fire", "wait 0.5", "click btn_Skill2", "wait 1");
        Assert.Contains("btn_Skill2/LostTimeText: ", play.Screen());

        // Infinite bullets at level 10: 8 + (15 - 8) / 20 x 10 = 11.5 s; cooldown 30 - 10 / 20 x 10 = 25 s.
        play.Do("click btn_Skill1", "wait 11.2");
        // Used at 0 s, the skill is still on at 11.2 s, so that shot spends nothing; at 11.7 s it
        // has ended and one round goes.
        int bullets = Rig.nowbullet;
        play.Do("click btn_Fire", "wait 0.5");
        Assert.Equal(bullets, Rig.nowbullet);
        play.Do("click btn_Fire", "wait 0.5");
        Assert.Equal(bullets - 1, Rig.nowbullet);
        // The next click comes at about 24.7 s, under the 25 s cooldown, so the skill does not
        // start and the shot spends a round; at about 25.6 s it starts again and the shot is free.
        play.Do("wait 12.5", "click btn_Skill1", "click btn_Fire", "wait 0.5");
        Assert.Equal(bullets - 2, Rig.nowbullet);
        play.Do("wait 0.4", "click btn_Skill1", "click btn_Fire", "wait 0.5");
        Assert.Equal(bullets - 2, Rig.nowbullet);
    }

    // ---- Throwables, timed skills, heal, air raid, the help offer ----

    /// <summary>
    /// Turns level towards the zombie (throws follow the aim) and uses the skill slot.
    /// </summary>
    static void ThrowAt(Play play, ZombiesBasic zombie, string slot)
    {
        // Using the muzzle's own height keeps the pitch at 0, so only the yaw turns.
        AimAt(play, new Vector3(zombie.transform.position.x, Rig.FirePoint.transform.position.y, zombie.transform.position.z));
        play.Do("click " + slot);
    }

    [Fact]
    public void A_grenade_from_a_skill_slot_hurts_the_zombies_where_it_lands_and_infinite_bullets_spend_none()
    {
        using Play play = Battle(skill0: 5, skill1: 3);
        ZombiesBasic zombie = NearerThan(play, 260);
        ThrowAt(play, zombie, "btn_Skill1");
        Until(play, () => Rig.status == CharacterControllerr.Status.grenade, 1);
        // The rig must take the grenade pose within 1 s of the click, and the blast is looked for
        // under Player for up to 8 s.
        Until(play, () => Program.Find("Player/BoomParticle") != null, 8);
        play.Do("wait 0.2");
        Assert.Equal(0, zombie.m_Hp);
        Assert.Contains("btn_Skill1/LostTimeText: ", play.Screen());

        // At level 0 the infinite bullets last 8 + 0 = 8 s: two shots within that time leave the
        // 12 and the HUD shows ∞, while a shot 9 s after the use spends one.
        play.Do("click btn_Skill2", "click btn_Fire", "wait 0.5", "click btn_Fire", "wait 0.5");
        Assert.Equal(12, Rig.nowbullet);
        Assert.Contains("text_NowBullet: ∞", play.Screen());
        play.Do("wait 8", "click btn_Fire", "wait 0.5");
        Assert.Equal(11, Rig.nowbullet);
    }

    [Fact]
    public void Smoke_stops_the_zombies_that_walk_into_its_cloud_for_its_length()
    {
        using Play play = Battle(skill0: 10);
        ZombiesBasic zombie = NearerThan(play, 260);
        ThrowAt(play, zombie, "btn_Skill1");
        // The cloud is timed from the moment the zombie stops: it is still stopped 3.5 s later and
        // moving again by 4.5 s.
        Until(play, () => zombie.m_NavMeshAgent.speed == 0, 8);
        play.Do("wait 3.5");
        Assert.Equal(0, zombie.m_NavMeshAgent.speed);
        play.Do("wait 1");
        Assert.True(zombie.m_NavMeshAgent.speed > 0);
    }

    [Fact]
    public void A_flash_goes_off_after_two_seconds_and_stuns_the_zombies_near_the_fort()
    {
        using Play play = Battle(skill0: 6);
        ZombiesBasic zombie = NearerThan(play, 150);
        ThrowAt(play, zombie, "btn_Skill1");
        // The timing starts from a zombie not under a skill lock, with the camera's WhiteBalance
        // already on; the zombie is still free 2.8 s later and locked by 3.2 s.
        Until(play, () => !zombie.SkillLock, 3);
        Assert.True(Rig.FpsCamera.GetComponent<Colorful.WhiteBalance>().enabled);
        play.Do("wait 2.8");
        Assert.False(zombie.SkillLock);
        play.Do("wait 0.4");
        Assert.True(zombie.SkillLock);
    }

    [Fact]
    public void A_fire_bomb_burns_the_zombies_in_its_fire_every_interval()
    {
        using Play play = Battle(skill0: 9);
        ZombiesBasic zombie = NearerThan(play, 260);
        ThrowAt(play, zombie, "btn_Skill1");
        // The first burn takes 10 Hp, and the next, 0.5 s later, another 10.
        Until(play, () => zombie.m_Hp < zombie.heroesData.Hp, 8);
        Assert.Equal(zombie.heroesData.Hp - 10, zombie.m_Hp);
        play.Do("wait 0.5");
        Assert.Equal(zombie.heroesData.Hp - 20, zombie.m_Hp);
        // The fire burns in game time, so it does nothing while the game is paused.
        play.Do("click btn_Pause", "wait 1");
        Assert.Equal(zombie.heroesData.Hp - 20, zombie.m_Hp);
    }

    [Fact]
    public void An_air_raid_kills_every_zombie_on_the_field()
    {
        using Play play = Battle(skill0: 8);
        // Index 7 is skill 8, set to level 10 after Battle set it to 0.
        SaveManangr.Get.PlayerInfo.SkillLevelList[7] = 10;
        float hurt = 0;
        // ZomAllDamage carries the raid's damage, which is kept in hurt.
        EventCenter.AddListener<float, bool>(EventTypeEnum.ZomAllDamage, (d, money) => hurt = d);
        // With three zombies on the field, none falls in the first 2 s and all are dead a second
        // later, each counted as a kill.
        Until(play, () => Alive().Count == 3, 10);
        play.Do("click btn_Skill1", "wait 2");
        Assert.Equal(3, Alive().Count);
        play.Do("wait 1");
        Assert.Empty(Alive());
        Assert.Equal(3, Rig.shotDieCount);
        // Hurt 200 to 500 over 20 levels: 350 at level 10.
        Assert.Equal(350, hurt);
    }

    [Fact]
    public void First_aid_heals_a_fifth_of_the_fort_and_invincibility_keeps_it_whole_for_its_length()
    {
        using Play play = Battle(skill0: 7, skill1: 1);
        // At 800 or less, the heal raises the fort by exactly 200, a fifth of it.
        Until(play, () => Rig.playerdata.FortHp <= 800, 60);
        float hp = Rig.playerdata.FortHp;
        play.Do("click btn_Skill1");
        Assert.Equal(hp + 200, Rig.playerdata.FortHp);
        Assert.True(Hud.Image_AddHp.gameObject.activeSelf);
        // Invincibility holds the fort's Hp fixed for 4.9 s; 2 s later zombies are hurting it
        // again.
        play.Do("click btn_Skill2");
        hp = Rig.playerdata.FortHp;
        play.Do("wait 4.9");
        Assert.Equal(hp, Rig.playerdata.FortHp);
        play.Do("wait 2");
        Assert.True(Rig.playerdata.FortHp < hp);
    }

    [Fact]
    public void At_a_third_of_the_fort_the_help_offer_comes_and_its_video_gives_the_help_skill()
    {
        using Play play = Battle();
        // At 300 or less the offer appears; 0.5 s later its image sits 77 units in from the left
        // edge of the HUD's parent, which in centred coordinates is -(width / 2 - 77).
        Until(play, () => Rig.playerdata.FortHp <= 300, 90);
        play.Do("wait 0.5");
        Assert.Equal(-(Hud.transform.parent.GetComponent<RectTransform>().sizeDelta.x / 2 - 77), Hud.Image_HpSkill.transform.localPosition.x, 2);
        // The icon sprite tells which help is offered: Blood heals more than 400, and the other
        // clears every zombie within 2.6 s; either way WhichAds ends at 3.
        bool heal = Hud.SkilIcon.sprite.name == "Blood";
        float hp = Rig.playerdata.FortHp;
        play.Do("click Image_HpSkill");
        if (heal) Assert.True(Rig.playerdata.FortHp > hp + 400);
        play.Do("wait 2.6");
        if (!heal) Assert.Empty(Alive());
        Assert.Equal(3, MediumManager.Instance.WhichAds);
    }

    [Fact]
    public void Double_fire_doubles_a_shot_and_double_money_doubles_the_kill_reward()
    {
        using Play play = Battle(skill0: 4, skill1: 2);
        ZombiesBasic zombie = NearerThan(play, 600);
        play.Do("click btn_Skill1", "click btn_Skill2");
        // Double fire makes the pistol's 23.5 abdomen shot 47; the second such shot kills, and
        // double money pays twice the zombie's Money to both the rig's award and
        // MediumManager.DoubleMoney.
        Assert.Equal(47f, ShootAt(play, zombie, "middle"), 3);
        ShootAt(play, zombie, "middle");
        Assert.Equal(0, zombie.m_Hp);
        Until(play, () => Rig.shotDieCount == 1, 3);
        Assert.Equal(2 * zombie.heroesData.Money, Rig.AweredMoney);
        Assert.Equal(2 * zombie.heroesData.Money, MediumManager.Instance.DoubleMoney);
    }

    // ---- Pause ----

    [Fact]
    public void Pause_stops_time_and_aim_Back_resumes_and_leaving_goes_to_the_main_menu()
    {
        using Play play = Battle();
        ZombiesBasic zombie = NearerThan(play);
        play.Do("click btn_Pause", "wait 0.5");
        Assert.Equal(0, Time.timeScale);
        UnityEngine.UI.Image back = Program.Find("UISettingPanel/btn_Back").GetComponent<UnityEngine.UI.Image>();
        Assert.Equal(0.55f, back.color.a, 3);
        Vector3 at = zombie.transform.position;
        // While paused, a drag of 200, which would turn 15 degrees, leaves the yaw at 0, and 2 s
        // pass without the zombie moving.
        play.Do("drag 200 0", "wait 2");
        Assert.Equal(at, zombie.transform.position);
        Assert.Equal(0, Signed(Rig.transform.localEulerAngles.y), 3);

        // Back restores time scale 1, and the zombie walks on.
        play.Do("click btn_Back", "wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(at, zombie.transform.position);
        // The second pause fades Back in again while time stands still.
        play.Do("click btn_Pause", "wait 0.5");
        Assert.Equal(0.55f, back.color.a, 3);
        // Setting leaves the paused battle for the main menu with time scale back at 1.
        play.Do("click btn_Setting", "wait 1");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        // The HUD left no listener behind.
        var events = (System.Collections.IDictionary)typeof(EventCenter).GetField("m_EventTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        // The table is EventCenter's private static field, read by reflection; no DieBugWeapon
        // entry may remain after leaving.
        Assert.False(events.Contains(EventTypeEnum.DieBugWeapon));
    }

    // ---- Lose, revive, give up ----

    /// <summary>
    /// Leaves the zombies to break the fort; past the weapon offer (shown at random) to the revive page.
    /// </summary>
    static void Fall(Play play)
    {
        // The weapon offer may come first; Therow dismisses it, and the revive page must follow
        // within 1 s with time stopped.
        Until(play, () => Hud.DiePanel.activeSelf || Hud.RevivePage.activeSelf, 90);
        if (Hud.DiePanel.activeSelf) play.Do("click Therow");
        Until(play, () => Hud.RevivePage.activeSelf, 1);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void The_fallen_fort_is_revived_by_a_coin_or_a_video_and_giving_up_goes_to_Balance()
    {
        using Play play = Battle(main: 2, sub: 1);
        PlayerInfo info = SaveManangr.Get.PlayerInfo;
        // With one coin, the first revive spends it; at the second fall there is none left, so
        // Revive opens the buy page, where No and then the video revive the fort, each time to
        // within 60 of its maximum.
        info.ReviveCoins = 1;
        Fall(play);
        Assert.True(Rig.playerdata.FortHp <= 0);
        Assert.Contains("ReviveNum: X 1", play.Screen());
        play.Do("click btn_Revive");
        Assert.Equal((0, 1f), (info.ReviveCoins, Time.timeScale));
        Assert.InRange(Rig.playerdata.FortHp, Rig.MaxFortHp - 60, Rig.MaxFortHp);
        Assert.False(Hud.RevivePage.activeSelf);

        Fall(play);
        play.Do("click btn_Revive");
        Assert.True(Hud.SureBuyPage.activeSelf);
        play.Do("click btn_No", "click btn_WatchAds");
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Rig.playerdata.FortHp, Rig.MaxFortHp - 60, Rig.MaxFortHp);

        // Revived with the sub weapon in hand, the main weapon comes back and the switch still works.
        play.Do("click btn_Exchange", "wait 0.5");
        Fall(play);
        // BugCutWeapon is called directly; afterwards the rifle is in hand, and one switch still
        // reaches the pistol.
        Rig.BugCutWeapon();
        Assert.Equal(WeaponType.Rifle, Gun.Instance.weaponType);
        play.Do("wait 0.5", "click btn_Exchange", "wait 0.5");
        Assert.Equal(WeaponType.Pistol, Gun.Instance.weaponType);

        Fall(play);
        // Cancel gives up, and Balance follows within 3 s with FinalHp at or below 0.
        play.Do("click btn_Cancel");
        Until(play, () => SceneManager.GetActiveScene().name == "Balance", 3);
        Assert.True(MediumManager.Instance.FinalHp <= 0);
    }

    [Fact]
    public void Ranged_zombies_hurt_the_player_and_with_no_health_left_the_mission_is_lost()
    {
        using Play play = Battle(mission: 2);
        // Only melee zombies are shot, at the head, so the ranged ones wear the player's Hp to 0;
        // t adds 0.3 each pass whether the pass shot or waited, so 150 bounds the passes rather
        // than the exact play time.
        for (float t = 0; Rig.playerdata.Hp > 0; t += 0.3f)
        {
            Assert.True(t < 150, "timed out");
            ZombiesBasic melee = Alive().FirstOrDefault(z => z.heroesData.AttackType == AttackType.Near);
            if (melee != null) ShootAt(play, melee, "Head");
            else play.Do("wait 0.3");
            // Below 100, the HP slider shows Hp / 100, so 40 Hp gives 0.4.
            if (Rig.playerdata.Hp < 100) Assert.Equal(Rig.playerdata.Hp / 100, Hud.HpSlider.value, 3);
        }
        // The fort still stands, so the loss comes from the player's Hp alone.
        Assert.True(Rig.playerdata.FortHp > 0);
        Until(play, () => SceneManager.GetActiveScene().name == "Balance", 3);
        Assert.True(MediumManager.Instance.FinalHp <= 0);
    }

    // ---- Win ----

    [Fact]
    public void Killing_the_last_zombie_plays_the_final_shot_in_slow_motion_then_Balance()
    {
        using Play play = Battle();
        // Five kills at normal speed come first, with at most 20 shots allowed for them.
        for (int shots = 0; Rig.shotDieCount < 5; shots++)
        {
            Assert.True(shots < 20);
            ShootAt(play, NearerThan(play), "Head");
            Assert.Equal(1, Time.timeScale);
        }
        ZombiesBasic last = NearerThan(play);
        // The next kill is the mission's last: time slows and the slow camera shows while the
        // zombie still has Hp; its Hp reaches 0 only after time scale is back at 1, then IAmWinner
        // is set and Balance follows.
        ShootAt(play, last, "Head");
        Assert.True(Time.timeScale < 1);
        Assert.True(Rig.SlowCamera.gameObject.activeSelf);
        Assert.True(last.m_Hp > 0);
        Until(play, () => Time.timeScale == 1, 3);
        play.Do("wait 0.1");
        Assert.Equal(0, last.m_Hp);
        Assert.True(MediumManager.Instance.IAmWinner);
        Until(play, () => SceneManager.GetActiveScene().name == "Balance", 5);
    }

    // ---- Scenery and fire bottles ----

    [Fact]
    public void The_scenery_runs_the_helicopter_flies_off_the_train_passes_and_the_big_gun_fires()
    {
        using Play play = Battle();
        Transform helicopter = Program.Find("Scenery/Helicopter").transform, train = Program.Find("Scenery/Train").transform;
        Transform gun = Program.Find("Scenery/BigGun").transform;
        // Start values are taken first so each later check is a change: the helicopter moves in +x
        // with its sound fading and its propeller turning, the train moves in +x, and the big
        // gun's pitch lies between -116 and -70.
        float x = helicopter.localPosition.x, trainX = train.localPosition.x, volume = helicopter.GetComponent<AudioSource>().volume;
        Quaternion propeller = helicopter.Find("Propeller").localRotation;
        play.Do("wait 0.5");
        Assert.True(helicopter.localPosition.x > x);
        Assert.True(helicopter.GetComponent<AudioSource>().volume < volume);
        Assert.NotEqual(propeller, helicopter.Find("Propeller").localRotation);
        Assert.True(train.localPosition.x > trainX);
        Assert.InRange(Signed(gun.localEulerAngles.x), -116, -70);
        // 3 s later the helicopter is inactive and the train has not yet reached TrainEnd.
        play.Do("wait 3");
        Assert.False(helicopter.gameObject.activeSelf);
        Assert.True(train.localPosition.x < Program.Find("Scenery/TrainEnd").transform.localPosition.x);
    }

    [Fact]
    public void A_shot_fire_bottle_burns_then_explodes_and_hurts_the_zombies_around_it()
    {
        using Play play = Battle();
        Transform bottle = Program.Find("Scenery/FireBottle").transform;
        // Shot when a zombie walks to the bottle's side in the 3.3 s to the blast (the aim takes 0.24 s).
        Func<ZombiesBasic, bool> passing = z =>
        {
            // Projects the zombie 3.3 s ahead along its facing at its agent's speed and measures
            // the horizontal distance to the bottle; a moving zombie within 50 counts as passing.
            Vector3 then = z.transform.position + z.transform.forward * z.m_NavMeshAgent.speed * 3.3f - bottle.position;
            return !z.m_NavMeshAgent.isStopped && new Vector2(then.x, then.z).magnitude < 50;
        };
        Until(play, () => Alive().Any(passing), 40);
        ZombiesBasic zombie = Alive().First(passing);
        AimAt(play, bottle.position);
        // 0.2 s after the shot the fire burns at the bottle with no blast yet; 3 s later the blast
        // is at the bottle and the zombie is dead.
        play.Do("click btn_Fire", "wait 0.2");
        GameObject fire = Program.Find("Player/FireParticle");
        Assert.Equal(bottle.position, fire.transform.position);
        Assert.True(fire.GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(Program.Find("Player/BoomParticle"));
        play.Do("wait 3");
        Assert.Equal(bottle.position, Program.Find("Player/BoomParticle").transform.position);
        Assert.Equal(0, zombie.m_Hp);
    }
}
