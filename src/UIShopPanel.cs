 /*
  * Runs a shop panel that shows skill icons and uses the same sliding effect and show/hide steps
  * as the other UIBase panels. Skill icons change through the ShowSkillImage event: SetSkill
  * stores the sprite in MediumManager and on the icon, and it can play a short ring effect on that
  * icon. Start hides the icons of slots whose saved SkillPool entry is 0.
  */
 using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UIShopPanel : UIBase
{
    public Button btn_Back;

    public GameObject SkillBg;
    public Image[] SkillImage;

    public ParticleSystem SlideParticle;

    UIEventListener BackListener;
    UIEventListener SureCloseListener;
    public GameObject Bg;
    CanvasGroup canvasGroup;

    SaveManangr Save;
    Tween tween;

    int reduceMoney = 300;
    // Start is called before the first frame update
    void Start()
    {
        BackListener = btn_Back.gameObject.AddComponent<UIEventListener>();
        BackListener.OnMouseDown += (GameObject gb) => { ClosePanel(); };
        Save = SaveManangr.Get;
        // Added in Start and removed in OnDestroy, so icon updates arrive only while this panel
        // exists.
        EventCenter.AddListener<Sprite,int,bool>(EventTypeEnum.ShowSkillImage, SetSkill);
        //检查技能是否开启显示
        for(int i = 0; i < 2; i++) {
            if (Save.PlayerInfo.SkillPool[i] == 0) {
                SkillImage[i].color = Color.clear;
            }
        }
    }

    private void OnDestroy() {
        EventCenter.RemoveListener<Sprite, int, bool>(EventTypeEnum.ShowSkillImage, SetSkill);
    }
    public override void OnEnter() {
        base.OnEnter();
        if (canvasGroup == null) {
            canvasGroup = this.GetComponent<CanvasGroup>();
        }

        transform.localPosition = Vector3.zero;
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        EventCenter.Broadcast(EventTypeEnum.SetTitleText, "SHOP");
        SetBgEffect(Bg, 1f, 0.04f);

        // The same sweep as the money panel's: from 100 units left of the left edge to 200 units
        // past the right edge over 4 seconds, looping until OnExit kills it.
        SlideParticle.transform.localPosition = new Vector3(-Screen.width / 2 - 100, -25);
        tween = SlideParticle.transform.DOLocalMoveX(Screen.width / 2 + 200, 4).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        SetSlideParticleStatus(true);
    }

    void SetSlideParticleStatus(bool status) {
        SlideParticle.gameObject.SetActive(status);
    }
    public override void OnPause() {
        base.OnPause();
        canvasGroup.blocksRaycasts = false;
    }
    public override void OnResume() {
        base.OnResume();
        canvasGroup.blocksRaycasts = true;
    }
    public override void OnExit() {
        base.OnExit();
        tween.Kill(false);
        SetSlideParticleStatus(false);
        Bg.transform.DOScaleY(0, 0.04f).OnComplete(() =>
        {
            canvasGroup.alpha = 0;
            transform.localPosition = DontShowPos;
        });
    }

    void ClosePanel() {
        AudioMananger.Instance.SoundPlay(DBMusic.Click);
        UIManager.Instance.LoadObjToShow("click", ResourceMananger.GetParticle(GameEnum.ParticleType.ClickParticle).gameObject, 1, this.transform.parent, UIManager.Instance.CurrMousePosition(this.transform, Camera.main), new Vector3(0.02f, 0.02f, 0.02f));
        EventCenter.Broadcast(EventTypeEnum.SetTitleText, "0");
        UIManager.Instance.PopPanel();
    }

    void SetSkill(Sprite sprite,int id,bool NotAuto) {
        MonoSingleton<MediumManager>.Instance.SkillSprite[id] = sprite;
        SkillImage[id].sprite = sprite;
        // A hidden slot becomes visible with its first sprite; a slot that already has a color
        // keeps it.
        if(SkillImage[id].color == Color.clear) {
            SkillImage[id].color = Color.white;
        }
        // When NotAuto is true, a ring effect is cloned under the icon at 0.3 scale, and waitToDes
        // destroys it 0.5 s later.
        if (NotAuto) {
            ParticleSystem particle = MonoSingleton<MediumManager>.Instance.CloneParticle(ResourceMananger.GetParticle(GameEnum.ParticleType.LightRingParticle), SkillImage[id].transform, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), Vector3.zero);
            particle.Play();
            StartCoroutine(waitToDes(particle.gameObject));
        }
    }

    IEnumerator waitToDes(GameObject go) {
        yield return new WaitForSeconds(0.5f);
        Destroy(go);
    }


}
