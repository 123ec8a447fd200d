/*
 * Explosive prop that detonates once, on its first collision or trigger contact. It computes
 * level-scaled damage from the grenade skill data and applies it through the inherited area hit.
 * It then plays the explosion particle, camera shake and sound, and deactivates itself. Boom must
 * assign the particle before any contact happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grenade : Prop
{
    private SkillData MySkill;
    private bool HaveBoom;

    public void Boom(ParticleSystem particle)
    {
        BoomParticle = particle;
    }

    private void OnCollisionEnter(Collision collision)
    {
        SetPos();
        Debug.LogError("碰到东西了" + collision.transform);
    }
    private void OnTriggerEnter(Collider other)
    {
        SetPos();
        Debug.LogError("碰到东西了 trigger" + other.transform);
    }

    private void SetPos()
    {
        if (HaveBoom)
            return;
        HaveBoom = true;
        MySkill = SkillDataManager.GetSkillInfo(SkillType.Grenade);
        // Damage rises from Hurt toward FinalHurt in twentieths of the gap per skill level: Hurt
        // 10, FinalHurt 30 and level 5 give 10 + 20/20*5 = 15.
        Damage = MySkill.Hurt + (MySkill.FinalHurt - MySkill.Hurt) / 20f * SaveManangr.Get.PlayerInfo.SkillLevelList[MySkill.ID - 1];
        SetHit(Damage);
        BoomParticle.gameObject.SetActive(true);
        BoomParticle.transform.position = transform.position;
        BoomParticle.Play();
        CharacterControllerr.Instance.BoomShake(.5f, 0.5f, 1f);
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Grenade_Explosion, 1f, CharacterControllerr.Instance.transform, 1f);
        gameObject.SetActive(false);
    }
    IEnumerator waitToBoom()
    {
        yield return new WaitForSeconds(2f);
        SetPos();
    }
}
