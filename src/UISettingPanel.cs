/*
 * Runs a settings panel with two mute toggles, a slider for a saved limit value and, outside the
 * main scene, a button that leaves for the main scene. Start reads the saved settings into the
 * controls and wires the press handlers. The toggles write to the save at once, while the slider
 * value is written when the panel exits. Entering and exiting also set and clear the shared
 * isSetting flag on MediumManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISettingPanel : UIBase
{
    public Button btn_Back;
    public Button btn_Check;
    public Button btn_Check1;
    public Button btn_Setting;

    public Slider SenSlider;
    public Text text_NumSHow;

    public GameObject bg_Setting;


    GameObject Right;
    GameObject Right1;
    CanvasGroup canvasGroup;

    SaveManangr Save;
    Scene NowScene;

    Scene scene;
    // Start is called before the first frame update
    void Start()
    {
        // The first child of each check button is its check mark, shown when the sound is on and
        // hidden when it is muted.
        Right = btn_Check.transform.GetChild(0).gameObject;
        Right1 = btn_Check1.transform.GetChild(0).gameObject;
        Save = SaveManangr.Get;
        NowScene = SceneManager.GetActiveScene();
        InitInfo();
        UIEventListener CheckListener = btn_Check.gameObject.AddComponent<UIEventListener>();
        UIEventListener Check1Listener = btn_Check1.gameObject.AddComponent<UIEventListener>();
        UIEventListener BackListener = btn_Back.gameObject.AddComponent<UIEventListener>();
        UIEventListener QuitListener = btn_Setting.gameObject.AddComponent<UIEventListener>();

        CheckListener.OnMouseDown += (GameObject gb) => { Check("M"); };
        Check1Listener.OnMouseDown += (GameObject gb) => { Check("S"); };
        BackListener.OnMouseDown += (GameObject gb) => { ClosePanel(); };
        QuitListener.OnMouseDown += (GameObject gb) => { this.QUIT(); };
        // Only the percentage label follows the slider live; the value itself is saved in OnExit.
        SenSlider.onValueChanged.AddListener((float a)=> { SetSenSliderValue(); });
    }


    public override void OnEnter() {

        base.OnEnter();
        if (canvasGroup == null) {
            canvasGroup = this.GetComponent<CanvasGroup>();
        }
        transform.localPosition = Vector3.zero;
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;

        SetBgEffect(this.gameObject, 1f, 0.04f);
        // SetUpdate(true) runs this fade on unscaled time, so it plays even while time is paused.
        btn_Back.image.DOFade(0.55f, 0.04f).SetDelay(0.02f).SetUpdate(true);
        isSettingNow(true);

        // The active scene is captured on each entry, and OnExit uses it to choose which event to
        // broadcast.
        scene = SceneManager.GetActiveScene();
        // In the main scene the panel sets the title and hides the leave button; in other scenes
        // the button is shown.
        if (scene.name == "MainScene") {
            EventCenter.Broadcast(EventTypeEnum.SetTitleText, "SETTING");
            this.btn_Setting.gameObject.SetActive(false);
        }
        else {
            this.btn_Setting.gameObject.SetActive(true);
        }
    }
    public override void OnPause() {
        base.OnPause();
        canvasGroup.blocksRaycasts = false;
    }

    //场景切换到本面板时
    public override void OnResume() {
        base.OnResume();
        canvasGroup.blocksRaycasts = true;
    }
    public override void OnExit() {
        base.OnExit();
        transform.DOScaleY(0, 0.04f).OnComplete(() =>
        {
            canvasGroup.alpha = 0;
            transform.localPosition = DontShowPos;
        });
        btn_Back.image.DOFade(0, 0.04f);
        // The slider value is stored on exit; outside the main scene SetLimit is broadcast so that
        // listeners can read the new value.
        SaveManangr.Get.PlayerInfo.limit = SenSlider.value;
        if (scene.name != "MainScene") {
            EventCenter.Broadcast(EventTypeEnum.SetLimit);
        }
        else {
            EventCenter.Broadcast(EventTypeEnum.SetTitleText, "0");
        }
        isSettingNow(false);
    }

    void ClosePanel() {
        // Time scale returns to 1 before the pop, so the exit tweens in OnExit, which run on
        // scaled time, can advance.
        Time.timeScale = 1;
        AudioMananger.Instance.SoundPlay(DBMusic.Click);
        UIManager.Instance.LoadObjToShow("click", ResourceMananger.GetParticle(GameEnum.ParticleType.ClickParticle).gameObject, 1, this.transform.parent, UIManager.Instance.CurrMousePosition(this.transform, Camera.main), new Vector3(0.02f, 0.02f, 0.02f));
        UIManager.Instance.PopPanel();
    }
    void Check(string MOrS) {
        AudioMananger.Instance.SoundPlay(DBMusic.Click);
        if (MOrS == "M") {
            // Flips the check mark and stores the opposite as the mute flag, so a visible mark
            // means not muted.
            Right.SetActive(Right.activeSelf ? false : true);
            Save.PlayerInfo.BGMMute = Right.activeSelf ? false : true;
        }
        else {
            Right1.SetActive(Right1.activeSelf ? false : true);
            Save.PlayerInfo.AudioMute = Right1.activeSelf ? false : true;
        }
    }
    void SetSenSliderValue() {
        // Shown as a whole percentage; for example, 0.756 gives "76%".
        text_NumSHow.text = (100 * SenSlider.value).ToString("f0") + "%";
    }

    void InitInfo() {
        SenSlider.value = Save.PlayerInfo.limit;
        SetSenSliderValue();
        Right.SetActive(Save.PlayerInfo.BGMMute ? false : true);
        Right1.SetActive(Save.PlayerInfo.AudioMute ? false : true);
    }

    void QUIT() {
        isSettingNow(false);
        Time.timeScale = 1;
        // Time is restored before the scene load; LoadScene then clears UIManager's panel state.
        MonoSingleton<MediumManager>.Instance.RecoverAward();
        UIManager.Instance.LoadScene("MainScene");
    }

    /// <summary>
    /// 设置标记 点击设置UI 设置面板的时间暂停了————
    /// </summary>
    void isSettingNow(bool isSetting) {
        MonoSingleton<MediumManager>.Instance.isSetting = isSetting;
    }

}
