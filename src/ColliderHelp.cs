/*
 * Walks every transform under Parent. Each one that carries a CapsuleCollider or BoxCollider gets
 * a body-part tag based on its Bip001 bone name and a ColliderTriggle component. GetParent finds a
 * transform under Parent by its exact name.
 */
using UnityEngine;
/// <summary>
/// /自动添加碰撞的帮助类快捷方式
/// </summary>
public class ColliderHelp : MonoBehaviour
{
    public Transform Collider;//查询的碰撞节点集合

    [Header("添加碰撞帮助类的父级物体")]
    public Transform Parent; //头部集合的父物体
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ColliderAdd()
    {



        // GetComponentsInChildren includes Parent itself, which the name check skips, along with
        // any child that shares Parent's name. Calling this again adds a second ColliderTriggle to
        // each matching bone.
        foreach (Transform item in Parent.GetComponentsInChildren<Transform>())//添加碰撞的脚本
        {
            if (item.name != Parent.name)
            {
                // A capsule collider leads straight to tagging; without one, a box collider does;
                // bones with neither collider are left alone.
                if (item.GetComponent<CapsuleCollider>() == null)
                {
                    if (item.GetComponent<BoxCollider>() != null)
                    {
                       
                            TagBoneCollider(item);

                    }
                }
                else
                {
                    TagBoneCollider(item);
                }
            }
                
        }
        Debug.LogError("绑定完成~~~~~~~~~~~~~~");
    }

    private void TagBoneCollider(Transform item)
    {
        if (item != null)
        {
            // The groups are checked in order by substring match, so the first matching group
            // wins, and any collider bone that matches none is tagged middle. Each tag must be
            // defined in the project's Tag Manager, or assigning it throws.
            if (item.name.Contains("Bip001 Head"))
            {
                item.transform.tag = "Head";
            }
            else if (item.name.Contains("Bip001 L UpperArm") || item.name.Contains("Bip001 L Forearm") || item.name.Contains("Bip001 L Hand"))
            {
                item.transform.tag = "armL";

            }
            else if (item.name.Contains("Bip001 R UpperArm") || item.name.Contains("Bip001 R Forearm") || item.name.Contains("Bip001 R Hand"))
            {
                item.transform.tag = "armR";

            }
            else if (item.name.Contains("Bip001 R Thigh") || item.name.Contains("Bip001 R Calf") || item.name.Contains("Bip001 R Foot"))
            {
                item.transform.tag = "legR";
            }
            else if (item.name.Contains("Bip001 L Thigh") || item.name.Contains("Bip001 L Calf") || item.name.Contains("Bip001 L Foot"))
            {
                item.transform.tag = "legL";
            }
            else
            {
                item.transform.tag = "middle";
            }
            item.gameObject.AddComponent<ColliderTriggle>();
            Debug.Log(item.name, item.gameObject);
        }
    }

    public Transform GetParent(string m_name)
    {

        // Searches Parent and its children, Parent included, and returns the first exact name
        // match. If none matches, it logs and returns null.
        Transform[] k_transform = Parent.GetComponentsInChildren<Transform>();
        for (int i = 0; i < k_transform.Length; i++)
        {
            Debug.Log(k_transform[i].name);
            if (k_transform[i].name == m_name)
            {
                return k_transform[i];
            }
        }
        Debug.Log("暂未查询到该节点     "+m_name);
        return null;
    }
}
