/*
 * Shows a loading screen with a random tip while the scene for the selected wave loads in the
 * background. Start begins the async load with activation held back. Update then moves a displayed
 * progress toward the real progress by at most one point per frame, and it allows activation once
 * the display reaches 100, so the new scene appears only after the bar is full.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UILoadingPanel : UIBase
{
    public Slider processBar;
    public Text rate;
    public Text text_Tips;
    public Image JumpImage;
    private TipsData Tips;
  
    void Awake()
    {
        JumpImage.DOFade(0,0.6f);
        // Random.Range with integers excludes the upper bound, so the tip id is 1 to 11.
        Tips = TipsDataManager.GetTipsData(UnityEngine.Random.Range(1, 12));
        text_Tips.text = Tips.Content;
    }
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
        

        yield return StartCoroutine(LoadScene());
    }
    void SetLoadingPercentage(float progress)
    {
        this.processBar.value = progress / 100.0f;
    }
    void Update()
    {

        if(_async == null)
        {
            processBar.value = processBar.value + 0.005f;
            value = processBar.value;
            return;
        }

        int target = 0;

        // While activation is held back, Unity stops the reported progress at 0.9, so reaching 0.9
        // is treated as fully loaded.
        if (_async.progress < 0.9f)

        {

            target = (int)(_async.progress * 100);

        }

        else

        {

            target = 100;

        }



        if (this.nowProcess < target)

        {

            this.nowProcess++;

        }

        // Maps nowProcess (0 to 100) onto the part of the bar above value. For example, value 0.2
        // and nowProcess 50 give 0.5 * 0.8 + 0.2 = 0.6.
        this.processBar.value = (this.nowProcess / 100.0f * (1f-value) / 1f )+ value;

        this.rate.text=(processBar.value*100.0f)+"%";



        if (this.nowProcess == 100)

        {

            this._async.allowSceneActivation = true;

        }
    }
    IEnumerator LoadScene()
    {
       // The scene name is a fixed prefix followed by the wave type looked up for the selected
       // wave.
       int waveType = ZombiesDataMananger.GetWaveType(MonoSingleton<MediumManager>.Instance.SelectWave);
        Debug.LogError(MonoSingleton<MediumManager>.Instance.SelectWave);
        _async = SceneManager.LoadSceneAsync("场景"+waveType);
        _async.allowSceneActivation = false;
        yield return _async;
    }
  
    public  void ShowProgressBar(int id)
    {

        StartCoroutine("LoadingScene",id);

    }
}
