/*
 * Thrown prop that, on first contact, pins itself in place and shows a slowing area for a
 * level-scaled time. SetPos stops the rigidbody and computes Length. It then activates the
 * particle and the first child as the area, and starts waitToStop, which hides everything after
 * Length seconds. SetReduceZom slows a given object for the same computed time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmokeBomb : Prop
{
    private SkillData MySkill;
    private GameObject rangeObj;
    private bool HaveBoom;
    public void Boom(ParticleSystem particle)
    {
        BoomParticle = particle;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (HaveBoom)
            return;
        SetPos();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (HaveBoom)
            return;
        SetPos();
    }
    void SetPos()
    {
        if (HaveBoom)
            return;
        HaveBoom = true;
        // Making the body kinematic keeps the cloud where it landed instead of letting physics
        // move it.
        transform.GetComponent<Rigidbody>().freezeRotation = true;
        transform.GetComponent<Rigidbody>().isKinematic = true;
        MySkill = SkillDataManager.GetSkillInfo(SkillType.SmokeBomb);
        // The time grows from Length toward FinalLength in twentieths per level: Length 3,
        // FinalLength 7 and level 10 give 3 + 4/20*10 = 5 seconds.
        Length = MySkill.Length + (MySkill.FinalLength - MySkill.Length) / 20f * SaveManangr.Get.PlayerInfo.SkillLevelList[MySkill.ID - 1];
        BoomParticle.gameObject.SetActive(true);
        // The first child must exist, because it is shown as the area and hidden again by
        // waitToStop.
        rangeObj = transform.GetChild(0).gameObject;
        rangeObj.SetActive(true);
        BoomParticle.transform.position = transform.position;
        BoomParticle.Play();
        CharacterControllerr.Instance.BoomShake(.5f, 0.5f, 1f);
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Cold, 1f, CharacterControllerr.Instance.transform, 1f);
        StartCoroutine(waitToStop(Length));
    }
    public void SetReduceZom(GameObject BeCold)
    {
        MySkill = SkillDataManager.GetSkillInfo(SkillType.SmokeBomb);
        // This repeats the SetPos formula, so a slowed target stays slow for as long as the cloud
        // lasts.
        Length = MySkill.Length + (MySkill.FinalLength - MySkill.Length) / 20f * SaveManangr.Get.PlayerInfo.SkillLevelList[MySkill.ID - 1];
        Debug.LogError(Length);
        ReduceMoveSpeed(BeCold, Length);
    }
    IEnumerator waitToStop(float time)
    {
        yield return new WaitForSeconds(time);
        rangeObj.SetActive(false);
        BoomParticle.Stop();
        gameObject.SetActive(false);
    }
}
