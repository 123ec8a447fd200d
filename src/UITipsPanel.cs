using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示界面
/// </summary>
public class UITipsPanel : UIBase
{
    //背景
    public GameObject Bg;
    public GameObject TipsBg;
    public Text text_Tips;
   
    private CanvasGroup canvasGroup;
    #region--生命周期函数
    void Start()
    {
    }
    public override void OnEnter()
    {
        base.OnEnter();
        // Reset to the origin because OnExit parks the panel at DontShowPos instead of
        // deactivating it.
        transform.localPosition = Vector3.zero;
        if (this.canvasGroup == null)
        {
            this.canvasGroup = this.GetComponent<CanvasGroup>();
        }
        // Alpha is restored here because the exit tween leaves it at 0.
        this.canvasGroup.alpha = 1;
        this.canvasGroup.blocksRaycasts = true;
        SetBgEffect(this.gameObject,1,0.02f);
      
        // Every entry restarts the grow-in animation and a fresh one-second auto-close.
        OpenTips();
    }

    public override void OnPause()
    {
        base.OnPause();
        this.canvasGroup.blocksRaycasts = false;
        StopAllCoroutines();
    }

    public override void OnResume()
    {
        base.OnResume();
        this.canvasGroup.blocksRaycasts = true;
        StartCoroutine(waitToClosePanel());
    }

    public override void OnExit()
    {
        base.OnExit();
        // The panel stays active after exit; it is hidden by zero alpha and by moving it to
        // DontShowPos once the shrink finishes.
        TipsBg.transform.DOScaleY(0, 0.1f).SetDelay(0.02f).SetEase(Ease.InQuad).OnComplete(() =>
          {
              this.canvasGroup.alpha = 0f;
              this.transform.localPosition = this.DontShowPos;
          });

    }
    //创建文本
    void OpenTips()
    {
        text_Tips.text = MediumManager.Instance.TipsString;
        TipsBg.transform.localScale = YZero;
        TipsBg.transform.DOScaleY(1, 0.1f).SetDelay(0.02f).SetEase(Ease.InQuad);
        StartCoroutine(waitToClosePanel());
    }

    IEnumerator waitToClosePanel()
    {
        // The tip closes itself after one second by popping the top panel. The timer stops while
        // another panel is above the tip and starts again when the tip is back on top.
        yield return new WaitForSeconds(1f);
        UIManager.Instance.PopPanel();

    }

    #endregion
}
