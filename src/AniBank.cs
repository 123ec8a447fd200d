/*
 * Picks which animation clip variants one zombie uses, and registers a state object for every clip
 * variant in the zombie's state machine manager. LoadAniBaseData is run from the base class's
 * m_AniBank. It sets the fixed hit, death, collide, shout, self-destruct and cure clips, then
 * calls the Remove* methods; each of these rolls UnityEngine.Random once and maps the roll to one
 * numbered variant. AddAnimatorType builds one state per AnimatorType and adds it to the given
 * FsmMananger under that same key, so whichever variant a Remove* method returned has a state. The
 * attack states read heroesData and ZombiesBasic, so m_AniBank must run before AddAnimatorType.
 */
using UnityEngine;

    /// <summary>
    /// 动画库
    /// </summary>
    public class AniBank : AniBankBasic
    {
       

        /// <summary>
        /// The fixed clips are assigned first. The random picks below run once per call, so a
        /// zombie keeps the same idle, walk, run, sleep and death variants until this is called
        /// again.
        /// </summary>
        public override void LoadAniBaseData()
        {
            attackhitM = AnimatorType.Get_hit_1;
            attackhitL = AnimatorType.Get_Hit_L_1;
            attackhitR = AnimatorType.Get_Hit_R_1;
            Death_Shooting = AnimatorType.Death_Shooting_1;
            WalkCollide = AnimatorType.WalkCollide_01;
            RunCollide = AnimatorType.RunCollide_01;
            jitui = AnimatorType.Jitui_1;
            shout = AnimatorType.Shout_1;
            ZiBao = AnimatorType.Zibao_01;
            Cure = AnimatorType.Cure;//普通状态下的治疗状态


        // These are virtual calls, so a subclass that overrides a Remove* method, as AniBankBoss
        // does, gets its own fixed choice here instead of a random one.
        idel = RemoveIdel();
        walk = RemoveWalk();
        run = RemoveRun();
        sleep = RemoveSleep();
        Baotou = RemoveBaotousiwang();
        Death_From_Stroke = RemoveDeath_From_Stroke();

    }

    //爆头的三个状态
    public override AnimatorType RemoveBaotousiwang()
        {
            AnimatorType type = AnimatorType.None;
            // Unity's int Random.Range excludes the upper bound, so this yields 1 or 2 with equal
            // odds; both values are handled, so None is never returned.
            int num = Random.Range(1, 3);
            switch (num)
            {
                case 1:
                    type = AnimatorType.Baotousiwang_01;
                    break;
                case 2:
                    type = AnimatorType.Baotousiwang_02;
                    break;
            }
            return type;
        }
        /// <summary>
        /// 移除idel的状态
        /// </summary>
        public override AnimatorType RemoveIdel()
        {
            AnimatorType type = AnimatorType.None;
            // Range(1, 6) yields 1 to 5. A roll of 3 is rerolled once, which makes Idle_3 rarer:
            // it needs 3 twice, 1/5 × 1/5 = 1/25, while each other idle gets 1/5 + 1/25 = 6/25.
            int num = Random.Range(1, 6);
            if (num == 3)
            {
                num = Random.Range(1, 6);
            }
            switch (num)
            {
                case 1:
                    type = AnimatorType.Idle_1;
                    break;
                case 2:
                    type = AnimatorType.Idle_2;
                    break;
                case 3:
                    type = AnimatorType.Idle_3;
                    break;
                case 4:
                    type = AnimatorType.Idle_4;
                    break;
                case 5:
                    type = AnimatorType.Idle_5;
                    break;

            }

            return type;

        }
        public override AnimatorType RemoveDeath_From_Stroke()
        {
            AnimatorType type = AnimatorType.None;
            // Yields 1 to 4 evenly, one value per Death_From_Stroke variant.
            int num = Random.Range(1, 5);
            switch (num)
            {
                case 1:
                    type = AnimatorType.Death_From_Stroke_1;
                    break;
                case 2:
                    type = AnimatorType.Death_From_Stroke_2;
                    break;
                case 3:
                    type = AnimatorType.Death_From_Stroke_3;
                    break;
                case 4:
                    type = AnimatorType.Death_From_Stroke_4;
                    break;

            }
            return type;
        }



        public override AnimatorType RemoveWalk()
        {
            AnimatorType type = AnimatorType.None;
            // Walk_1 or Walk_2, half the time each.
            int num = Random.Range(1, 3);
            switch (num)
            {
                case 1:
                    type = AnimatorType.Walk_1;
                    break;
                case 2:
                    type = AnimatorType.Walk_2;
                    break;

            }
            return type;
        }

        public override AnimatorType RemoveRun()
        {
            AnimatorType type = AnimatorType.None;
            // Yields 1 to 3, a third each across the three run clips.
            int num = Random.Range(1, 4);
            switch (num)
            {
                case 1:
                type = AnimatorType.Run_1;
                break;
                case 2:
                    type = AnimatorType.Run_2;
                    break;
                case 3:
                    type = AnimatorType.Run_3;
                    break;
            }
            return type;
        }

        public override AnimatorType RemoveSleep()
        {
            AnimatorType type = AnimatorType.None;
            // Yields 1 to 5, a fifth each across the five sleep clips.
            int num = Random.Range(1, 6);
            switch (num)
            {
                case 1:
                    type = AnimatorType.Sleep_1;
                    break;
                case 2:
                    type = AnimatorType.Sleep_2;
                    break;
                case 3:
                    type = AnimatorType.Sleep_3;
                    break;
                case 4:
                    type = AnimatorType.Sleep_4;
                    break;
                case 5:
                    type = AnimatorType.Sleep_5;
                    break;
            }
            return type;
        }



        /// <summary>
        /// 添加动作状态机
        /// </summary>
        public override void AddAnimatorType(FsmMananger M_FsmMananger, Animation Animation)
        {
            // Each state is built with the shared Animation component and its own AnimatorType. It
            // is then registered under that same AnimatorType, which is the value the fields set
            // in LoadAniBaseData hold.
            AniGet_Hit_R AniGet_hit_R = new AniGet_Hit_R(Animation, AnimatorType.Get_Hit_R_1,0);
            M_FsmMananger.AddFsm(AniGet_hit_R, AnimatorType.Get_Hit_R_1);
            AniGet_hit AniGet_hit = new AniGet_hit(Animation, AnimatorType.Get_hit_1, 0);
            M_FsmMananger.AddFsm(AniGet_hit, AnimatorType.Get_hit_1);
            AniGet_Hit_L AniGet_hit_L = new AniGet_Hit_L(Animation, AnimatorType.Get_Hit_L_1, 0);
            M_FsmMananger.AddFsm(AniGet_hit_L, AnimatorType.Get_Hit_L_1);
            //跪地的状态
            AniJitui AniJitui = new AniJitui(Animation, AnimatorType.Jitui_1, 0);
            M_FsmMananger.AddFsm(AniJitui, AnimatorType.Jitui_1);
            //碰撞的状态
            AniJitui RunCollide = new AniJitui(Animation, AnimatorType.RunCollide_01,0);
            M_FsmMananger.AddFsm(RunCollide, AnimatorType.RunCollide_01);
            AniJitui WalkCollide = new AniJitui(Animation, AnimatorType.WalkCollide_01,0);
            M_FsmMananger.AddFsm(WalkCollide, AnimatorType.WalkCollide_01);
            //自爆状态
            AniJump AniJump = new AniJump(Animation, AnimatorType.Jump_1, 0);
            M_FsmMananger.AddFsm(AniJump, AnimatorType.Jump_1);
            AniJitui Zibao = new AniJitui(Animation, AnimatorType.Zibao_01, 0);
            M_FsmMananger.AddFsm(Zibao, AnimatorType.Zibao_01);
            //嘶吼的状态
            AniShot shot = new AniShot(Animation, AnimatorType.Shout_1, M_FsmMananger, 5);
            M_FsmMananger.AddFsm(shot, AnimatorType.Shout_1);
            //爆头倒地的状态
        AniJitui Baotousiwang_01 = new AniJitui(Animation, AnimatorType.Baotousiwang_01, 0);
            M_FsmMananger.AddFsm(Baotousiwang_01, AnimatorType.Baotousiwang_01);
            AniJitui Baotousiwang_02 = new AniJitui(Animation, AnimatorType.Baotousiwang_02, 0);
            M_FsmMananger.AddFsm(Baotousiwang_02, AnimatorType.Baotousiwang_02);
        //倒地的状态
        AniDeath_From_Stroke Death_From_Stroke_1 = new AniDeath_From_Stroke(Animation, AnimatorType.Death_From_Stroke_1, 0);
        M_FsmMananger.AddFsm(Death_From_Stroke_1, AnimatorType.Death_From_Stroke_1);
        AniDeath_From_Stroke Death_From_Stroke_2 = new AniDeath_From_Stroke(Animation, AnimatorType.Death_From_Stroke_2, 0);
        M_FsmMananger.AddFsm(Death_From_Stroke_2, AnimatorType.Death_From_Stroke_2);

        AniDeath_From_Stroke Death_From_Stroke_3 = new AniDeath_From_Stroke(Animation, AnimatorType.Death_From_Stroke_3, 0);
        M_FsmMananger.AddFsm(Death_From_Stroke_3, AnimatorType.Death_From_Stroke_3);


        AniDeath_From_Stroke Death_From_Stroke_4 = new AniDeath_From_Stroke(Animation, AnimatorType.Death_From_Stroke_4, 0);
        M_FsmMananger.AddFsm(Death_From_Stroke_4, AnimatorType.Death_From_Stroke_4);

        AniDeath_From_Stroke Death_Shooting_1 = new AniDeath_From_Stroke(Animation, AnimatorType.Death_Shooting_1, 0);
        M_FsmMananger.AddFsm(Death_Shooting_1, AnimatorType.Death_Shooting_1);

        //行走的状态
        AniRun run_1 = new AniRun(Animation, AnimatorType.Walk_1, 0);
            M_FsmMananger.AddFsm(run_1, AnimatorType.Walk_1);
            AniRun run_2 = new AniRun(Animation, AnimatorType.Walk_2, 0);
            M_FsmMananger.AddFsm(run_2, AnimatorType.Walk_2);
            AniRun run_3 = new AniRun(Animation, AnimatorType.Run_1, 0);
            M_FsmMananger.AddFsm(run_3, AnimatorType.Run_1);
            AniRun run_4 = new AniRun(Animation, AnimatorType.Run_2, 0);
            M_FsmMananger.AddFsm(run_4, AnimatorType.Run_2);
            AniRun run_5 = new AniRun(Animation, AnimatorType.Run_3, 0);
            M_FsmMananger.AddFsm(run_5, AnimatorType.Run_3);



            // Every sleep variant, 1 to 5, uses Anisleep5.
            Anisleep5 Sleep_5 = new Anisleep5(Animation, AnimatorType.Sleep_5, 0);
            M_FsmMananger.AddFsm(Sleep_5, AnimatorType.Sleep_5);
            Anisleep5 Sleep_1 = new Anisleep5(Animation, AnimatorType.Sleep_1, 0);
            M_FsmMananger.AddFsm(Sleep_1, AnimatorType.Sleep_1);
            Anisleep5 Sleep_2 = new Anisleep5(Animation, AnimatorType.Sleep_2, 0);
            M_FsmMananger.AddFsm(Sleep_2, AnimatorType.Sleep_2);
            Anisleep5 Sleep_3 = new Anisleep5(Animation, AnimatorType.Sleep_3, 0);
            M_FsmMananger.AddFsm(Sleep_3, AnimatorType.Sleep_3);
            Anisleep5 Sleep_4 = new Anisleep5(Animation, AnimatorType.Sleep_4, 0);
            M_FsmMananger.AddFsm(Sleep_4, AnimatorType.Sleep_4);
        //攻击的动画
        AniAttack Attack = new AniAttack(Animation, AnimatorType.Attack, heroesData.AttackTime, M_FsmMananger, ZombiesBasic.CollideMove());
            M_FsmMananger.AddFsm(Attack, AnimatorType.Attack);
            AniAttack Attack_L = new AniAttack(Animation, AnimatorType.Attack_L, heroesData.AttackTime, M_FsmMananger, ZombiesBasic.CollideMove());
            M_FsmMananger.AddFsm(Attack_L, AnimatorType.Attack_L);
            AniAttack Attack_M = new AniAttack(Animation, AnimatorType.Attack_M, heroesData.AttackTime, M_FsmMananger, ZombiesBasic.CollideMove());
            M_FsmMananger.AddFsm(Attack_M, AnimatorType.Attack_M);
            AniAttack Attack_R = new AniAttack(Animation, AnimatorType.Attack_R, heroesData.AttackTime, M_FsmMananger, ZombiesBasic.CollideMove());
            M_FsmMananger.AddFsm(Attack_R, AnimatorType.Attack_R);



            // The idle states also receive the manager, as the shout and attack states do.
            AniIdle idel_1 = new AniIdle(Animation, AnimatorType.Idle_1, M_FsmMananger, 0);
            M_FsmMananger.AddFsm(idel_1, AnimatorType.Idle_1);
            AniIdle idel_2 = new AniIdle(Animation, AnimatorType.Idle_2, M_FsmMananger, 0);
            M_FsmMananger.AddFsm(idel_2, AnimatorType.Idle_2);
            AniIdle idel_3 = new AniIdle(Animation, AnimatorType.Idle_3, M_FsmMananger, 0);
            M_FsmMananger.AddFsm(idel_3, AnimatorType.Idle_3);
            AniIdle idel_4 = new AniIdle(Animation, AnimatorType.Idle_4, M_FsmMananger, 0);
            M_FsmMananger.AddFsm(idel_4, AnimatorType.Idle_4);
            AniIdle idel_5 = new AniIdle(Animation, AnimatorType.Idle_5, M_FsmMananger, 0);
            M_FsmMananger.AddFsm(idel_5, AnimatorType.Idle_5);
        }
    }
