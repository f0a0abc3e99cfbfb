/*
 * Plain data for a card skill's head display: a texture name with position and flip flag, a name
 * atlas and sprite, and a second fit-prefixed set, all gathered in a string-keyed dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardSkillHeadInfo
{
    public string headTexture;
    public float headPosx;
    public float headPosy;
    public bool horizontally;

    public string nameAtlas;
    public string nameSprite;
    public bool isSuperSkill;
    public string fitHeadTexture;
    public float fitHeadPosx;
    public float fitHeadPosy;
    public bool fitHorizontally;
}

public class CardSkillHeadInfoList
{
    public Dictionary<string, CardSkillHeadInfo> cardSkillHeadInfos = new Dictionary<string, CardSkillHeadInfo>();
}
