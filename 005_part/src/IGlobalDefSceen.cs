/*
 * Declares the shared UI and sound calls that scenes make on one global object. Most of them are
 * Show/Hide pairs for the message box, toast, game HUD, progress, game animation and loading. The
 * rest read settings such as volume and the story switch, or play and stop sounds.
 */
using Commmon.Enum;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The global canvas services (message box, toast, settings, help, game HUD, progress, loading)
/// that GlobalDefSceen registers as global.Global.GlobalSC.
/// </summary>
public interface IGlobalDefSceen
{
    void GetConfigInfo();
    void SetEventSystem();
    void ShowMessage(string szMessage, float showTime = 0.0f, bool bShowOk = true, UnityAction okDelgate = null, bool bShowCancel = false, UnityAction cancelDelgate = null);
    void HideMessage(bool isAnimationEffects = true);
    void ShowToast(string szMessage, float showTime = 0);
    void HideToast();
    void ShowHelp(bool isSystemNotice = false);
    void ShowSet(VoiceControlType type);
    float GetVolumeValue();
    bool GetStorySwitch();
    void PlayBackGroundSound(string _name);
    void CloseBackGroundSound();
    void PlayGameSound(string _name);
    void ShowGameCommon();
    void GetGlodText(out Text txt_Glod);
    void ShowPetTip(bool isSuccess);
    /// <summary>
    /// SetProgress has two overloads. This one takes done and total counts, and the float one takes
    /// a single progress value; a call with two ints picks this one.
    /// </summary>
    void SetProgress(int complateCount, int totleCount);
    void HideGameCommon();
    /// <summary>
    /// ShowProgress has three overloads: by scene name, by a UnityEngine WWW download, or with no
    /// arguments.
    /// </summary>
    void ShowProgress(string sceenName, bool IsShowPanelAnimation = true, bool IsCompleteHide = true);
    void ShowProgress(WWW _w, bool isUpdate = false, bool isDoubleEye = false);
    void ShowProgress();
    void CancelloadResouce();
    void SetProgress(float progress);
    void HideProgress();
    void ShowGameAnimation();
    void HideGameAnimation();
    void ShowGameAccount(int getGold);
    void ShowLoading(string message);
    void HideLoading();
}
