/*
 * Plays battles entered through the main menu and checks the zombie side: how ReadWave releases
 * waves, and how zombies move, attack, take hits, die and return to the pool, including the
 * special kinds and the boss. Battle boots a Play and can replace the mission's waves with given
 * ZombiesData ids before the mission is picked. It returns once ReadWave._readWave exists, and the
 * other helpers read that instance. Until advances game time in 0.1 s steps and fails past a
 * limit. Shoot sends a hit through a body part's ColliderTriggle, and FortHits records fort damage
 * from the event centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The zombie side of a battle: waves from the level data (ReadWave), and the zombies' life from
/// the wave to the pool, with the specials and the boss. A battle is entered from the main menu.
/// </summary>
public class ZombieTests
{
    /// <summary>
    /// Boots, optionally gives the mission other waves of ZombiesData ids, picks the mission on the
    /// main menu and plays it, and returns once its level is up.
    /// </summary>
    static Play Battle(int mission, params int[][] waves)
    {
        var play = new Play();
        play.Do("wait 5");
        // Waves are replaced after boot but before the mission is clicked. Battle(1, new[] { 1 },
        // new[] { 1 }) gives wave 0 and wave 1 one zombie of id 1 each.
        if (waves.Length > 0)
        {
            MediumManager.Instance.LevelData.listLevelDatas.Find(l => l.Level == mission).waveDatas =
                waves.Select((w, i) => new Class.waveData { wave = i, zombiesIdList = w.ToList() }).ToList();
        }
        play.Do("click M" + mission, "wait 1", "click btn_Play");
        // This returns only once ReadWave exists, and fails after 20 s of game time.
        Until(play, () => ReadWave._readWave != null, 20);
        return play;
    }

    /// <summary>
    /// Runs the game in steps of 0.1 s until the condition holds; fails after max seconds.
    /// </summary>
    static void Until(Play play, Func<bool> done, float max)
    {
        // The condition is checked before each step, so one that already holds costs no time. A
        // max of 5 allows about 50 steps.
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < max, "not within " + max + " s");
            play.Do("wait 0.1");
        }
    }

    /// <summary>
    /// These are wave i's zombies as ReadWave holds them, keyed by wave index.
    /// </summary>
    static List<ZombiesBasic> Wave(int i) { return ReadWave._readWave.EnemyDic[i]; }

    /// <summary>
    /// A bullet's hit on the body part with this tag, as CharacterControllerr lands it.
    /// </summary>
    static void Shoot(ZombiesBasic zombie, string tag, float damage)
    {
        // The first ColliderTriggle child carrying the tag is used; First throws if the zombie has
        // no such part.
        Transform part = zombie.GetComponentsInChildren<ColliderTriggle>().First(c => c.tag == tag).transform;
        // The hit goes through the part's hit receiver, so the zombie's own handling of part loss,
        // states and death runs.
        part.GetComponent<ColliderTriggle>().GetReHit().Hit(tag, damage, part.position, false, 0);
    }

    /// <summary>
    /// Fixes how each zombie of the first wave moves before the wave comes out.
    /// </summary>
    static void Moves(params GameEnum.ZombieState[] states)
    {
        // Index i sets the i-th zombie of wave 0; passing more states than there are zombies
        // throws.
        for (int i = 0; i < states.Length; i++) Wave(0)[i].MovezombieState = states[i];
    }

    static bool Attacking(ZombiesBasic z) { return z.m_ZombieState == GameEnum.ZombieState.Attack; }

    /// <summary>
    /// The damage of each hit the fort takes from now on.
    /// </summary>
    static List<float> FortHits()
    {
        var hits = new List<float>();
        // The listener stays for the rest of the test, and the list grows with each FortBeHit
        // event.
        EventCenter.AddListener<float>(EventTypeEnum.FortBeHit, hits.Add);
        return hits;
    }

    [Fact]
    public void WavesComeOutOneAfterAnotherAndTheMissionBarFollowsTheKills()
    {
        using var play = Battle(1);
        var level = MediumManager.Instance.LevelData.listLevelDatas.Find(l => l.Level == 1).waveDatas;
        // ReadWave builds one list per wave, in level order, holding the same enemy ids.
        Assert.Equal(level.Select(w => w.zombiesIdList), ReadWave._readWave.EnemyDic.Values.Select(w => w.Select(z => z.EnemyId)));
        Assert.All(Wave(0).Concat(Wave(1)), z => Assert.False(z.gameObject.activeSelf));

        play.Do("wait 2.1");
        Assert.All(Wave(0), z => Assert.True(z.gameObject.activeSelf));
        Assert.All(Wave(1), z => Assert.False(z.gameObject.activeSelf));

        // The shots wait until every zombie of the first wave has HP.
        Until(play, () => Wave(0).All(z => z.m_Hp > 0), 5);
        // All but the first zombie are killed. The bar reads 33%, and wave 1 stays back while one
        // zombie of wave 0 lives.
        foreach (ZombiesBasic z in Wave(0).Skip(1)) Shoot(z, "Head", 1000);
        play.Do("wait 5");
        Assert.All(Wave(1), z => Assert.False(z.gameObject.activeSelf));
        Assert.Contains("text_Percentage: 33%", play.Screen());

        // The last kill of wave 0 releases wave 1, though not within 1.5 s; it must then be out
        // within 2 s more.
        Shoot(Wave(0)[0], "Head", 1000);
        play.Do("wait 1.5");
        Assert.All(Wave(1), z => Assert.False(z.gameObject.activeSelf));
        Until(play, () => Wave(1).All(z => z.gameObject.activeSelf), 2);
        Assert.Contains("text_Percentage: 50%", play.Screen());
    }

    [Fact]
    public void AZombieWalksToTheFortAttacksItDiesOfTheShotsPaysAndMeltsBackIntoThePool()
    {
        // Two waves of one id-1 zombie each, so the first zombie reaches the fort alone.
        using var play = Battle(1, new[] { 1 }, new[] { 1 });
        var character = CharacterControllerr.Instance;
        ZombiesBasic zombie = Wave(0)[0];
        play.Do("wait 2.5");
        Vector3 born = zombie.transform.position;
        Assert.Contains(zombie.MovezombieState, new[] { GameEnum.ZombieState.Walk, GameEnum.ZombieState.Run });
        play.Do("wait 2");
        // Zombies head toward lower z, and this one covers more than 20 units in 2 s.
        Assert.True(zombie.transform.position.z < born.z - 20);
        Assert.Equal(zombie.MovezombieState, zombie.m_ZombieState);

        Until(play, () => Attacking(zombie), 60);
        // It attacks only within heroesData.dir of its attack point.
        Assert.True(Vector3.Distance(zombie.transform.position, zombie.point.position) <= zombie.heroesData.dir);
        Until(play, () => character.playerdata.FortHp < character.MaxFortHp, zombie.heroesData.AttackTime + 0.2f);
        float fort = character.playerdata.FortHp;
        play.Do("wait " + (zombie.heroesData.AttackTime + 0.2f));
        // After the first hit, another AttackTime plus 0.2 s costs the fort exactly one more
        // Damage.
        Assert.Equal(fort - zombie.heroesData.Damage, character.playerdata.FortHp);
        Func<bool> attackClip = () => new[] { "Attack_M_1", "Attack_L_1", "Attack_R_1" }.Any(zombie.m_Animator.IsPlaying);
        Until(play, attackClip, zombie.heroesData.AttackTime);
        play.Do("wait 0.5");
        Assert.True(attackClip(), "the attack clip plays on");

        int money = character.AweredMoney;
        string screen = "";
        // Fire is pressed up to 30 times, every 0.5 s, until the zombie dies. The screen is
        // captured after the first shot so the damage number is on it.
        for (int i = 0; i < 30 && !zombie.IsDie; i++)
        {
            play.Do("click btn_Fire", "wait 0.5");
            if (screen == "") screen = play.Screen();
        }
        Assert.True(zombie.IsDie);
        Assert.Contains("DamaHpManager/ShowDamage(Clone)/Text1: ", screen);
        // The kill pays heroesData.Money exactly once.
        Assert.Equal(money + zombie.heroesData.Money, character.AweredMoney);
        string death = zombie.FsmCom.GetCurStatus().ToString();
        Assert.True(death.StartsWith("Death_From_Stroke") || death.StartsWith("Baotousiwang"), death);

        play.Do("wait 2");
        Assert.True(zombie.gameObject.activeSelf);
        play.Do("wait 5");
        // The body stays for 2 s, then within 5 s more it is inactive and reparented under the
        // pool.
        Assert.False(zombie.gameObject.activeSelf);
        Assert.Equal(ZombiesResourcesPool.Get.transform, zombie.transform.parent);
    }

    [Fact]
    public void APartShotOffShowsAndAHeadshotOnARunnerPicksTheHeadshotDeath()
    {
        using var play = Battle(1, new[] { 1, 2 }, new[] { 1 });
        Moves(GameEnum.ZombieState.Walk, GameEnum.ZombieState.Run);
        ZombiesBasic walker = Wave(0)[0], runner = Wave(0)[1];
        play.Do("wait 5");
        Vector3 before = walker.transform.position;
        // Half the max HP on the left arm removes the arm without killing: its collider goes off
        // and AttackL is set. The other arm stays, and the hit pushes the walker back (z rises)
        // before it walks on.
        Shoot(walker, "armL", walker.heroesData.Hp / 2);
        play.Do("wait 0.3");
        Assert.False(walker.armL.enabled);
        Assert.True(walker.attackState.AttackL);
        Assert.True(walker.armR.enabled);
        Assert.True(walker.transform.position.z > before.z, "knocked back");
        Until(play, () => walker.m_ZombieState == GameEnum.ZombieState.Walk && walker.transform.position.z < before.z, 3);

        Shoot(runner, "Head", 1000);
        play.Do("wait 0.3");
        Assert.False(runner.head.enabled);
        Assert.StartsWith("Baotousiwang", runner.FsmCom.GetCurStatus().ToString());
    }

    [Fact]
    public void AnInvincibleZombieShrugsOffHitsForItsTimeThenCoolsAndWalksOn()
    {
        using var play = Battle(1, new[] { 6 }, new[] { 1 });
        ZombiesBasic zombie = Wave(0)[0];
        play.Do("wait 4");
        ZombiesData data = zombie.heroesData;
        float hp = zombie.m_Hp;
        // The first hit switches invincibility on instead of taking HP. Hits up to InvincibleTime
        // - 0.3 s later leave HP unchanged.
        Shoot(zombie, "middle", 10);
        Assert.Equal(GameEnum.ZombieState.Invincible, zombie.M_hit);
        Shoot(zombie, "middle", 10);
        play.Do("wait " + (data.InvincibleTime - 0.3f));
        Shoot(zombie, "middle", 10);
        Assert.Equal(hp, zombie.m_Hp);
        Vector3 stood = zombie.transform.position;
        play.Do("wait 0.5");
        // 0.5 s later, past InvincibleTime, M_hit is back to One and the zombie walks on.
        Assert.Equal(GameEnum.ZombieState.One, zombie.M_hit);
        play.Do("wait 1");
        Assert.True(zombie.transform.position.z < stood.z - 10, "walks on");

        // During cooling a hit takes its full 10 HP. The first hit after CollingTime is absorbed
        // again and turns invincibility back on.
        Shoot(zombie, "middle", 10);
        Assert.Equal(hp - 10, zombie.m_Hp);
        play.Do("wait " + data.CollingTime);
        Shoot(zombie, "middle", 10);
        Assert.Equal(hp - 10, zombie.m_Hp);
        Assert.Equal(GameEnum.ZombieState.Invincible, zombie.M_hit);
    }

    [Fact]
    public void AResurgentZombieRecoversFromAHitOncePerCooling()
    {
        using var play = Battle(1, new[] { 7 }, new[] { 1 });
        ZombiesBasic zombie = Wave(0)[0];
        play.Do("wait 4");
        ZombiesData data = zombie.heroesData;
        // Worked example with Hp 100 and CureHp 20: the 50 hit leaves 70, and a second hit within
        // cooling heals nothing, leaving 60. After cooling plus 0.2 s, the next hit heals again:
        // 100 - 70 + 40 = 70.
        Shoot(zombie, "middle", 50);
        Assert.Equal(data.Hp - 50 + data.CureHp, zombie.m_Hp);
        Shoot(zombie, "middle", 10);
        Assert.Equal(data.Hp - 60 + data.CureHp, zombie.m_Hp);
        play.Do("wait " + (data.CollingTime + 0.2f));
        Shoot(zombie, "middle", 10);
        Assert.Equal(data.Hp - 70 + 2 * data.CureHp, zombie.m_Hp);
    }

    [Fact]
    public void AWalkingDasherRunsOnceHitAndABomberBlowsUpAtTheFortHurtingWhatIsNear()
    {
        using var play = Battle(1, new[] { 1, 5, 4 }, new[] { 1 });
        Moves(GameEnum.ZombieState.Run, GameEnum.ZombieState.Walk, GameEnum.ZombieState.Walk);
        ZombiesBasic walker = Wave(0)[0], dasher = Wave(0)[1], bomber = Wave(0)[2];
        // The walker comes from the spawn point nearest to its attack point, the bomber from the
        // farthest one from its own, so that the walker stands at the fort before the blast.
        walker.BornAtpoint = ReadWave._readWave.transform.GetChild(2);
        bomber.BornAtpoint = ReadWave._readWave.transform.GetChild(1);
        play.Do("wait 5");
        float walk = dasher.m_NavMeshAgent.speed;
        // A 1-damage leg hit turns a walking dasher into a runner, at a speed of RunSpeed ×
        // AniScale.
        Shoot(dasher, "legL", 1);
        play.Do("wait 0.5");
        Assert.Equal(GameEnum.ZombieState.Run, dasher.MovezombieState);
        Assert.Equal(GameEnum.ZombieState.Run, dasher.m_ZombieState);
        Assert.Equal(dasher.heroesData.RunSpeed * dasher.AniScale, dasher.m_NavMeshAgent.speed, 3);
        Assert.True(dasher.m_NavMeshAgent.speed > walk);
        Shoot(dasher, "Head", 1000);

        var fort = FortHits();
        Until(play, () => Attacking(walker), 60);
        Until(play, () => !bomber.body.activeSelf, 60);
        // The blast hits the fort for three times the bomber's Damage and also hurts the walker
        // standing nearby.
        Assert.Contains(bomber.heroesData.Damage * 3, fort);
        Assert.True(walker.m_Hp < walker.heroesData.Hp);
        play.Do("wait 2.1");
        // 2.1 s after the blast the bomber is inactive and back in the pool.
        Assert.False(bomber.gameObject.activeSelf);
        Assert.Equal(ZombiesResourcesPool.Get.transform, bomber.transform.parent);
    }

    [Fact]
    public void ARangedZombieHurtsThePlayerFromItsPointAndTheBossHitsTheFortHard()
    {
        using var play = Battle(1, new[] { 3 }, new[] { 8 });
        ZombiesBasic ranged = Wave(0)[0], boss = Wave(1)[0];
        var character = CharacterControllerr.Instance;
        Assert.IsType<Boss>(boss);
        Until(play, () => Attacking(ranged), 60);
        // While attacking, the ranged zombie holds its point in HeroMananger.
        Assert.True(HeroMananger._HeroMananger.GetPointIsUse(ranged.point));
        var fort = FortHits();
        float hp = character.playerdata.Hp;
        play.Do("wait " + (ranged.heroesData.AttackTime * 2 + 0.1f));
        // Two AttackTimes later the player has lost exactly two Damage and the fort nothing.
        Assert.Equal(hp - ranged.heroesData.Damage * 2, character.playerdata.Hp);
        Assert.Empty(fort);
        Transform point = ranged.point;
        Shoot(ranged, "Head", 1000);
        play.Do("wait 0.2");
        // The ranged zombie's death frees its point.
        Assert.False(HeroMananger._HeroMananger.GetPointIsUse(point));

        Until(play, () => fort.Count > 0, 90);
        Assert.True(Attacking(boss));
        // The boss's first fort hit does exactly one Damage.
        Assert.Equal(new[] { boss.heroesData.Damage }, fort);
        Assert.Equal(AnimatorType.Idle_1, boss.aniBank.idel);
        Shoot(boss, "middle", 1000);
        play.Do("wait 0.2");
        Assert.Equal(AnimatorType.Death_From_Stroke_1, boss.FsmCom.GetCurStatus());
    }

    [Fact]
    public void ThePoolKeepsSixOfAKindAndHandsOutOnlyLiveZombies()
    {
        using var play = new Play();
        play.Do("wait 1");
        var pool = ZombiesResourcesPool.Get;
        // Nine Walkers are taken and all nine given back. After ObjClear and a step, three of the
        // taken references compare equal to null (Unity's == for destroyed objects), so the pool
        // kept six.
        var taken = Enumerable.Range(0, 9).Select(i => pool.GetZombiesObj((int)DBEnemy.Walker)).ToList();
        foreach (ZombiesBasic z in taken) pool.AddZombiesObj((int)DBEnemy.Walker, z);
        pool.ObjClear();
        play.Do("wait 0.1");
        Assert.Equal(3, taken.Count(z => z == null));
        // Nine more requests all return live zombies: the six that were kept come back out, and
        // the rest are new.
        var again = Enumerable.Range(0, 9).Select(i => pool.GetZombiesObj((int)DBEnemy.Walker)).ToList();
        Assert.All(again, z => Assert.True(z != null));
        Assert.Equal(6, again.Intersect(taken).Count());
    }
}
