/*
 * Exercises UIEventListener click handling on one Image. Start attaches a handler that logs an
 * error. Pressing A calls DesOnClickEvent on that listener, and pressing B attaches another
 * logging handler, so a test can show how handlers build up or are cleared between presses.
 */
using UnityEngine;
using UnityEngine.UI;
public class DebugText : MonoBehaviour
{
    public Image Image;
    public Transform tar;
    public float speed;
    private void Start()
    {
        UIEventListener.GET(Image.gameObject).OnClick += (GameObject a) =>
          {
              Debug.LogError("11111111111111111111111111");
          };
    }
    public void IntanceEneny()
    {
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            UIEventListener.GET(Image.gameObject).DesOnClickEvent();
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            UIEventListener.GET(Image.gameObject).OnClick += (GameObject a) =>
            {
                Debug.LogError("22222222222222222222222");
            };
        }
    }
    /// <summary>
    /// 调试方法，用于调试播放一
    /// </summary>
    /// <param name="index"></param>
    public void dEBUG(int index)
    {
        // Index 2 returns before the final error log. Index 1 and every other value reach that
        // log.
        switch (index)
        {
            case 1:
                Debug.Log("111111");
                break;
            case 2:
                Debug.Log("222222");
                return;
            default:
                break;
        }
        Debug.LogError("dsadsadsadsasd");
    }
}
