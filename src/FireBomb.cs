/*
 * Turns a thrown bomb into a burning area on its first collision or trigger contact. SetPos runs
 * once: it makes the rigidbody kinematic so the bomb stays put, and scales damage, burn length and
 * tick interval by the player's skill level. It then grows and plays the explosion particle, calls
 * BoomShake and plays a sound. The waitToFire coroutine applies Damage every Cd seconds until
 * Length has passed, then stops the particle and deactivates the bomb. Boom must supply the
 * particle before any contact.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FireBomb : Prop
{
    private SkillData MySkill;
    /// <summary>
    /// Set on first contact, so later contacts cannot restart the burn or replay the effects.
    /// </summary>
    private bool HaveBoom;
    public void Boom(ParticleSystem particle)
    {
        BoomParticle = particle;
    }
    private void OnCollisionEnter(Collision collision)
    {
        if (!HaveBoom)
        {
            SetPos();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!HaveBoom)
        {
            SetPos();
        }
        Debug.LogError("碰到东西了 trigger" + other.transform);
    }
    private void SetPos()
    {
        if (HaveBoom)
        {
            return;
        }

        HaveBoom = true;
        transform.GetComponent<Rigidbody>().freezeRotation = true;
        transform.GetComponent<Rigidbody>().isKinematic = true;
        MySkill = SkillDataManager.GetSkillInfo(SkillType.FireBomb);
        // Values rise linearly from base to final over 20 levels; for example, Hurt 10, FinalHurt
        // 30 and level 5 give 10 + 20 / 20 * 5 = 15.
        Damage = MySkill.Hurt + (MySkill.FinalHurt - MySkill.Hurt) / 20f * SaveManangr.Get.PlayerInfo.SkillLevelList[MySkill.ID - 1];
        Length = MySkill.Length + (MySkill.FinalLength - MySkill.Length) / 20f * SaveManangr.Get.PlayerInfo.SkillLevelList[MySkill.ID - 1];
        StartCoroutine("waitToFire");
        BoomParticle.gameObject.SetActive(true);
        BoomParticle.transform.position = transform.position;

        BoomParticle.transform.localScale = Vector3.zero;
        BoomParticle.Play();
        BoomParticle.transform.DOScale(new Vector3(70f, 70f, 70f), 0.2f).SetEase(Ease.OutQuad);
        CharacterControllerr.Instance.BoomShake(0.5f, 0.5f, 1f);
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.FlameBomb, 1f, CharacterControllerr.Instance.transform);
    }
    IEnumerator waitToFire()
    {
        // The tick interval shrinks from intervalTime toward FinalTime as the level rises.
        Cd = MySkill.intervalTime - (MySkill.intervalTime - MySkill.FinalTime) / 20f * SaveManangr.Get.PlayerInfo.SkillLevelList[MySkill.ID - 1];
        float add = 0;
        float waittime = 0;
        while (true)
        {
            // Both timers add the frame's scaled time, so burn time and tick rate follow game time.
            add += Time.deltaTime;
            waittime += Time.deltaTime;
            yield return null;
            if (waittime >= Cd)
            {
                SetHit(Damage);

                waittime = 0;
            }
            if (add >= Length)
            {
                add = 0;
                StopCoroutine("waitToFire");
                BoomParticle.Stop();
                gameObject.SetActive(false);
            }


        }
    }
}
