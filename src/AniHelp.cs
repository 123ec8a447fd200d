/*
 * Test harness that puts a zombie at a fixed point and replays a chosen animation each time a
 * button is pressed. Start builds an FsmMananger from the ZombiesBasic on this object, registers a
 * state for each of eight animator types and enters idle. Update then ticks the machine every
 * frame. The button on the "Ani"-tagged object calls OnUpdate, which applies the speed set in the
 * inspector for the selected type, switches to that state and sends the NavMeshAgent toward
 * AiPoint for Walk_1 and Run_1. Die_1 instead plays one of two death clips directly and stops
 * further ticking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;


public class AniHelp : MonoBehaviour
{
    /// <summary>
    /// The animation that a button press replays; Start sets it to Idle_1.
    /// </summary>
    public AnimatorType AnimatorType;

    public Animation animation;
    public NavMeshAgent NavMeshAgent;

    private FsmCom FsmCom;

    public List<AniSpeedData> aniSpeedDatas;

    private Button Button;

    public Transform AiPoint;

    /// <summary>
    /// Set at the end of Start, so Update ticks only once the machine is built.
    /// </summary>
    private bool isactive;

    public Vector3 m_Vector3;

    private AttackState AttackState;

    void Start()
    {
        AttackState = new AttackState();


        // Fixed spawn point. OnUpdate snaps the zombie back here on every press, so each test
        // starts from the same place.
        m_Vector3 = new Vector3(6655.9f, 224.6337f, -1002f);

        transform.position = m_Vector3;

        Button = GameObject.FindGameObjectWithTag("Ani").GetComponent<Button>();
        animation = GetComponentInChildren<Animation>();
        NavMeshAgent = GetComponent<NavMeshAgent>();

        Button.onClick.AddListener(() => OnUpdate());
        FsmCom = new FsmCom();
        FsmCom.M_FsmMananger = new FsmMananger();
        FsmCom.M_FsmMananger.LoadFsmMananger(GetComponent<ZombiesBasic>());

        // The states must be registered before LoadIdelState, which enters the idle state.
        AddAnimatorType(FsmCom.M_FsmMananger, animation);
        FsmCom.M_FsmMananger.LoadIdelState();
        AnimatorType = AnimatorType.Idle_1;
        isactive = true;
    }


    /// <summary>
    /// Returns the first matching entry's speed, or 1 when none matches. For example, with only
    /// {Run_1, 2} listed, Run_1 gets 2 and Walk_1 gets 1.
    /// </summary>
    public float GetSpeed(AnimatorType animatorType)
    {
        AniSpeedData m_AniSpeedData = aniSpeedDatas.Find((f) => f.AnimatorType == animatorType);
        if (m_AniSpeedData == null)
            return 1;
        return m_AniSpeedData.Speed;
    }

    public void Update()
    {
        // Once Die_1 is selected the machine is no longer ticked.
        if (isactive && AnimatorType != AnimatorType.Die_1)
            FsmCom.ReUpDate();
    }


    private void OnUpdate()
    {
        transform.position = m_Vector3;
        // The state's speed is applied when CutAniPlay starts it. Die_1 and the types with no
        // state keep their clip's own speed.
        if (FsmCom.IsLoadAni(AnimatorType))
        {
            FsmCom.M_FsmMananger.m_FsmBase[AnimatorType].Speed = GetSpeed(AnimatorType);
        }
        switch (AnimatorType)
        {
            case AnimatorType.Get_Hit_R_1:
                FsmCom.CutAniPlay(AnimatorType);
                break;
            case AnimatorType.Get_hit_1:
                FsmCom.CutAniPlay(AnimatorType);
                break;
            case AnimatorType.Get_Hit_L_1:
                FsmCom.CutAniPlay(AnimatorType);
                break;
            case AnimatorType.Jump_1:
                FsmCom.CutAniPlay(AnimatorType);
                break;
            case AnimatorType.Attack:
                FsmCom.CutAniPlay(AnimatorType);
                break;
            case AnimatorType.Walk_1:
                FsmCom.CutAniPlay(AnimatorType);
                NavMeshAgent.isStopped = false;
                NavMeshAgent.SetDestination(AiPoint.position);
                // The agent halts within 20 units of AiPoint instead of on it.
                NavMeshAgent.stoppingDistance = 20;
                break;
            case AnimatorType.Run_1:
                FsmCom.CutAniPlay(AnimatorType);
                NavMeshAgent.isStopped = false;

                NavMeshAgent.SetDestination(AiPoint.position);
                NavMeshAgent.stoppingDistance = 20;
                break;
            case AnimatorType.Shout_1:
                FsmCom.CutAniPlay(AnimatorType);
                break;
            case AnimatorType.Idle_1:
                FsmCom.CutAniPlay(AnimatorType);
                break;
            case AnimatorType.Die_1:
                // The integer Range(0, 2) returns 0 or 1, so each death clip is picked about half
                // the time.
                if (UnityEngine.Random.Range(0, 2) == 1)
                {
                    animation.Play("Death_Shooting");
                }
                else
                {
                    animation.Play("Death_From_Stroke");
                }

                break;
            case AnimatorType.Walk_2:
                break;
            case AnimatorType.Run_2:
                break;
            case AnimatorType.Run_3:
                break;
            default:
                break;
        }

        // Walk_1 and Run_1 set the agent running above. Every other type halts it.
        if (AnimatorType != AnimatorType.Walk_1 && AnimatorType != AnimatorType.Run_1)
        {
            NavMeshAgent.isStopped = true;
        }
    }


    /// <summary>
    /// Registers one state per type, keyed by that type; only Attack and Idle_1 also receive the
    /// manager.
    /// </summary>
    public void AddAnimatorType(FsmMananger M_FsmMananger, Animation Animation)
    {
        AniGet_Hit_R M_AniGet_Hit_R = new AniGet_Hit_R(Animation, AnimatorType.Get_Hit_R_1, 0);
        M_FsmMananger.AddFsm(M_AniGet_Hit_R, AnimatorType.Get_Hit_R_1);

        AniGet_hit M_AniGet_Hit = new AniGet_hit(Animation, AnimatorType.Get_hit_1, 0);
        M_FsmMananger.AddFsm(M_AniGet_Hit, AnimatorType.Get_hit_1);

        AniGet_Hit_L M_AniGet_Hit_L = new AniGet_Hit_L(Animation, AnimatorType.Get_Hit_L_1, 0);
        M_FsmMananger.AddFsm(M_AniGet_Hit_L, AnimatorType.Get_Hit_L_1);


        AniJump M_AniJump = new AniJump(Animation, AnimatorType.Jump_1, 0);
        M_FsmMananger.AddFsm(M_AniJump, AnimatorType.Jump_1);

        AniAttack M_AniAttack = new AniAttack(Animation, AnimatorType.Attack, 2f, M_FsmMananger, null);
        M_FsmMananger.AddFsm(M_AniAttack, AnimatorType.Attack);

        AniRun M_AniWalk_1 = new AniRun(Animation, AnimatorType.Walk_1, 0);
        M_FsmMananger.AddFsm(M_AniWalk_1, AnimatorType.Walk_1);

        AniRun M_AniRun_1 = new AniRun(Animation, AnimatorType.Run_1, 0);
        M_FsmMananger.AddFsm(M_AniRun_1, AnimatorType.Run_1);


        AniIdle M_AniIdle = new AniIdle(Animation, AnimatorType.Idle_1, M_FsmMananger, 0f);
        M_FsmMananger.AddFsm(M_AniIdle, AnimatorType.Idle_1);
    }
}

/// <summary>
/// Serializable so that aniSpeedDatas can be edited in the inspector.
/// </summary>
[Serializable]
public class AniSpeedData
{
    public AnimatorType AnimatorType;
    public float Speed;
}
