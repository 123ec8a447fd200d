/*
 * Inspector pair of a UI panel type and its panel object.
 */
using UnityEngine;

[System.Serializable]
public class ReUIPanel
{
    public UIPanelType UIPanel;
    public GameObject GameObject;
}
