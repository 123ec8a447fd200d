/*
 * Base class for placed and thrown items, holding their tunable stats and their area effects.
 * SetHit, SetStun and SetFire each gather colliders in a fixed sphere around the prop and keep
 * only those tagged LeftFoot. They pass each one to the ReHit target of its ColliderTriggle to
 * damage, stop or burn it. ReduceMoveSpeed slows a single given object, and every hit forwards the
 * double-money flag read from MediumManager.
 */
using UnityEngine;

public class Prop : MonoBehaviour {
    public float Range_Damage; //范围伤害
    public float Damage;//伤害
    public float Length;//长度
    public int Times;//次数
    public float Cd;//时间
    public float Hp;//血量
    public ParticleSystem BoomParticle;
    /// <summary>
    /// 是否是这个标签
    /// </summary>
    /// <returns></returns>
    public bool CompareThisTag(string tag)
    {
        // Only the exact tag LeftFoot counts, so colliders with any other tag are ignored by all
        // three area effects.
        if (tag == "LeftFoot")
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 设置伤害
    /// </summary>
    public void SetHitInfo(Transform transform, string tag, float damage)
    {
        if (transform.GetComponent<ColliderTriggle>())
        {
            // Targets whose Hp is already zero or less are skipped, so a dead target takes no
            // further hits.
            if (transform.GetComponent<ColliderTriggle>().GetReHit().GetHp() > 0)
            {
                // The LeftFoot tag is reported to Hit as middle, and any other tag passes through
                // unchanged.
                tag = tag == "LeftFoot" ? "middle" : tag;
                transform.GetComponent<ColliderTriggle>().GetReHit().Hit(tag, damage, transform.position, GetIsDoubleMoney(), 0);
            }
        }
        else
        {
            tag = tag == "LeftFoot" ? "middle" : tag;
            // When no ColliderTriggle is present, one is added and hit at once, with no Hp check.
            transform.gameObject.AddComponent<ColliderTriggle>().GetReHit().Hit(tag, damage, transform.position, GetIsDoubleMoney(), 0);
        }
    }
    /// <summary>
    /// 设置伤害
    /// </summary>
    public void SetHit(float damage)
    {
        // The radius is a fixed 80 units whatever Length holds, while SetStun uses 120 for a wider
        // reach.
        Collider[] colliders =Physics.OverlapSphere(transform.position, 80f, 9);//找到当前的物体以横向长度为半径得到的球体范围之内挂有碰撞器的物体
        for (int i = 0; i < colliders.Length; i++)
        {
            if (CompareThisTag(colliders[i].transform.tag))
            {
                SetHitInfo(colliders[i].transform, colliders[i].transform.tag, damage);
            }
        }
    }
    /// <summary>
    /// 减少移动速度
    /// </summary>
    public void ReduceMoveSpeed(GameObject obj,float time)
    {
        SetReduceObj(obj.transform, time);
    }
    void SetReduceObj(Transform transform, float time)
    {
        if (transform.GetComponent<ColliderTriggle>())
        {
            // Objects without a ColliderTriggle are left untouched, unlike SetHitInfo, which adds
            // one.
            transform.GetComponent<ColliderTriggle>().GetReHit().StopAniOrWaitMinusSpeed(GameEnum.AniSpeedType.MinusSpeed, time);

        }
    }
    /// <summary>
    /// 设置眩晕
    /// </summary>
    public void SetStun(float time)
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, 120f, 9);//找到当前的物体以横向长度为半径得到的球体范围之内挂有碰撞器的物体
        for (int i = 0; i < colliders.Length; i++)
        {
            if (CompareThisTag(colliders[i].transform.tag))
            {
                Debug.LogError(colliders[i]);
                StunZombies(colliders[i].transform, time);
            }
        }
    }
    void StunZombies(Transform transform, float time)
    {
        if (transform.GetComponent<ColliderTriggle>())
        {
            transform.GetComponent<ColliderTriggle>().GetReHit().StopAniOrWaitMinusSpeed(GameEnum.AniSpeedType.Stop, time);
        }
    }
    /// <summary>
    /// 设置燃烧
    /// </summary>
    public void SetFire(float damage)
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, 80f, 9);//找到当前的物体以横向长度为半径得到的球体范围之内挂有碰撞器的物体
        for (int i = 0; i < colliders.Length; i++)
        {
            if (CompareThisTag(colliders[i].transform.tag))
            {
                Debug.LogError(colliders[i]);
                FireZombies(colliders[i].transform, damage);
            }
        }
    }
    void FireZombies(Transform transform, float damage)
    {
        if (transform.GetComponent<ColliderTriggle>())
        {
            // Burn damage always lands on the middle zone and, unlike SetHitInfo, skips the Hp
            // check.
            transform.GetComponent<ColliderTriggle>().GetReHit().Hit("middle",damage, transform.position, GetIsDoubleMoney(),0);
        }
    }

    bool  GetIsDoubleMoney()
    {
        return MonoSingleton<MediumManager>.Instance.IsDoubleMoney;
    }
}
