using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission button on a page of the main menu (a Button on the same object). UIMainPanel gives
/// it its mission through SetStatus. Children it shows when present: "Lock" while the mission is
/// locked, "Text" with the mission number, and "Medal", whose first 1, 2 or 3 children show the
/// best medal from MissionSNumList.
/// </summary>
public class MissionItem : MonoBehaviour
{
    private int mission;
    private bool isLock = true;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    /// <summary>
    /// passedWaves missions are passed, so mission passedWaves + 1 is the one open to play next.
    /// E.g. 4 passed: missions 1 to 5 open, 6 and later locked. A mission past the save's list
    /// stays locked.
    /// </summary>
    public void SetStatus(int passedWaves, int mission)
    {
        this.mission = mission;
        List<int> medals = SaveManangr.Get.PlayerInfo.MissionSNumList;
        isLock = mission > passedWaves + 1 || mission > medals.Count;
        int medal = isLock ? 0 : medals[mission - 1];

        Transform lockObj = transform.Find("Lock");
        if (lockObj != null)
        {
            lockObj.gameObject.SetActive(isLock);
        }
        Transform text = transform.Find("Text");
        if (text != null)
        {
            text.GetComponent<Text>().text = mission.ToString();
        }
        Transform medalPool = transform.Find("Medal");
        if (medalPool != null)
        {
            for (int i = 0; i < medalPool.childCount; i++)
            {
                medalPool.GetChild(i).gameObject.SetActive(i < medal);
            }
        }
    }

    /// <summary>
    /// An open mission becomes the selected one and UIMainPanel opens it through SetStage. A
    /// locked one only plays the fail click.
    /// </summary>
    void OnClick()
    {
        if (isLock)
        {
            AudioMananger.GetAudioMananger().SoundPlay(DBMusic.ClickFail);
            return;
        }
        MonoSingleton<MediumManager>.Instance.SelectWave = mission;
        EventCenter.Broadcast(EventTypeEnum.SetStage, mission);
    }
}
