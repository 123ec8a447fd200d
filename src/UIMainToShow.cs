/*
 * Pushes the main menu panel onto the UI stack when this object awakes.
 */
using UnityEngine;

public class UIMainToShow : MonoBehaviour
{
    void Awake()
    {
        UIManager.Instance.PushPanel(UIPanelType.UIMainPanel);
    }

    void Update()
    {
        
    }
}
