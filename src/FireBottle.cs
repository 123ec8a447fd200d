using System.Collections;
using UnityEngine;
using DG.Tweening;
public class FireBottle : Prop
{
    // Start is called before the first frame update
    private ParticleSystem firePar;
    private bool HaveBoom;
    float hp = 1;
    void Start()
    {
    }

    /// <summary>
    /// Hits add up until it ignites, and later calls do nothing; hp starts at 1, so damage of 1 or
    /// more in all ignites it.
    /// </summary>
    public void BeHit(float damage, ParticleSystem par, ParticleSystem fire)
    {
        if (HaveBoom)
        {
            return;
        }
        BoomParticle = par;
        firePar = fire;
        hp -= damage;
        if (hp <= 0)
        {
            HaveBoom = true;
            StartCoroutine(waitToFireFirst());
        }


    }
    IEnumerator waitToFireFirst()
    {
        firePar.transform.position = transform.position;
        firePar.transform.localScale = new Vector3(20, 20, 20);
        firePar.gameObject.SetActive(true);
        firePar.Play();
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Fire);
        // The bottle burns for 3 seconds before the explosion damages.
        yield return new WaitForSeconds(3f);
        SetHit(Damage);
        BoomParticle.gameObject.SetActive(true);
        BoomParticle.transform.position = transform.position;
        BoomParticle.Play();
        AudioMananger.GetAudioMananger().SoundPlay(DBMusic.Bottle_Boom, 1f, CharacterControllerr.Instance.transform);
    }
}
