/*
 * Exercises the game's tools as their callers use them outside play, against the project's data
 * asset and scene objects built in code. Log temporarily replaces Console.Error with a
 * StringWriter, so a test can assert on what the game logged while an action ran; ViewsTests
 * reuses it. Db loads the GameDB asset whose tables (waveDataStage, ZombiesData) the generated
 * data and the loaders are checked against. Tests that build scene objects call Host.Reset around
 * them. The wave-data test works in a temporary copy of Data.json, and the animation test points
 * Host.DataPath at a fresh temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The makers' tools, called as their callers call them outside play: level-data generation, wave
/// authoring, the resource loaders, collider setup, deep copy, MultiKeyDictionary, the animation rig.
/// </summary>
public class ToolsTests
{
    /// <summary>
    /// What the game writes to its log (Debug.* goes to standard error) while act runs.
    /// </summary>
    public static string Log(Action act)
    {
        // The previous writer is kept so the finally block can restore it even when act throws;
        // otherwise every later write to standard error would keep landing in this StringWriter.
        TextWriter old = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { act(); }
        finally { Console.SetError(old); }
        // Only what was written while act ran is returned; if act throws, the exception still
        // propagates, but only after the writer has been restored.
        return log.ToString();
    }

    /// <summary>
    /// The GameDB is loaded by its Resources path, so the assertions read the same tables the tools
    /// read.
    /// </summary>
    static GameDB Db() { return Resources.Load<GameDB>("AssetsBundle/Data"); }

    [Fact]
    public void WaveDataLoad_writes_the_level_data_from_the_wave_table_and_reads_it_back()
    {
        Scenes.UseProjectFolder();
        // The working directory after UseProjectFolder is remembered here and restored in finally;
        // the relative Data.json path copied below is read from it.
        string project = Directory.GetCurrentDirectory();
        // Help writes relative to the working directory: a copy of the project's data keeps the
        // repo's zombies.json as it is.
        string copy = Path.Combine(Path.GetTempPath(), "zd-tools-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(copy, "Assets/Resources/AssetsBundle"));
        // Only Data.json is copied, and the Null assertion below expects no level list before
        // WaveDataLoad has written zombies.json into the copy.
        File.Copy("Assets/Resources/AssetsBundle/Data.json", Path.Combine(copy, "Assets/Resources/AssetsBundle/Data.json"));
        try
        {
            Directory.SetCurrentDirectory(copy);
            Host.Reset();
            Assert.Null(Help.GetWaveDataJsonToObject().listLevelDatas);
            // The level data is generated from the wave table and written as zombies.json under
            // the copy's Assets/Resources/AssetsBundle.
            Help.WaveDataLoad();
            var written = JsonConvert.DeserializeObject<Class.LevelData>(File.ReadAllText("Assets/Resources/AssetsBundle/zombies.json"));
            GameDB db = Db();
            // There is one level per waveDataStage row, in the same order, and each level carries
            // that row's ID.
            Assert.Equal(db.waveDataStage.Select(s => s.ID), written.listLevelDatas.Select(l => l.Level));
            // Critters have ATK 10 and the boss 50: a wave's critters make up its attack, 5% more each
            // wave, less 60% of the boss's on the last.
            Assert.Equal("3 4|4 5 5|4 5 3|5 6 4", string.Join("|", written.listLevelDatas.Select(l => string.Join(" ", l.waveDatas.Select(w => w.zombiesIdList.Count(id => db.ZombiesData.Single(r => r.ID == id).boos_Critters == GameEnum.Boos_Critters.Critters))))));
            // Each stage must yield exactly WaveCount waves numbered from 0, so a stage with
            // WaveCount 3 gives waves 0, 1, 2. Critters must have a level listed in the stage's
            // Level, and bosses a level listed in BossLevel.
            foreach (WaveDataStage stage in db.waveDataStage)
            {
                List<Class.waveData> waves = written.listLevelDatas.Single(l => l.Level == stage.ID).waveDatas;
                Assert.Equal(Enumerable.Range(0, stage.WaveCount), waves.Select(w => w.wave));
                for (int i = 0; i < waves.Count; i++)
                    foreach (ZombiesData z in waves[i].zombiesIdList.Select(id => db.ZombiesData.Single(r => r.ID == id)))
                    {
                        // A boss fails the test unless it sits in the last wave (i == waves.Count
                        // - 1) and its level appears in BossLevel.
                        if (z.boos_Critters == GameEnum.Boos_Critters.Boss) Assert.True(i == waves.Count - 1 && stage.BossLevel.Contains(z.Level.ToString()), "boss " + z.ID + " in wave " + i);
                        else Assert.Contains(z.Level.ToString(), stage.Level);
                    }
            }
            // At least one level must end with a boss, so the boss branch above is actually
            // exercised.
            Assert.Contains(written.listLevelDatas, l => l.waveDatas.Last().zombiesIdList.Any(id => db.ZombiesData.Single(r => r.ID == id).boos_Critters == GameEnum.Boos_Critters.Boss));
            // Round trip: the object read back through GetWaveDataJsonToObject must serialize to
            // the same JSON as the file parsed directly.
            Assert.Equal(JsonConvert.SerializeObject(written), JsonConvert.SerializeObject(Help.GetWaveDataJsonToObject()));
        }
        finally
        {
            // The directory is switched back before the copy is deleted, so the deletion does not
            // remove the current directory and later tests run from the project.
            Directory.SetCurrentDirectory(project);
            Directory.Delete(copy, true);
        }
    }

    [Fact]
    public void WavePrefab_save_writes_each_enemy_id_and_names_the_object_after_its_wave()
    {
        Scenes.UseProjectFolder();
        Host.Reset();
        var go = new GameObject("new wave");
        WavePrefab prefab = go.AddComponent<WavePrefab>();
        prefab.Wave = 4;
        var known = new Class.DbEnemyId { dBEnemy = DBEnemy.Runner };
        // (DBEnemy)99 has no ZombiesData row, so Save is expected to keep its preset id 7 and log
        // a message instead.
        var unknown = new Class.DbEnemyId { dBEnemy = (DBEnemy)99, id = 7 };
        prefab.WaveDic = new List<Class.WaveData> { new Class.WaveData { dBEnemies = new List<Class.DbEnemyGroup> { new Class.DbEnemyGroup { dBEnemies = new List<Class.DbEnemyId> { known, unknown } } } } };
        // Save runs under Log so its message for the unknown enemy can be checked.
        string log = Log(prefab.Save);
        Help.WaveSave(prefab.WaveDic);
        // The known enemy's id is filled in from the ZombiesData row with the same DBEnemy.
        Assert.Equal(Db().ZombiesData.Single(z => z.DBEnemy == DBEnemy.Runner).ID, known.id);
        Assert.Equal(7, unknown.id);
        Assert.Contains("该怪物不存在", log);
        // Save names the object after its Wave number, here 4.
        Assert.Equal("4", go.name);
        Host.Reset();
    }

    [Fact]
    public void Resource_loaders_fill_their_lists_from_the_folders_by_asset_name()
    {
        Scenes.UseProjectFolder();
        Host.Reset();
        var go = new GameObject("Resource");
        // The object is inactive when Resource is added, which in Unity holds back Awake. Only the
        // explicit loader calls below fill the lists.
        go.SetActive(false);
        Resource resource = go.AddComponent<Resource>();
        // The expected names are every file with the given extension under the folder, searched
        // recursively, without the extension and in ordinal order; the loaders must produce
        // exactly this order.
        string[] Names(string folder, string ext) { return Directory.GetFiles("Assets/Resources/" + folder, "*" + ext, SearchOption.AllDirectories).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray(); }

        resource.LoadEnemyObj("Zombies", true);
        // Loading the same folder a second time must not add duplicates, because the list is
        // compared to the file names, each once.
        resource.LoadEnemyObj("Zombies", true);
        // Passing false fills the audio list (reReAudio) rather than the enemy list.
        resource.LoadEnemyObj("Audio", false);
        resource.LoadLevelObject();
        Assert.Equal(Names("Zombies", ".view"), resource.reEnemyObjs.Select(e => e.DBEnemy.ToString()));
        Assert.All(resource.reEnemyObjs, e => Assert.Equal(e.DBEnemy.ToString(), e.GameObject.name));
        Assert.Equal(Names("Audio", ".wav"), resource.reReAudio.Select(a => a.Audio.ToString()));
        Assert.Equal(Names("Wave", ".view"), resource.LevelPrefab.Select(l => l.Level));
        Assert.All(resource.LevelPrefab, l => Assert.Equal(l.Level, l.LevelPrefab.name));

        List<ReEnemyObj> before = resource.reEnemyObjs.ToList();
        // A missing folder logs a message and leaves the enemy list exactly as it was.
        Assert.Contains("不存在这个文件夹", Log(() => resource.LoadEnemyObj("NoSuchFolder", true)));
        Assert.Equal(before, resource.reEnemyObjs);
        Host.Reset();
    }

    [Fact]
    public void ColliderAdd_tags_the_bone_colliders_and_gives_each_a_ColliderTriggle()
    {
        Host.Reset();
        var helper = new GameObject("helper").AddComponent<ColliderHelp>();
        helper.Parent = new GameObject("Bip001").transform;
        // Each bone is a child of helper.Parent; a null collider type gives a bone with no
        // collider.
        GameObject Bone(string name, Type collider)
        {
            var bone = collider == null ? new GameObject(name) : new GameObject(name, collider);
            bone.transform.SetParent(helper.Parent);
            return bone;
        }
        GameObject head = Bone("Bip001 Head", typeof(CapsuleCollider)), arm = Bone("Bip001 L Forearm", typeof(BoxCollider)),
            calf = Bone("Bip001 R Calf", typeof(CapsuleCollider)), foot = Bone("Bip001 L Foot", typeof(BoxCollider)),
            spine = Bone("Bip001 Spine", typeof(BoxCollider)), neck = Bone("Bip001 Neck", null);
        helper.ColliderAdd();
        Host.Step();
        // The tag follows the bone name: Head gives Head, L Forearm gives armL, R Calf gives legR,
        // L Foot gives LeftFoot, and Spine gives middle. The colliderless Neck stays Untagged.
        Assert.Equal(new[] { "Head", "armL", "legR", "LeftFoot", "middle", "Untagged" }, new[] { head, arm, calf, foot, spine, neck }.Select(b => b.tag));
        Assert.Equal(new[] { true, true, true, true, true, false }, new[] { head, arm, calf, foot, spine, neck }.Select(b => b.GetComponent<ColliderTriggle>() != null));
        // The parent itself gets no ColliderTriggle; only the children with colliders do.
        Assert.Null(helper.Parent.GetComponent<ColliderTriggle>());
        Host.Reset();
    }

    [Fact]
    public void DeepCopy_copies_a_serializable_object_and_refuses_another()
    {
        var source = new PlayerInfo { money = 5, MissionSNumList = new List<int> { 1, 2 } };
        // The copy must share nothing with the source: changing its field and its list leaves the
        // source as it was.
        PlayerInfo copy = Clone.DeepCopy(source);
        copy.money = 9;
        copy.MissionSNumList[0] = 3;
        Assert.Equal(5, source.money);
        Assert.Equal(new[] { 1, 2 }, source.MissionSNumList);
        Assert.Equal(new[] { 3, 2 }, copy.MissionSNumList);
        // FsmCom is expected to be refused with an ArgumentException rather than copied.
        Assert.Throws<ArgumentException>(() => Clone.DeepCopy(new FsmCom()));
    }

    [Fact]
    public void MultiKeyDictionary_grows_on_a_missing_outer_key_and_looks_up_both_keys()
    {
        var dic = new MultiKeyDictionary<int, string, int>();
        Assert.False(dic.ContainsKey(1, "a"));
        Assert.False(dic.ContainsKey(1));
        Assert.Empty(dic[1]);
        Assert.True(dic.ContainsKey(1));
        dic[1]["a"] = 2;
        Assert.True(dic.ContainsKey(1, "a"));
        Assert.False(dic.ContainsKey(1, "b"));
        Assert.Equal(2, dic[1]["a"]);
    }

    [Fact]
    public void AniHelp_replays_the_chosen_animation_on_the_zombie_at_each_press()
    {
        // A level of mission 1 without the player: its first zombie is set up by the game's spawn.
        Scenes.UseProjectFolder();
        Host.Reset();
        // The data path points at a new folder under the temp directory, so anything the game
        // saves there stays out of the real one.
        Host.DataPath = Path.Combine(Path.GetTempPath(), "zd-tools-" + Guid.NewGuid().ToString("N"));
        new GameObject("MyGame").AddComponent<MyGame>();
        Scenes.AddResource(new List<string>());
        MediumManager.Instance.SelectWave = 1;
        new GameObject("LoadLevel").AddComponent<LoadLevel>();
        // Up to 500 frames are stepped until ReadWave holds a first zombie whose m_Stop is false;
        // the next line reads zombiesBasics[0].
        for (int i = 0; i < 500 && (ReadWave._readWave.zombiesBasics.Count == 0 || ReadWave._readWave.zombiesBasics[0].m_Stop); i++) Host.Step();
        GameObject zombie = ReadWave._readWave.zombiesBasics[0].gameObject;

        var button = new GameObject("AniButton", typeof(UnityEngine.UI.Button));
        button.tag = "Ani";
        AniHelp rig = zombie.AddComponent<AniHelp>();
        rig.aniSpeedDatas = new List<AniSpeedData>();
        rig.AiPoint = new GameObject("AiPoint").transform;
        Host.Step();
        Animation animation = zombie.GetComponentInChildren<Animation>();
        foreach (AnimatorType type in new[] { AnimatorType.Idle_1, AnimatorType.Get_hit_1, AnimatorType.Attack, AnimatorType.Shout_1, AnimatorType.Walk_1, AnimatorType.Die_1 })
        {
            rig.AnimatorType = type;
            // Each press must put the zombie at rig.m_Vector3, so it is moved to the origin first
            // to show that reset.
            zombie.transform.position = Vector3.zero;
            Assert.DoesNotContain("Exception", Log(() => Host.Click(button)));
            // Attack and Die_1 may play any one of several clips; every other type plays the clip
            // named after its enum value.
            Assert.True(type == AnimatorType.Attack ? new[] { "Attack_M_1", "Attack_L_1", "Attack_R_1" }.Any(animation.IsPlaying)
                : type == AnimatorType.Die_1 ? new[] { "Death_Shooting", "Death_From_Stroke" }.Any(animation.IsPlaying)
                : animation.IsPlaying(type.ToString()), type + " not playing");
            Assert.Equal(rig.m_Vector3, zombie.transform.position);
            Host.Run(0.3f);
            // After 0.3 s only Walk_1 must have carried the zombie away from m_Vector3.
            if (type == AnimatorType.Walk_1) Assert.NotEqual(rig.m_Vector3, zombie.transform.position);
        }
        Host.Reset();
    }
}
