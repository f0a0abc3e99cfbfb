/*
 * Plain data holders for dialogue. TalkInfo describes one line of talk with portrait textures,
 * names, layout offsets and an audio name, and SceneTalkData keys TalkInfoList values by string.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

public class TalkInfo
{
    public string leftTexture;
    public string rightTexture;
    public int spritePos = 0;
    public string chat;
    public string leftName;
    public string rightName;
    public bool horizontally;
    public bool leftTransparence = false;
    public float transparenceOffisze = 0f;
    public float iconuvYOffsize = 0f;
    public float iconPosXOffsize = 0f;
    public string audioName;

    /// <summary>
    /// JsonIgnore keeps JsonFx from serializing this accessor, so the chat field alone carries the
    /// text.
    /// </summary>
    [JsonIgnore]
    public string Chat
    {
        get
        {
            return chat;
        }
        set
        {
            chat = value;
        }
    }
}

public class SceneTalkData
{
    public Dictionary<string, TalkInfoList> talkData = new Dictionary<string, TalkInfoList>();
}
