/*
 * Shows floating damage numbers, a monster HP bar, a headshot marker and a sliding hint on a
 * screen-space UI. Start registers four EventCenter handlers for damage, HP, headshot and
 * hide-canvas events, and OnDestroy removes the same four. Damage popups come from a pool:
 * GetTextComponent takes an inactive ShowDamage from showDamages, or instantiates one when the
 * list is empty, and moves it to useShow. AddShowComponent hands it back to the pool. Every placed
 * element is projected from a world point through MainCamera, so MainCamera must be assigned
 * before any event arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DamaHpManager : MonoBehaviour
{
    public Transform textPool;
    /// <summary>
    /// Assigned in Start and used by ShowDamage to hand finished popups back. A second manager
    /// would overwrite it, and popups would then return to that manager's pool.
    /// </summary>
    public static DamaHpManager _instance;
    public ShowDamage prefab;
    /// <summary>
    /// 未使用的缓存列表
    /// </summary>
    List<ShowDamage> showDamages;
    /// <summary>
    /// 已经使用的缓存列表
    /// </summary>
    List<ShowDamage> useShow;
    public Camera MainCamera;

    /// <summary>
    /// 怪物Hp状态栏
    /// </summary>
    public Slider SliderHp;
    public CanvasGroup CanvasGroupHp;

    /// <summary>
    /// 主canvas组件
    /// </summary>
    public CanvasGroup ThisCanvasGroup;
    /// <summary>
    /// 爆头组件
    /// </summary>
    public Transform HeadShotImage;
    public CanvasGroup HeadShotImageHp;

    /// <summary>
    /// 最后一张提示组件
    /// </summary>
    public Image LastHint;

    private ZombiesBasic ZombiesBasic;

    /// <summary>
    /// Tween drives the marker's rise, Tween2 its scale-in and Tween3 its fade-out. Tween2 is
    /// assigned in the same call as Tween, so it is set whenever Tween is.
    /// </summary>
    private Tween Tween;
    private Tween Tween2;
    private Tween Tween3;

    void Start()
    {
        _instance = this;
        ThisCanvasGroup = GetComponent<CanvasGroup>();
        // Both HpStateMananger overloads are registered. The generic arguments select the
        // three-argument HP-bar version for ShowZombiesHp and the two-argument marker version for
        // ShowZombiesHead.
        EventCenter.AddListener<float, bool, Vector3>(EventTypeEnum.ShowZombiesHitDamage, GetTextComponent);
        EventCenter.AddListener<ZombiesBasic, Vector3, float>(EventTypeEnum.ShowZombiesHp, HpStateMananger);
        EventCenter.AddListener<Vector3, float>(EventTypeEnum.ShowZombiesHead, HpStateMananger);
        EventCenter.AddListener(EventTypeEnum.HelpCanvas, ConcealCanvas);

        showDamages = new List<ShowDamage>();
        useShow = new List<ShowDamage>();
    }

    /// <summary>
    /// 服用文本组件
    /// </summary>
    public void GetTextComponent(float damage, bool isdie, Vector3 point)
    {
        ShowDamage showDamage = null;
        // Only one item is created per empty take, so the pool grows one at a time to the peak
        // number shown at once, and it never shrinks.
        if (showDamages.Count <= 0) InstanceDamageText();
        showDamage = showDamages[0];
        showDamages.Remove(showDamage);
        showDamage.gameObject.SetActive(true);
        // DamageText returns the item itself through AddShowComponent after three seconds.
        showDamage.DamageText(damage, isdie, point, MainCamera);
        // useShow records what is on screen so that CloseAllShow can hide it and AddShowComponent
        // can remove it later.
        useShow.Add(showDamage);
    }
    /// <summary>
    /// 实列化伤害文本组件
    /// </summary>
    public void InstanceDamageText()
    {
        // The instance is parented under this object and starts inactive, so it stays hidden until
        // GetTextComponent takes it.
        GameObject go = GameObject.Instantiate(prefab.gameObject, transform);
        go.SetActive(false);
        showDamages.Add(go.GetComponent<ShowDamage>());
    }
    /// <summary>
    /// 添加回物体池
    /// </summary>
    public void AddShowComponent(ShowDamage showDamage)
    {
        // Called from ShowDamage when its three-second tween completes. The item is taken out of
        // the in-use list, hidden and appended to the free list.
        useShow.Remove(showDamage);
        showDamage.gameObject.SetActive(false);
        showDamages.Add(showDamage);
    }
    /// <summary>
    /// 关闭所有组件
    /// </summary>
    public void CloseAllShow()
    {
        // Items are only hidden and stay in useShow. Their pending tweens still call
        // AddShowComponent, and that call moves them back to the free list.
        for (int i = 0; i < useShow.Count; i++)
        {
            useShow[i].gameObject.SetActive(false);
        }
    }
    private void OnDestroy()
    {
        EventCenter.RemoveListener<float, bool, Vector3>(EventTypeEnum.ShowZombiesHitDamage, GetTextComponent);
        EventCenter.RemoveListener<ZombiesBasic, Vector3, float>(EventTypeEnum.ShowZombiesHp, HpStateMananger);
        EventCenter.RemoveListener<Vector3, float>(EventTypeEnum.ShowZombiesHead, HpStateMananger);
        EventCenter.RemoveListener(EventTypeEnum.HelpCanvas, ConcealCanvas);
    }

    /// <summary>
    /// 怪物Hp栏处理
    /// </summary>
    public void HpStateMananger(ZombiesBasic m_zombiesBasic, Vector3 parentPoint, float dir)
    {
        // A null zombie hides the bar through alpha only, and its last position and value are left
        // as they are.
        if (m_zombiesBasic == null)
        {
            CanvasGroupHp.alpha = 0;
            return;
        }
        if (m_zombiesBasic != null)
        {
            // Scale falls as dir grows. For example, dir 178 gives 1 and dir 497 gives
            // (638-319)/638 = 0.5. Larger values clamp to 0.5. Values below 178 go above 1,
            // because this overload has no upper clamp.
            float value = ((638 - (dir - 178)) / 638);
            value = value < 0.5f ? 0.5f : value;
            SliderHp.transform.localScale = new Vector3(value, value, value);
            if (CanvasGroupHp.alpha == 0) CanvasGroupHp.alpha = 1;
            // The bar is moved to the screen projection of the zombie's point on every call, so it
            // follows only as often as the event fires.
            SliderHp.transform.position = MainCamera.WorldToScreenPoint(parentPoint);
            SliderHp.value = m_zombiesBasic.GetHpMaxHp;
        }
    }
    public void HpStateMananger(Vector3 parentPoint, float dir)
    {
        // Killing with false skips OnComplete, so the old marker's fade does not fire over the new
        // one, and a fade already running stops.
        if (Tween != null)
        {
            Tween.Kill(false);
            Tween2.Kill(false);
            Tween3.Kill(false);
        }
        // The same distance formula as the HP bar, but clamped to both ends, so the marker's scale
        // stays between 0.5 and 1.
        float value = ((638 - (dir - 178)) / 638);
        value = value < 0.5f ? 0.5f : value;
        value = value > 1 ? 1 : value;
        // The marker starts at zero scale and is fully opaque. Tween2 then grows it to value over
        // one second.
        HeadShotImage.transform.localScale = Vector3.zero;
        HeadShotImageHp.alpha = 1;
        HeadShotImage.transform.position = MainCamera.WorldToScreenPoint(parentPoint);

        Tween2 = HeadShotImage.transform.DOScale(new Vector3(value, value, value), 1);
        
        // f is tweened from 0 to 10 over one second. OnUpdate re-projects parentPoint raised by f
        // on the y axis, so the marker climbs 10 world units before the 0.2-second fade.
        float f = 0;
        Tween= DOTween.To(() => f, (F) => f = F, 10, 1).OnComplete(() => {
            Tween3 = HeadShotImageHp.DOFade(0, 0.2f);
        });
        Tween.OnUpdate(() => {
            HeadShotImage.transform.position = MainCamera.WorldToScreenPoint(new Vector3(parentPoint.x, parentPoint.y+f, parentPoint.z));
        });
    }

    /// <summary>
    /// 关掉敌人状态栏
    /// </summary>
    public void ConcealCanvas()
    {
        // Hides the whole canvas through alpha only. Nothing in this class sets it back to 1.
        ThisCanvasGroup.alpha = 0;
    }

    /// <summary>
    /// 最后一张提示移动
    /// </summary>
    public void LastHintMove()
    {
        Vector3 target = LastHint.transform.localPosition;

        // The start x is half this rect's width plus half the hint's width. With widths 1920 and
        // 400 that gives 960 + 200 = 1160, and a becomes -1160, so the hint slides in to 0 and
        // later leaves to the mirrored side.
        target.x=GetComponent<RectTransform>().sizeDelta.x / 2 + LastHint.GetComponent<RectTransform>().sizeDelta.x/2;
        LastHint.transform.localPosition = target;
        float a = -target.x;
        // A zero-duration fade sets alpha to 0 at once, so the 0.3-second fade-in always starts
        // from transparent.
        LastHint.DOFade(0, 0);
        LastHint.DOFade(1, 0.3f);
        LastHint.transform.DOLocalMoveX(0, 0.3f).OnComplete(() =>
        {
            // A throwaway tween acts as a two-second hold. Its duration is read from i while i is
            // still 2, before the tween counts it down.
            float i = 2;
            DOTween.To(() => i, f => i = f, 0, i).OnComplete(() =>
            {
                LastHint.DOFade(0, 0.3f);
                LastHint.transform.DOLocalMoveX(a, 0.3f);
            });
        });
    }

    private void Update()
    {
        // Pressing G plays the hint animation directly, without an event.
        if (Input.GetKeyDown(KeyCode.G))
        {
            LastHintMove();
        }
    }
}
