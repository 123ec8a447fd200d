/*
 * Base class for UI panels, giving empty lifecycle hooks for subclasses to override plus helpers
 * for a vertical scale-in effect and for raising the tips panel.
 */
using DG.Tweening;
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public Vector3 YZero = new Vector3(1, 0, 1);
    public Vector3 DontShowPos = new Vector3(-2800, 0);

    public virtual void OnEnter()
    {
    }

    public virtual void OnPause()
    {
    }

    public virtual void OnResume()
    {


    }

    public virtual void OnExit()
    {

    }

    public void SetBgEffect(GameObject gameObject, float value, float time, bool replay = true)
    {
        // Without replay, the tween starts from the current scale. SetUpdate(true) keeps it
        // running while Time.timeScale is zero.
        if (replay)
        gameObject.transform.localScale = YZero;
        gameObject.transform.DOScaleY(value, time).SetUpdate(true);
    }


    public void SetTips(string content)
    {
        MonoSingleton<MediumManager>.Instance.TipsString = content;
        UIManager.Instance.PushPanel(UIPanelType.UITipsPanel);

    }
}
