// Stand-in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: plain widgets that
// hold their state (Text, Image, Button, Slider, CanvasGroup) and pointer events the host delivers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    /// <summary>
    /// Widgets keep their values as plain fields and raise their events directly. Listeners are
    /// called from a snapshot, so one added during Invoke waits for the next call. The host
    /// delivers pointer events through EventSystem.Send, which calls each live, enabled handler on
    /// the object and logs any exception. Reachable decides whether a CanvasGroup above an object
    /// turns a press away.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added at run time; Instantiate gives a copy none, as Unity keeps only the persistent ones.
    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public static class RectTransformUtility
    {
        // The canvas is the screen, centred on its middle; the point is taken into rect's space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Vector3 p = (Vector3)screenPoint - centre;
            // The cam argument is ignored, and rect's rotation and scale are not applied; Unity
            // projects through the camera onto the rect's plane and can return false, while this
            // stub always returns true.
            localPoint = rect == null ? p : p - rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] internal Color m_Color = Color.white;
        public bool raycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] internal string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        [SerializeField] internal Sprite m_Sprite;
        public float fillAmount = 1;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        [NonSerialized] SliderEvent m_OnValueChanged = new SliderEvent();
        [SerializeField] float m_Value;
        public float minValue = 0;
        public float maxValue = 1;

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(GameObject target) { pointerPress = target; }

        public GameObject pointerPress { get; }
    }

    // The host's pointer goes through here: a press on a UI object holds finger 0 over it.
    public class EventSystem
    {
        static readonly EventSystem s_Current = new EventSystem();
        internal GameObject m_Pressed;

        public static EventSystem current { get { return s_Current; } }

        public GameObject currentSelectedGameObject { get; internal set; }

        /// <summary>
        /// Only pointer id 0 counts here, and only while a press holds an object; Unity's check
        /// asks whether that pointer is over any UI object, pressed or not.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return pointerId == 0 && m_Pressed != null; }

        // Whether a person could press the object: active, and no CanvasGroup above it turns the
        // pointer away.
        internal static bool Reachable(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && (!g.blocksRaycasts || !g.interactable)) return false;
            }
            return true;
        }

        internal static void Send<T>(GameObject go, Action<T, PointerEventData> call) where T : class
        {
            var data = new PointerEventData(go);
            foreach (Component c in go.m_Components.ToArray())
                if (c is T handler && !c.m_Destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    try { call(handler, data); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }
    }
}
