/*
 * Plays a UI sound when the chosen NGUI event or lifecycle trigger fires. The clip comes from
 * UIAssetManage by audioID at Awake, and ChangeClip can replace it from Resources by name. Every
 * playback passes through canPlay, which checks the player's sound-effect setting, whether this
 * component is enabled, and whether an attached UIButton is enabled.
 */
using UnityEngine;

/// <summary>
/// Very simple script that allows you to play the specified sound on click.
/// </summary>
public class SGUIPlaySound : MonoBehaviour
{
    AudioClip tempAudioClip;
    public string audioName = "null";
    public int audioID = -1;
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        Custom,
        OnEnable,
        OnDisable,
        OnShow,
    }

    public Trigger trigger = Trigger.OnClick;

    [Range(0f, 1f)]
    public float volume = 1f;
    [Range(0f, 2f)]
    public float pitch = 1f;

    bool mIsOver = false;

    /// <summary>
    /// The player's setting blocks playback only when LocalInfoManage and its localInfo exist;
    /// without them, only the enabled and button checks apply.
    /// </summary>
    bool canPlay
    {
        get
        {
            if (LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo != null)
            {
                if (!LocalInfoManage.Instance.localInfo.SoundEffect) return false;
            }
            
            if (!enabled) return false;
            UIButton mButton = GetComponent<UIButton>();
            return mButton == null || mButton.isEnabled;
        }
    }

    /// <summary>
    /// Awake runs before OnEnable, so the clip from audioID is already loaded when OnEnable fires.
    /// </summary>
    void OnEnable() { if (canPlay && trigger == Trigger.OnEnable) NGUITools.PlaySound(tempAudioClip, volume, pitch); }
    void OnDisable() { if (canPlay && trigger == Trigger.OnDisable) NGUITools.PlaySound(tempAudioClip, volume, pitch); }

    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            // Repeated hover events with the same state are ignored, so the sound plays once per
            // entry.
            if (mIsOver == isOver) return;
            mIsOver = isOver;
        }
        if (canPlay)
            if (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut)
                NGUITools.PlaySound(tempAudioClip, volume, pitch);
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            // mIsOver is reused here to track the pressed state, so a repeated press event does
            // not play twice.
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }
        if (canPlay)
            if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)
                NGUITools.PlaySound(tempAudioClip, volume, pitch);
    }

    void OnClick() { if (canPlay && trigger == Trigger.OnClick) NGUITools.PlaySound(tempAudioClip, volume, pitch); }

    void OnSelect(bool isSelected)
    {
        // A selection plays as a hover only under the controller scheme; a deselection always
        // counts as a hover-out.
        if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
            OnHover(isSelected);
    }

    /// <summary>
    /// Ignores trigger, so a caller can play the clip at any time, subject only to canPlay.
    /// </summary>
    public void Play()
    {
        if (canPlay)
            NGUITools.PlaySound(tempAudioClip, volume, pitch);
    }

    public void OnShow()
    {
        if (canPlay && trigger == Trigger.OnShow)
            NGUITools.PlaySound(tempAudioClip, volume, pitch);
    }
    void Awake()
    {
        tempAudioClip = UIAssetManage.Inst.GetAudioClipByID(audioID);
    }

    public void ChangeClip()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // For example, audioName "Click" loads the Resources path "Audio/Click". If no AudioClip
        // is there, tempAudioClip becomes null.
        sb.AppendFormat("Audio/{0}", audioName);
        tempAudioClip = Resources.Load(sb.ToString()) as AudioClip;
        
    }
}
