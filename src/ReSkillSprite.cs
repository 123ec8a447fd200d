/*
 * Serializable pair of a skill type and its button sprite, registered in Resource.Awake.
 */
using UnityEngine;

[System.Serializable]
public class ReSkillSprite
{
    public SkillType SkillType;
    public Sprite Sprite;

    public ReSkillSprite(SkillType skillType, Sprite sprite = null)
    {
        SkillType = skillType;
        Sprite = sprite;
    }
}
