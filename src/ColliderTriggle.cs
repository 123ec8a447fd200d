using UnityEngine;
/// <summary>
/// 碰撞类
/// </summary>
public class ColliderTriggle : MonoBehaviour
{
    private ZombiesBasic zombiesBasic;
    // Start is called before the first frame update
    void Start()
    {
        // Searches upward from this object, including itself.
        zombiesBasic = this.GetComponentInParent<ZombiesBasic>();
        // Runs after ColliderHelp tagging, so the left foot ends up tagged "LeftFoot" instead of
        // "legL".
        if (transform.name == "Bip001 L Foot")
        {
            transform.tag = "LeftFoot";
        }
    }

    public ZombiesBasic GetReHit()
    {
        return zombiesBasic;
    }
}
