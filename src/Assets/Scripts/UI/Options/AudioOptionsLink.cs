/*
 * Each time the object is enabled, reapplies the stored volumes by calling SetVolume on the sound
 * manager and on the music player singleton. It logs a message when either cannot be found.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class AudioOptionsLink : MonoBehaviour
{

    public AudioOptionsLink()
    {
    }


    public virtual void OnEnable()
    {
        this.SetAudioOptions();
    }

    public virtual void SetAudioOptions()
    {
        // The sound manager is looked for on the main camera first, then on the camera's parent.
        SoundManager soundManager = (SoundManager)Camera.main.GetComponent(typeof(SoundManager));
        if (!soundManager)
            soundManager = (SoundManager)Camera.main.transform.parent.GetComponent(typeof(SoundManager));

        if (soundManager)
            soundManager.SetVolume();
        else
            Debug.Log("Couldn't find soundManager");


        if (MusicPlayer.instance)
            MusicPlayer.instance.SetVolume();
        else
            Debug.Log("Couldn't find MusicPlayer ");
    }


}
