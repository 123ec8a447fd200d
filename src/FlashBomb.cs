/*
 * Sets off a flash bomb once, either 2 seconds after Boom starts its timer or on its first
 * collision or trigger contact. Detonation scales stun length by the player's skill level and
 * passes it to SetStun. It also plays the particle at the bomb's position, calls BoomShake and
 * FlashEffect, plays a sound and deactivates the bomb. HaveBoom stops a second path from
 * detonating again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FlashBomb : Prop
{
    private SkillData MySkill;
    private bool HaveBoom;
    public void Boom(ParticleSystem particle)
    {
        BoomParticle = particle;
        StartCoroutine(waitToBoom());

    }
    private void OnCollisionEnter(Collision collision)
    {
        StopCoroutine(waitToBoom());
        SetPos();

        Debug.LogError("碰到东西了" + collision.transform);
    }
    private void OnTriggerEnter(Collider other)
    {
        StopCoroutine(waitToBoom());
        SetPos();
        Debug.LogError("碰到东西了 trigger" + other.transform);
    }
    private void SetPos()
    {
        if (HaveBoom)
        {
            return;
        }
        HaveBoom = true;
        MySkill = SkillDataManager.GetSkillInfo(SkillType.FlashBomb);
        Length = MySkill.Length + (MySkill.FinalLength - MySkill.Length) / 20f * SaveManangr.Get.PlayerInfo.SkillLevelList[MySkill.ID - 1];
        SetStun(Length);
        BoomParticle.gameObject.SetActive(true);
        BoomParticle.transform.position = transform.position;
        BoomParticle.Play();
        CharacterControllerr.Instance.BoomShake(0.5f, 0.5f, 1f);
        CharacterControllerr.Instance.FlashEffect();
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.FlashBomb, 1f, CharacterControllerr.Instance.transform);
        // Deactivating the bomb also ends any coroutine still running on it.
        gameObject.SetActive(false);
    }
    private IEnumerator waitToBoom()
    {
        yield return new WaitForSeconds(2f);
        SetPos();
    }

}
