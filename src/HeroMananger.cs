/*
 * Keeps the transforms enemies use as melee and ranged attack slots around the player, each paired
 * with an in-use flag, and publishes the instance through a static field set in Awake. Near slots
 * are added with AddPoint or come from the serialized list. Callers claim and release near slots
 * through GetSetAttackPoint. Releasing a slot hands it straight to the nearest zombie queued by
 * ShotStateZombiesAdd. Ranged slots are read and flagged only through the Long methods. Every
 * lookup matches slots by Transform reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroMananger : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awakened instance.
    /// </summary>
    public static HeroMananger _HeroMananger;
    /// <summary>
    /// 存储玩家围绕攻击目标所生成的点位
    /// </summary>
    public List<AttackPoint> AttackPointDic;
    /// <summary>
    /// 与怪进行远程交互的点位
    /// </summary>
    public List<AttackPoint> longAttackPoint;
    /// <summary>
    /// 正朝玩家移动的僵尸
    /// </summary>
    private List<ZombiesBasic> ShotStateZombies;
    /// <summary>
    /// 分配点位
    /// </summary>
    private bool isAccomplish = true;

    /// <summary>
    /// Round-robin cursor for AllocationPoint.
    /// </summary>
    private int pointindex;

    /// <summary>
    /// Only the zombie queue is created here. The two slot lists are public serialized fields and
    /// must already hold lists before AddPoint or any lookup runs.
    /// </summary>
    private void Awake()
    {
        _HeroMananger = this;
        ShotStateZombies = new List<ZombiesBasic>(); 
    }
    /// <summary>
    /// 放入集合
    /// </summary>
    public void AddPoint(Transform transform)
    {
        // A new slot starts free, and nothing stops the same transform from being added twice.
        AttackPoint attackPoint = new AttackPoint();
        attackPoint.Transform = transform;
        attackPoint.IsUse = false;
        AttackPointDic.Add(attackPoint);
    }
    /// <summary>
    /// 从点位中取出物体
    /// </summary>
    public Transform AllocationPoint()
    {
        // Wraps the cursor so that three slots are handed out as 0, 1, 2, 0 and so on. This also
        // resets it if the list has shrunk. It ignores IsUse and does not claim the slot it
        // returns.
        if (pointindex >= AttackPointDic.Count)
        {
            pointindex = 0;
        }
        var obj = AttackPointDic[pointindex].Transform;
        pointindex++;
        return obj;

    }
    /// <summary>
    /// 获取未分配物体
    /// </summary>
    /// <returns></returns>
    public Transform GetNotUsePoint()
    {
        // Returns the first free slot in list order, or null when the list is empty or every slot
        // is in use.
        for (int i = 0; i < AttackPointDic.Count; i++)
        {
            if (!AttackPointDic[i].IsUse)
            {
                return AttackPointDic[i].Transform;
            }
        }
        return null;
    }
    /// <summary>
    /// 远程攻击点位
    /// </summary>
    /// <returns></returns>
    public Transform GetLongNotUsePoint()
    {
        for (int i = 0; i < longAttackPoint.Count; i++)
        {
            if (!longAttackPoint[i].IsUse)
            {
                return longAttackPoint[i].Transform;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取攻击点位 传参表示设置攻击点位状态 不传随机返回在玩家身边绕场的
    /// </summary>
    /// <param name="m_isUse">状态</param>
    public Transform GetSetAttackPoint(bool m_isUse, Transform Settransform = null)
    {
        // With no transform, it returns a random slot whatever its flag, since the integer
        // Random.Range excludes the maximum and so gives an index from 0 to Count-1.
        if (Settransform == null)
        {
            return AttackPointDic[Random.Range(0, AttackPointDic.Count)].Transform;

        }
        else
        {
            // Only the first entry with this transform is flagged; a transform that is not in the
            // list changes nothing.
            for (int i = 0; i < AttackPointDic.Count; i++)
            {
                if (AttackPointDic[i].Transform == Settransform)
                {
                    AttackPointDic[i].IsUse = m_isUse;
                    break;
                }
            }
            // A freed slot is offered at once to the nearest queued zombie. This branch always
            // returns null.
            if (!m_isUse)
            {
                AllocationAttackPoint(Settransform);
            }
            return null;
        }
    }

    /// <summary>
    /// 已经在移动状态的僵尸
    /// </summary>
    /// <param name="zombiesBasic"></param>
    public void ShotStateZombiesAdd(ZombiesBasic zombiesBasic)
    {
        // The Contains check keeps each zombie in the queue at most once.
        if (!ShotStateZombies.Contains(zombiesBasic))
        {
            ShotStateZombies.Add(zombiesBasic);
        }
    }
    /// <summary>
    /// 僵尸正在移动 释放点位
    /// </summary>
    /// <param name="attackpoint"></param>
    public void AllocationAttackPoint(Transform attackpoint)
    {
        if (isAccomplish)
        {
            // The starting distance means a zombie farther than 10000 units is never picked.
            // Because the test is <=, a tie goes to the zombie later in the queue.
            float dis = 10000;
            ZombiesBasic zombiesBasic = null;
            foreach (var item in ShotStateZombies)
            {
                float distance = Vector3.Distance(attackpoint.position, item.transform.position);

                if (distance <= dis)
                {
                    zombiesBasic = item;
                    dis = distance;
                }

            }
            if (zombiesBasic != null)
            {
                // The chosen zombie receives the slot and leaves the queue; with an empty queue
                // nothing happens.
                zombiesBasic.SetPoint(attackpoint);
                ShotStateZombies.Remove(zombiesBasic);
                isAccomplish = true;
            }
        }
    }

    /// <summary>
    /// 返回状态
    /// </summary>
    /// <param name="transform"></param>
    /// <returns></returns>
    public bool GetPointIsUse(Transform transform)
    {
        // A transform that is not in the list is reported as free (false).
        for (int i = 0; i < AttackPointDic.Count; i++)
        {
            if (AttackPointDic[i].Transform == transform)
            {
                return AttackPointDic[i].IsUse;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取点位返回状态
    /// </summary>
    /// <returns></returns>
    public bool GetPointIsProbability(bool NearOrLong = true)
    {
        // Returns false as soon as the chosen pool has a free slot, and true when every slot is in
        // use or the pool is empty. For example, near flags [true, false] give false, and [true,
        // true] give true.
        if (NearOrLong)
        {
            for (int i = 0; i < AttackPointDic.Count; i++)
            {
                if (!AttackPointDic[i].IsUse)
                {
                    return AttackPointDic[i].IsUse;
                }
            }
        }
        else
        {
            for (int i = 0; i < longAttackPoint.Count; i++)
            {
                if (!longAttackPoint[i].IsUse)
                {
                    return longAttackPoint[i].IsUse;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// 设置点位
    /// </summary>
    /// <param name="point">点位</param>
    /// <param name="isuse">状态</param>
    public void SetLongPoint(Transform point, bool isuse = true)
    {
        // Unlike GetSetAttackPoint, this sets every entry that matches, not just the first.
        for (int i = 0; i < longAttackPoint.Count; i++)
        {
            if (longAttackPoint[i].Transform == point)
            {
                longAttackPoint[i].IsUse = isuse;
            }
        }
    }

    public Transform GetLongPoint()
    {
        // Picks a random ranged slot whatever its in-use flag.
        return longAttackPoint[Random.Range(0, longAttackPoint.Count)].Transform;
    }

    private void OnDestroy()
    {
        ShotStateZombies.Clear();
        ShotStateZombies = null;

        AttackPointDic.Clear();
        AttackPointDic = null;

        longAttackPoint.Clear();
        longAttackPoint = null;
    }

    /// <summary>
    /// Serializable so Unity can show and save slot lists in the inspector.
    /// </summary>
    [System.Serializable]
    public class AttackPoint
    {
        public Transform Transform;
        public bool IsUse;
    }
}
