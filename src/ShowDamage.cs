/*
 * Places a pooled damage popup at the screen projection of a world point and starts its text
 * movers. A three-second tween re-projects the popup every frame and then hands it back to
 * DamaHpManager's pool.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 显示伤害组件
/// </summary>
public class ShowDamage : MonoBehaviour
{
    /// <summary>
    /// 文本数组
    /// </summary>
    public TextMove[] texts;

    public Transform parnet;

    public void DamageText(float damage, bool isdie, Vector3 point, Camera camera)
    {
        this.transform.position = camera.WorldToScreenPoint(point);
        float time = 0f;
        DOTween.To(() => time, (f) => time = f, 3, 3).SetAutoKill(true).OnComplete(() => {
            DamaHpManager._instance.AddShowComponent(this);
        }).OnUpdate(() => {
            this.transform.position = camera.WorldToScreenPoint(point);
        });
        // Random.Range with ints excludes the upper bound, so count is 1 or 2. The inclusive loop
        // then starts 2 or 3 texts, so texts needs at least three entries.
        int count = Random.Range(1, 3);
        for (int i = 0; i <= count; i++)
        {
            float x1 = 0;
            float y = 0;
            y = Random.Range(-10, 10);
            x1 = Random.Range(-10, 10);
            Vector3 Speed = new Vector3(x1, y, 0);
            texts[i].OnStart(Speed, damage, isdie);
        }
    }
}
