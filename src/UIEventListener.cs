/*
 * Relays Unity EventSystem pointer callbacks (click, enter, exit, down, up) on a UI object to C#
 * events, and each event passes the object itself to its subscribers. Callers get the listener
 * through GET and subscribe with +=, and DesOnClickEvent clears the click subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventListener : MonoBehaviour, IPointerClickHandler, IEventSystemHandler, IPointerEnterHandler ,IPointerExitHandler ,IPointerDownHandler,IPointerUpHandler{
    public delegate void UIEventProxy(GameObject gb);
    /// <summary>
    /// Returns the object's existing listener and adds one only when none is attached, so repeated
    /// calls on one object share a single component and its subscriptions.
    /// </summary>
    public static UIEventListener GET(GameObject gb)
    {
        UIEventListener listener = gb.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = gb.AddComponent<UIEventListener>();
        }
        return listener;
    }
    public event UIEventProxy OnClick;
    public event UIEventProxy OnMouseEnter;
    public event UIEventProxy OnMouseExit;
    public event UIEventProxy OnMouseDown;
    public event UIEventProxy OnMouseUp;
    /// <summary>
    /// Each handler checks for subscribers first, because raising an event with none would throw a
    /// NullReferenceException. Only the GameObject is forwarded, not the PointerEventData.
    /// </summary>
    public  void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick(gameObject);
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (OnMouseEnter != null)
        {
            OnMouseEnter(this.gameObject);
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnMouseDown != null)
        {
            OnMouseDown(this.gameObject);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnMouseExit != null)
        {
            OnMouseExit(this.gameObject);
        }
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnMouseUp != null)
        {
            OnMouseUp(this.gameObject);
        }
    }
    /// <summary>
    /// 重新开始游戏需要将事件删除一次，目前没有好的办法
    /// </summary>
    public void DesOnClickEvent()
    {
        if(OnClick !=null)
        {
            // The invocation list is copied into this array, so removing subscribers inside the
            // loop does not disturb the iteration, and every click subscriber ends up removed.
            Delegate[] delegates = OnClick.GetInvocationList();
            if (delegates.Length != 0)
            {
                for (int i = 0; i < delegates.Length; i++)
                {
                    OnClick -= delegates[i]as UIEventProxy;
                }
            }
        }
    }
   
}
