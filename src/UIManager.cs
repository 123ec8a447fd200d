/*
 * Keeps a stack of UI panels on the scene canvas, creating each panel the first time it is shown
 * and reusing it after that. PushPanel pauses the current top panel, gets or instantiates the
 * requested one through GetPanel and enters it. GetPanel loads the prefab through SetDic and keeps
 * the instance in panelDict. PopPanel exits the top panel and resumes the one beneath it.
 * LoadScene empties the stack and the instance cache before switching scenes, but the loaded
 * prefabs stay cached. The manager also has helpers that show pooled particle effects at the mouse
 * position.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Prefabs loaded from ResourceMananger, keyed by panel type; SetDic fills each type once, and
    /// LoadScene does not clear them.
    /// </summary>
    private Dictionary<UIPanelType, GameObject> panelObjDict = new Dictionary<UIPanelType, GameObject>();

    /// <summary>
    /// Live panel instances in the current scene; LoadScene clears them because those instances go
    /// away with the scene.
    /// </summary>
    private Dictionary<UIPanelType, UIBase> panelDict = new Dictionary<UIPanelType, UIBase>();

    /// <summary>
    /// Shown panels, with the receiving panel on top; the ones below it have been paused.
    /// </summary>
    private Stack<UIBase> panelStack = new Stack<UIBase>();

    private static UIManager _instance;
    public static UIManager Instance {
        get {
            // Creates a host GameObject on first access if none exists; Start later marks it to
            // survive scene loads.
            if (_instance == null) {
                _instance = new GameObject(typeof(UIManager).Name).AddComponent<UIManager>();
            }
            return _instance;
        }
    }

    private Transform canvasTransform;

    private Transform CanvasTransform {
        get {
            // Looked up by name on demand. After a scene change destroys the old canvas, Unity's
            // null check on the stale reference is true, so the new scene's UICanvas is found
            // again.
            if (canvasTransform == null) {
                canvasTransform = GameObject.Find("UICanvas").transform;
            }
            return canvasTransform;
        }
    }

    void Start() {
        DontDestroyOnLoad(this.gameObject);
    }

    private void SetDic(UIPanelType type) {
        if (!panelObjDict.ContainsKey(type)) {
            panelObjDict.Add(type, ResourceMananger.GetUIGameObject(type));
        }
    }

    /// <summary>
    /// 获取要显示的面板
    /// </summary>
    /// <param name="panelType"></param>
    /// <returns></returns>
    private UIBase GetPanel(UIPanelType panelType) {
        // When the panel is absent, both branches create it the same way. They instantiate the
        // cached prefab and parent it to the canvas, keeping its local transform values (false).
        // They record its UIBase so later calls return the same instance.
        if (panelDict.Count != 0) {
            UIBase panel;
            if (!panelDict.TryGetValue(panelType, out panel)) {

                SetDic(panelType);
                GameObject UIObj = GameObject.Instantiate(panelObjDict[panelType]);
                UIObj.transform.SetParent(CanvasTransform, false);
                panelDict.Add(panelType, UIObj.GetComponent<UIBase>());
                return UIObj.GetComponent<UIBase>();
            }
            else {

                return panelDict[panelType];
            }
        }
        else {
            SetDic(panelType);
            GameObject UIObj = GameObject.Instantiate(panelObjDict[panelType]);
            UIObj.transform.SetParent(CanvasTransform, false);
            panelDict.Add(panelType, UIObj.GetComponent<UIBase>());
            return UIObj.GetComponent<UIBase>();
        }
    }

    public UIBase GetUI(UIPanelType panelType) {
        UIBase panel;
        // Unlike GetPanel, this only looks up, returning null for a panel that has not been
        // created yet.
        if (!panelDict.TryGetValue(panelType, out panel)) {
            return null;
        }
        else {
            return panelDict[panelType];
        }
    }

    /// <summary>
    /// 这是给外面Main获取MainPanel初始显示使用的
    /// </summary>
    /// <param name="panelType"></param>
    /// <param name="basePanel"></param>
    public void SetDefaultPopPanel(UIPanelType panelType, UIBase basePanel) {
        // Registers a panel already in the scene as the bottom of the stack without calling
        // OnEnter; Dictionary.Add throws if that type is already registered.
        panelDict.Add(panelType, basePanel);
        panelStack.Push(basePanel);
    }
    //入栈 显示新UI的时候使用
    public void PushPanel(UIPanelType panelType) {
        SetDic(panelType); //设置面板

        if (panelStack.Count > 0) {
            //打死栈顶
            panelStack.Peek().OnPause();
        }
        // The old top is paused before the new panel enters, so the previous panel stops taking
        // input first.
        UIBase panel = GetPanel(panelType);

        panel.OnEnter();
        panelStack.Push(panel);
    }

    public void PushPanel(UIPanelType panelType, float time) {
        // Delays the push by time seconds through a coroutine on this manager.
        StartCoroutine(waitToPush(panelType, time));
    }

    IEnumerator waitToPush(UIPanelType panelType, float time) {
        yield return new WaitForSeconds(time);
        SetDic(panelType); //设置面板
        if (panelStack.Count > 0) {
            //打死栈顶
            panelStack.Peek().OnPause();
        }
        // GetPanel runs first inside the log call, so a missing panel is created and cached there
        // and the next line receives the cached instance.
        Debug.LogError(GetPanel(panelType));
        UIBase panel = GetPanel(panelType);

        panel.OnEnter();
        panelStack.Push(panel);
    }

    //出栈 
    public void PopPanel() {
        if (panelStack.Count <= 0) {
            return;
        }
        //出栈栈顶
        UIBase panel = panelStack.Pop();
        // After the top exits, the next panel down, if there is one, is resumed.
        panel.OnExit();

        if (panelStack.Count <= 0) {
            return;
        }
        //打开栈顶
        panelStack.Peek().OnResume();
    }

    public void LoadScene(string name) {
        // Pooled objects, the panel stack, the instance cache and the skill dictionary are cleared
        // before loading, because the panels they refer to belong to the outgoing scene.
        ZombiesResourcesPool.Get.ObjClear();
        panelStack.Clear();
        panelDict.Clear();
        MonoSingleton<MediumManager>.Instance.SkillDic.Clear();
        SceneManager.LoadScene(name);
    }

    public void LoadScene(string name, float time) {
        StartCoroutine(waitToLoadScene(name, time));
    }

    IEnumerator waitToLoadScene(string name, float time) {
        yield return new WaitForSeconds(time);
        LoadScene(name);
    }

    public void LoadObjToShow(string key, GameObject gameObject, float time, Transform parent, Vector3 pos, Vector3 scale) {
        // The pool returns an object for key built from gameObject, with time passed along; the
        // Play call below needs a ParticleSystem on that object's root.
        GameObject gb = MonoSingleton<ObjectPool>.Instance.CreateObject(key, gameObject, time);
        gb.transform.SetParent(parent);
        gb.transform.localPosition = pos;
        gb.transform.localScale = scale;
        gb.SetActive(true);
        gb.GetComponent<ParticleSystem>().Play();
    }


    public Vector2 CurrMousePosition(Transform thisTrans, Camera camera) {
        Vector2 pos;
        // Converts the mouse's screen position into local coordinates of thisTrans's parent
        // RectTransform. The panels place their click effect under that same parent.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(thisTrans.parent.GetComponent<RectTransform>(), Input.mousePosition, camera, out pos);
        return pos;
    }
}
