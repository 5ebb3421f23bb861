/*
 * Applies the saved VSync preference to the engine, treating an unset preference as off.
 * vSyncCount becomes 1 when enabled and 0 otherwise, and it is written only when it differs. This
 * runs on Awake and on each enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class SetVSync : MonoBehaviour
{
	public Toggle toggle;


    public SetVSync()
    {
    }


    public virtual void Awake()
    {
        SetVsync();
    }

    public virtual void OnEnable()
    {
        SetVsync();
    }

    public virtual void SetVsync()
    {
        if (!PlayerPrefsX.GetBool("VSync", false))
        {
            if(QualitySettings.vSyncCount != 0)
                QualitySettings.vSyncCount = 0;
        }
        else if (QualitySettings.vSyncCount != 1)
            QualitySettings.vSyncCount = 1;
    }
}
