// Stand-in for the device and the person holding it: the host presses UI objects, drags a finger
// and presses keys through these calls, and Input and EventSystem report them to the game.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Host
    {
        // A press on a UI object: pointer down; it holds finger 0 there until Up.
        public static bool Down(GameObject go)
        {
            if (!EventSystem.Reachable(go)) return false;
            EventSystem.current.m_Pressed = go;
            EventSystem.current.currentSelectedGameObject = go;
            EventSystem.Send<IPointerDownHandler>(go, (h, d) => h.OnPointerDown(d));
            return true;
        }

        // The finger lifts; over the object it was pressed on, that is a click.
        public static bool Up(GameObject go)
        {
            GameObject pressed = EventSystem.current.m_Pressed;
            EventSystem.current.m_Pressed = null;
            if (go == null || !go.activeInHierarchy) return false;
            EventSystem.Send<IPointerUpHandler>(go, (h, d) => h.OnPointerUp(d));
            if (pressed == go && EventSystem.Reachable(go)) EventSystem.Send<IPointerClickHandler>(go, (h, d) => h.OnPointerClick(d));
            return true;
        }

        // A press and a lift; a button that hides itself on the press was still pressed.
        public static bool Click(GameObject go)
        {
            if (!Down(go)) return false;
            Up(go);
            return true;
        }

        // A finger drag from the middle of the screen, over a few frames; the mouse follows it, as
        // Unity simulates the mouse from touches.
        public static void Drag(float dx, float dy)
        {
            const int steps = 10;
            int finger = EventSystem.current.m_Pressed != null ? 1 : 0;
            Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            for (int i = 0; i <= steps + 1; i++)
            {
                Vector2 p = start + new Vector2(dx, dy) * (System.Math.Min(i, steps) / (float)steps);
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > steps ? TouchPhase.Ended : TouchPhase.Moved;
                SetTouch(finger, p, phase);
                Input.mousePosition = p;
                Input.s_Mouse = phase != TouchPhase.Ended;
                Input.s_MouseDown = phase == TouchPhase.Began;
                Input.s_MouseUp = phase == TouchPhase.Ended;
                Step();
            }
        }

        static void SetTouch(int finger, Vector2 position, TouchPhase phase)
        {
            if (EventSystem.current.m_Pressed != null && Input.s_Touches.Count == 0)
                Input.s_Touches.Add(new Touch { fingerId = 0, position = position, phase = TouchPhase.Stationary });
            Input.s_Touches.RemoveAll(t => t.fingerId == finger);
            Input.s_Touches.Add(new Touch { fingerId = finger, position = position, phase = phase });
            Input.s_Touches.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
        }
    }
}
