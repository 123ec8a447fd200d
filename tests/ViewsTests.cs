using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The views and data: each loads through the stand-in, and the scripts on them find what they
/// look up when the game puts them to work.
/// </summary>
public class ViewsTests
{
    [Fact]
    public void EveryViewLoadsAndNoScriptOnTheScreensOfAGameMissesAnything()
    {
        using var play = new Play();
        string[] files = Directory.GetFiles("Assets/Resources", "*.view", SearchOption.AllDirectories);
        Assert.Equal(files.Length, Resources.LoadAll<GameObject>("").Length);
        string log = ToolsTests.Log(() =>
        {
            play.Do("wait 5");
            foreach (UIPanelType panel in Enum.GetValues(typeof(UIPanelType)).Cast<UIPanelType>().Skip(1))
            {
                UIManager.Instance.PushPanel(panel);
                play.Do("wait 1.5");
                UIManager.Instance.PopPanel();
            }
            play.Do("click M1", "wait 1", "click btn_Play", "wait 20", "click btn_Fire", "wait 1");
            MediumManager.Instance.FinalHp = 1;
            UIManager.Instance.LoadScene("Balance");
            play.Do("wait 3");
        });
        Assert.Equal("Balance", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains("scene 场景1", log);
        Assert.DoesNotContain("[Exception]", log);
    }
}
