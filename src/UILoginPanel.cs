/*
 * Loads MainScene in the background and shows the fill as a percentage, using the same
 * held-activation scheme as the loading screen. Update steps a displayed value toward the load
 * progress and lets the scene activate at 100. The panel also implements the UIBase lifecycle: it
 * switches CanvasGroup raycast blocking off on pause and back on when entered or resumed, and it
 * closes itself through UIManager.PopPanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UILoginPanel : UIBase
{
    private CanvasGroup canvasGroup;
    public Slider processBar;
    public Text text_Num;
    private AsyncOperation _async;

    private int displayProgress;
    private int toProgress;
    private string path;

    private int nowProcess = 0;
    private float value;
    IEnumerator LoadAssets()
    {
        yield return _async;
    }
    IEnumerator Start()
    {
        if (canvasGroup ==null)
            canvasGroup = GetComponent<CanvasGroup>();

        yield return StartCoroutine(LoadScene());
    }
    void SetLoadingPercentage(float progress)
    {
        this.processBar.value = progress / 100.0f;
    }
    void Update()
    {

        // Until a load operation exists, the bar creeps up by 0.005 per frame, and value stores
        // the point reached as the base for the later mapping.
        if(_async == null)
        {
            processBar.value = processBar.value + 0.005f;
            value = processBar.value;
            return;
        }

        int target = 0;

        if (_async.progress < 0.9f)

        {

            target = (int)(_async.progress * 100);

        }

        else

        {

            target = 100;

        }



        // Stepping by one per frame keeps the bar smooth even when the real progress jumps, so at
        // least 100 frames pass before activation.
        if (this.nowProcess < target)

        {

            this.nowProcess++;

        }

        this.processBar.value = (this.nowProcess / 100.0f * (1f-value) / 1f )+ value;

        // The text is the raw float times 100, so it can show decimals, for example 60.5%.
        this.text_Num.text=(processBar.value*100.0f)+"%";



        if (this.nowProcess == 100)

        {

            this._async.allowSceneActivation = true;

        }
    }
    IEnumerator LoadScene()
    {
        _async = SceneManager.LoadSceneAsync("MainScene");
        _async.allowSceneActivation = false;
        yield return _async;
    }
  
    public  void ShowProgressBar(int id)
    {

        StartCoroutine("LoadingScene",id);

    }


    public override void OnEnter()
    {
        base.OnEnter();
        // The CanvasGroup is fetched here as well as in Start, so whichever runs first caches it.
        if (canvasGroup == null)
            canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
    }

    public override void OnPause()
    {
        // A paused panel stays visible because alpha is left unchanged, but it stops blocking
        // raycasts and so receives no pointer input.
        canvasGroup.blocksRaycasts = false;
    }

    public override void OnResume()
    {
        canvasGroup.blocksRaycasts = true;
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public void OnClosePanel()
    {
        // Closing is delegated to UIManager.PopPanel instead of deactivating the object here.
        UIManager.Instance.PopPanel();
    }
}
