/*
 * Attaches animation events to a zombie's legacy Animation clips and handles those events as
 * damage broadcasts, an attack sound, a self-destruct and a shader melt that ends in death.
 * m_OnDrawGizmos must run first: it collects the skinned renderers, moves their first material
 * onto the dissolve shader and fetches the Animation component. SetData then uses those to add
 * events to each clip by name and to zero the dissolve threshold. Each added event names a public
 * method here (SatrtMelt, PlayerDamge, PlayerMusic, AiDongGuaZibao), which is called when the clip
 * reaches its time.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class AniEvent : MonoBehaviour
{
    #region 字段

    /// <summary>
    /// Assigned only in GetCommonpt, so it is null until m_OnDrawGizmos or GetCommonpt has run.
    /// </summary>
    private Animation Animation;

    private ZombiesData heroesData;

    private ZombiesBasic ZombiesBasic;

    #endregion

    /// <summary>
    /// Filled by m_OnDrawGizmos and read by ShaderReset.
    /// </summary>
    private SkinnedMeshRenderer[] skinnedMeshRenderers;


    public Texture2D NoisyPointTextureColor;

    public Texture2D MainsTextureZD;
    /// <summary>
    /// One slot per skinned renderer, holding the first material of each after the shader swap;
    /// SatrtMelt animates "_Threshold" on every entry.
    /// </summary>
    public Material[] materials;

    public ParticleSystem ParticleSystem_squirtBlood;

    /// <summary>
    /// heroesData must be set before EventAdd, which reads its attack type, damage and event time.
    /// </summary>
    public void SetData(ZombiesBasic zombiesBasic)
    {
        ZombiesBasic = zombiesBasic;
        heroesData = zombiesBasic.heroesData;
        EventAdd(Animation);
        ShaderReset();
    }

    /// <summary>
    /// Every rule is checked on its own, so one clip can get several events. Repeat calls add
    /// nothing new, because AddClipEvent skips any event name the clip already has.
    /// </summary>
    public void EventAdd(Animation animation)
    {

        foreach (AnimationState state in animation)
        {
            
            if (state.clip.name.Contains("Baotousiwang"))
            {
                // At 75% of the clip, e.g. 1.5 s into a 2 s clip.
                AddClipEvent(state.clip, "SatrtMelt", (state.clip.length) *0.75f);
            }
            if (state.clip.name.Contains("Death_Shooting"))
            {
                AddClipEvent(state.clip, "SatrtMelt", (state.clip.length));
            }

            if (state.clip.name.Contains("Death_From_Stroke"))
            {
                AddClipEvent(state.clip, "SatrtMelt", (state.clip.length));
            }
            
            // Only Near attackers get the hit and sound events.
            if (state.clip.name.Contains("Attack")&& heroesData.AttackType == AttackType.Near)
            {
                AddClipEvent(state.clip, "PlayerDamge", heroesData.AttackEventTime);
                AddClipEvent(state.clip, "PlayerMusic", 0f);
            }

            if (ZombiesBasic.specialZombiesBasic.SpecialEnemy == SpecialEnemy.Destruction
                && state.clip.name.Contains(ZombiesBasic.aniBank.ZiBao.ToString()))
            {
                // The explosion fires at three quarters of the clip with triple damage, e.g.
                // Damage 10 gives 30 as the float parameter.
                AddClipEvent(state.clip, "AiDongGuaZibao", (state.clip.length * 3) / 4f, heroesData.Damage * 3);
            }

            if (state.clip.name.Contains(ZombiesBasic.aniBank.RunCollide.ToString())
                || state.clip.name.Contains(ZombiesBasic.aniBank.WalkCollide.ToString())
            )
            {
                // The hit lands at half the clip length. If the clip already got PlayerDamge from
                // the Attack rule, this one is skipped by name.
                AddClipEvent(state.clip, "PlayerDamge", (state.clip.length * 2) / 4f);
                // The speed is set on every call, even when the event was already present.
                state.speed = 1.5f;
            }
        }
    }

    public void PlayerMusic()
    {
        AudioMananger.GetAudioMananger().PlayerEnemySoundPlay(heroesData.attack, 1f, transform);
    }

    /// <summary>
    /// A damage of 0 means "use heroesData.Damage", so an explicit zero can't be passed. The
    /// duplicate check looks only at the function name, not the time or damage.
    /// </summary>
    public void AddClipEvent(AnimationClip animatorClipInfo, string eventName, float time, float damage = 0)
    {
        if (damage == 0)
        {
            damage = heroesData.Damage;
        }

        AnimationEvent animEvent = new AnimationEvent();
        animEvent.functionName = eventName;
        animEvent.time = time;
        animEvent.floatParameter = damage;
        bool isAdd = false;
        foreach (AnimationEvent animationEvent in animatorClipInfo.events)
        {
            if (animationEvent.functionName == eventName)
            {
                isAdd = true;
            }
        }

        if (!isAdd)
            animatorClipInfo.AddEvent(animEvent);
    }

    /// <summary>
    /// Plays the blast, fires the special trigger and hides the shadow at once, then removes the
    /// zombie about 2 s later.
    /// </summary>
    public void AiDongGuaZibao(float damage)
    {
        ZombiesBasic.ParticleSystem_destruction.Play();
        ZombiesBasic.specialZombiesBasic.TriggleEvent(heroesData.Special);
        ZombiesBasic.SetshadowTexture(false, 0);
        // Hits every "LeftFoot" collider within 80 units, whatever the SkillLock check below
        // decides.
        RayTriggle(damage);
        if (ZombiesBasic.SkillLock)
        {
        
            PlayerDamge(damage);
        }

        // a is both the start value and the duration, so the tween runs 2 s from 2 down to 0 and
        // serves only as a timer.
        float a = 2;
        DOTween.To(() => a, (f) => a = f, 0, a)
            .OnComplete(() => { ZombiesBasic.M_die(); });
    }

    private void RayTriggle(float damage)
    {
        // Radius 80 around this object. Each tagged collider is expected to carry a
        // ColliderTriggle component.
        var hitColliders = Physics.OverlapSphere(transform.position, 80);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i].transform.tag == "LeftFoot")
            {
                hitColliders[i].GetComponent<ColliderTriggle>()
                    .GetReHit()
                    .Dmage(damage, false);
            }
        }
    }

    public void PlayerDamge(float damage)
    {
        // Near hits go to the fort and Long hits to the player; any other attack type broadcasts
        // nothing.
        switch (heroesData.AttackType)
        {
            case AttackType.Near:
                EventCenter.Broadcast(EventTypeEnum.FortBeHit, damage);
                break;
            case AttackType.Long:
                EventCenter.Broadcast(EventTypeEnum.PlayerBeHit, damage);
                break;
        }
    }


    private bool searchMaterials = true;

    /// <summary>
    /// A 2 s timer, then the blood stops and the shadow fades over 2.5 s if the zombie is dead.
    /// Then "_Threshold" rises from 0 to 1 over 2.5 s on every stored material, and M_die runs
    /// about 4.5 s after the event.
    /// </summary>
    public void SatrtMelt()
    {
        float a = 2;
        DOTween.To(() => a, (f) => a = f, 0, a).SetAutoKill(true)
            .OnComplete(() =>
            {
                if (ParticleSystem_squirtBlood != null)
                {
                    ParticleSystem_squirtBlood.Stop();
                }

                if (ZombiesBasic.m_ZombieState == GameEnum.ZombieState.die)
                {
                    ZombiesBasic.SetshadowTexture(false, 2.5f);
                }


                float MeltingCoefficient = 0;

                DOTween.To(() => MeltingCoefficient, (f) => MeltingCoefficient = f, 1, 2.5f).SetAutoKill(true)
                    .OnComplete(() => { ZombiesBasic.M_die(); }).OnUpdate(() =>
                    {
                        for (int i = 0; i < materials.Length; i++)
                        {
                            materials[i].SetFloat("_Threshold", MeltingCoefficient);
                        }
                    });
            });
    }

    /// <summary>
    /// Requires skinnedMeshRenderers to be filled, so m_OnDrawGizmos has to come before SetData.
    /// </summary>
    public void ShaderReset()
    {
        for (int i = 0; i < skinnedMeshRenderers.Length; i++)
        {
            skinnedMeshRenderers[i].materials[0].SetFloat("_Threshold", 0);
        }
    }

    public void m_OnDrawGizmos()
    {
        searchMaterials = true;

        if (searchMaterials)
        {
            int materialIndex = 0;

            // Both textures are loaded from Resources paths; ZD becomes the noise texture and
            // Color the ramp.
            MainsTextureZD = Resources.Load<Texture2D>("Texture2D/ZD");
            NoisyPointTextureColor = Resources.Load<Texture2D>("Texture2D/Color");
            skinnedMeshRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
            materials = new Material[skinnedMeshRenderers.Length];
            for (int i = 0; i < skinnedMeshRenderers.Length; i++)
            {
                Material mats = skinnedMeshRenderers[i].materials[0];
                // The main texture is read before the shader swap so it can be set again as
                // "_MainTex" on the new shader.
                Texture tex = mats.mainTexture;
                mats.shader = Shader.Find("Unlit/DirectionAsh");
                mats.SetTexture("_NoiseTex", MainsTextureZD);
                mats.SetTexture("_RampTex", NoisyPointTextureColor);
                mats.SetTexture("_MainTex", tex);
                mats.SetFloat("_Threshold", 0);
                if (mats != null)
                {
                    materials[materialIndex] = mats;
                    materialIndex++;
                }
            }
        }


        GetCommonpt();
    }


    public void GetCommonpt()
    {
        Animation = GetComponent<Animation>();
    }
}
