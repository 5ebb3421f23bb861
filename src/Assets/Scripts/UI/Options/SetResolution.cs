/*
 * Lets the player step through the display's supported resolutions and apply one, keeping width,
 * height and refresh rate in PlayerPrefs. Awake seeds those keys, and OnEnable finds where the
 * current window size sits in Screen.resolutions. The increase and decrease methods move only the
 * index and the label, so nothing changes on screen until ApplyResolution.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class SetResolution : MonoBehaviour
{
    public UnityEngine.UI.Text ResolutionText;
    private int _resolutionIndex;
    private Resolution[] _resolutions;
    private int _fullscreenMonitor;


    public SetResolution()
    {
    }

    public virtual void Awake()
    {
        GetViableResolutions();
        _fullscreenMonitor = PlayerPrefs.GetInt("UnitySelectMonitor", 0);

        var resolutionWidth = PlayerPrefs.GetInt("Resolution Width", -1);
        var resolutionHeight = PlayerPrefs.GetInt("Resolution Height", -1);
        var refreshRate = PlayerPrefs.GetInt("Resolution Refresh", -1);
        var screenRes = Screen.currentResolution;

        // -1 marks a missing key. If any of the three is missing, all three are taken from the
        // desktop resolution so they stay consistent with each other.
        if (resolutionWidth == -1 || resolutionHeight == -1 || refreshRate == -1) {
            resolutionWidth = screenRes.width;
            resolutionHeight = screenRes.height;
            refreshRate = screenRes.refreshRate;
        }

        PlayerPrefs.SetInt("Resolution Height", resolutionHeight);
        PlayerPrefs.SetInt("Resolution Width", resolutionWidth);
        PlayerPrefs.SetInt("Resolution Refresh", refreshRate);
    }

    public virtual void OnEnable()
    {
        GetViableResolutions();
        UpdateResolutionText();
    }

    public virtual void GetViableResolutions()
    {
        var currentResolution = Screen.currentResolution;
        // The search key combines the window's size with the desktop refresh rate. When no entry
        // matches, the index falls back to 0.
        currentResolution.width = Screen.width;
        currentResolution.height = Screen.height;
        var current_resolution_index = 0;
        _resolutions = Screen.resolutions;
        for (var i=0; i < _resolutions.Length; i++)
        {
            if (RuntimeServices.EqualityOperator(_resolutions[i], currentResolution))
            {
                current_resolution_index = i;
                break;
            }
        }
        _resolutionIndex = current_resolution_index;
    }
    
    public virtual void TryIncreaseResolutionIndex()
    {
        // Past the last entry the index wraps to 0: with 10 entries, 9 becomes 0.
        _resolutionIndex = Mathf.Clamp((_resolutionIndex + 1) % _resolutions.Length, 0, _resolutions.Length - 1);
        UpdateResolutionText();
    }

    public virtual void TryDecreaseResolutionIndex()
    {
        _resolutionIndex--;
        if (_resolutionIndex < 0)
            _resolutionIndex = _resolutions.Length - 1;

        UpdateResolutionText();
    }

    private void UpdateResolutionText()
    {
        if (!ResolutionText) return;

        ResolutionText.text = _resolutions[_resolutionIndex].width + "x" + _resolutions[_resolutionIndex].height;
    }

    public virtual void ApplyResolution()
    {
        var width = _resolutions[_resolutionIndex].width;
        var height = _resolutions[_resolutionIndex].height;
        var refreshRate = _resolutions[_resolutionIndex].refreshRate;

        PlayerPrefs.SetInt("Resolution Height", height);
        PlayerPrefs.SetInt("Resolution Width", width);
        PlayerPrefs.SetInt("Resolution Refresh", refreshRate);


        // The choice is saved before this check, so the prefs follow the selection even when that
        // size is already in effect and no switch happens.
        if (Screen.height == height && Screen.width == width)
            return;

        // Fullscreen is the inverse of the stored windowed flag. The list is rescanned afterwards
        // so the index follows the new size.
        var fullScreen = !PlayerPrefsX.GetBool("Windowed Mode");
        Screen.SetResolution(width, height, fullScreen, refreshRate);
        GetViableResolutions();
        UpdateResolutionText();
    }

    public virtual void ToggleFullscreenMonitor()
    {
        if(_fullscreenMonitor == 0)
            _fullscreenMonitor = 1;
        else
            _fullscreenMonitor = 0;

        // Only the stored value flips between 0 and 1 here; the current display is not touched.
        PlayerPrefs.SetInt("UnitySelectMonitor", _fullscreenMonitor);
    }

}
