/*
 * Boss zombie that installs its own boss animation bank instead of the default one.
 */
using UnityEngine;

public class Boss : Zombies
{
    public override void NewAniBank()
    {
        aniBank = new AniBankBoss();
        aniBank.m_AniBank(FsmCom.M_FsmMananger, m_Animator,heroesData,this);
    }
}
