/*
 * Plays scripted talks one at a time. AddChat queues a talk ID with an optional callback and pause
 * flag, and starts the PlayChats coroutine only when none is running. The coroutine empties the
 * queue, waits on NewSceneTalkPanel for each talk and then runs that talk's callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//剧情对话队列: 依次在 NewSceneTalkPanel 上播放, 播完回调
public class SceneTalkManager : MonoBehaviour {

    public static SceneTalkManager instance;

    private class ChatInfo
    {
        public int talkID;
        public Action onFinish;
        public bool pause;
    }

    private Queue<ChatInfo> chats = new Queue<ChatInfo>();
    private bool isTalking = false;

    void Awake()
    {
        instance = this;
    }

    public void AddChat(int talkID, Action onFinish = null, bool pause = false)
    {
        ChatInfo info = new ChatInfo();
        info.talkID = talkID;
        info.onFinish = onFinish;
        info.pause = pause;
        chats.Enqueue(info);
        if (!isTalking)
        {
            StartCoroutine(PlayChats());
        }
    }

    IEnumerator PlayChats()
    {
        // StartCoroutine runs this up to its first yield before returning. isTalking is therefore
        // already true when AddChat returns, and a second call in the same frame only enqueues.
        isTalking = true;
        // Talks queued meanwhile, including ones queued by an onFinish callback, are handled by
        // this same loop.
        while (chats.Count > 0)
        {
            ChatInfo info = chats.Dequeue();
            // If the panel is absent or the talk table lacks the ID, the talk is skipped, but its
            // onFinish still runs below.
            if (NewSceneTalkPanel.instance != null && DataTableManager.Instance.talkDataMap.talkData.ContainsKey(info.talkID.ToString()))
            {
                yield return StartCoroutine(NewSceneTalkPanel.instance.StartTalk(info.talkID, info.pause));
            }
            if (info.onFinish != null)
            {
                info.onFinish();
            }
        }
        isTalking = false;
    }
}
